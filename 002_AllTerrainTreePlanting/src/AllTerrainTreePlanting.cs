/*
 * Defines a mod that adds no prototypes. During early initialization it applies, once, every
 * Harmony patch in its own assembly. The one patch here overwrites the result of the tree
 * manager's ground-fertility check with true. A failed patch is logged, not thrown.
 */
using System;
using HarmonyLib;
using Mafi;
using Mafi.Collections;
using Mafi.Core.Mods;
using Mafi.Core.Terrain.Trees;

namespace AllTerrainTreePlanting {
    public sealed class AllTerrainTreePlantingMod : DataOnlyMod {
        public const string HARMONY_ID = "com.seldabex.allterraintreeplanting";

        private static Harmony s_harmony;
        private static bool s_patched;

        public AllTerrainTreePlantingMod(ModManifest manifest) : base(manifest) {
            Log.Info("AllTerrainTreePlanting: constructed");
        }

        public override void RegisterPrototypes(ProtoRegistrator registrator) {
        }

        public override void EarlyInit(DependencyResolver resolver) {
            base.EarlyInit(resolver);
            applyPatchesOnce();
        }

        private static void applyPatchesOnce() {
            // A failed attempt leaves s_patched false, so a later EarlyInit call tries patching
            // again.
            if (s_patched) {
                return;
            }

            try {
                s_harmony = new Harmony(HARMONY_ID);
                s_harmony.PatchAll(typeof(AllTerrainTreePlantingMod).Assembly);
                s_patched = true;
                Log.Info("AllTerrainTreePlanting: Harmony patches applied.");
            } catch (Exception e) {
                Log.Error($"AllTerrainTreePlanting: failed to apply Harmony patches: {e}");
            }
        }

        public override void MigrateJsonConfig(VersionSlim savedVersion, Dict<string, object> savedValues)
        {
        }
    }

    /// <summary>
    ///     Makes every ground position count as fertile, so trees can be planted on any terrain.
    /// </summary>
    [HarmonyPatch(typeof(TreesManager), "IsGroundFertileAtPosition")]
    internal static class TreePlantingTerrainPatch {
        /// <summary>
        /// The original method still runs in full, and its result is replaced only afterwards.
        /// </summary>
        [HarmonyPostfix]
        private static void Postfix(ref bool __result)
        {
            __result = true;
        }
    }
}
