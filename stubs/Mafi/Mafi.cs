// Stand-in for the tree-planting game's API (Mafi.*): only what AllTerrainTreePlanting calls,
// plain, so the mod can be loaded and run by stubs/Host. Not the game's code.
using System;
using System.Collections.Generic;

namespace Mafi
{
    public static class Log
    {
        public static void Info(string message) => Console.WriteLine("[Info] " + message);

        public static void Error(string message) => Console.WriteLine("[Error] " + message);
    }

    public sealed class DependencyResolver
    {
    }

    public readonly struct VersionSlim
    {
    }
}

namespace Mafi.Collections
{
    public class Dict<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}

namespace Mafi.Core.Mods
{
    using Mafi.Collections;

    /// <summary>What the mod folder's manifest.json says of the mod.</summary>
    public sealed class ModManifest
    {
        public string Dll { get; set; }
        public string ModClass { get; set; }
    }

    public sealed class ProtoRegistrator
    {
    }

    /// <summary>A mod that adds data (prototypes) but no systems of its own.</summary>
    public abstract class DataOnlyMod
    {
        protected DataOnlyMod(ModManifest manifest)
        {
            Manifest = manifest;
        }

        public ModManifest Manifest { get; }

        public abstract void RegisterPrototypes(ProtoRegistrator registrator);

        public virtual void EarlyInit(DependencyResolver resolver)
        {
        }

        public virtual void MigrateJsonConfig(VersionSlim savedVersion, Dict<string, object> savedValues)
        {
        }
    }
}

namespace Mafi.Core.Terrain.Trees
{
    /// <summary>Knows where trees may grow, over the terrain map's tiles (one char a tile, 'r' is rock).</summary>
    public class TreesManager
    {
        private readonly string[] _tiles;

        public TreesManager(string[] tiles)
        {
            _tiles = tiles;
        }

        /// <summary>Only soil is fertile ground; rock and tiles off the map are not.</summary>
        public virtual bool IsGroundFertileAtPosition(int x, int y)
        {
            return y >= 0 && y < _tiles.Length && x >= 0 && x < _tiles[y].Length && _tiles[y][x] != 'r';
        }
    }
}
