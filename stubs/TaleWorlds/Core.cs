// Stand-in for the game's base API (TaleWorlds.Library, Core, Localization, ObjectSystem, InputSystem):
// only what the modules call, plain, so they can be loaded and run by stubs/Host. Not the game's code.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Localization;

namespace TaleWorlds.Library
{
    public class ViewModel
    {
        public virtual void RefreshValues()
        {
        }

        public virtual void OnFinalize()
        {
        }

        // The host reads a view model's properties when it shows them, so no one listens here.
        protected void OnPropertyChanged(string propertyName)
        {
        }

        protected void OnPropertyChangedWithValue(object value, string propertyName)
        {
        }
    }

    public struct Vec2
    {
        public float X;
        public float Y;
    }

    public static class StringExtensions
    {
        /// <summary>Unlike string.GetHashCode, the same on every run.</summary>
        public static int GetDeterministicHashCode(this string text)
        {
            int hash = 17;
            foreach (char c in text)
                hash = unchecked(hash * 31 + c);
            return hash;
        }
    }
}

namespace TaleWorlds.Core
{
    public class InformationMessage
    {
        public InformationMessage(string information)
        {
            Information = information;
        }

        public string Information { get; }
    }

    public static class InformationManager
    {
        public static void DisplayMessage(InformationMessage message) => Console.WriteLine(message.Information);
    }

    /// <summary>The game's own texts, by id or "id.variation"; the host reads them from its world file.</summary>
    public static class GameTexts
    {
        public static readonly Dictionary<string, string> Texts = new Dictionary<string, string>();

        public static TextObject FindText(string id, string variation = null)
        {
            string key = variation == null ? id : id + "." + variation;
            return new TextObject(Texts.TryGetValue(key, out string text) ? text : "ERROR: " + key + " not found");
        }
    }

    public interface IGameStarter
    {
    }

    public abstract class GameType
    {
    }

    public class Game
    {
        public Game(GameType gameType)
        {
            GameType = gameType;
        }

        public static Game Current { get; set; }

        public GameType GameType { get; }
    }

    public class ItemCategory : ObjectSystem.MBObjectBase
    {
    }

    public class ItemObject : ObjectSystem.MBObjectBase
    {
        public TextObject Name { get; set; }
        public ItemCategory ItemCategory { get; set; }
        public int Value { get; set; }
    }

    public struct EquipmentElement
    {
        public EquipmentElement(ItemObject item)
        {
            Item = item;
        }

        public ItemObject Item { get; }
    }

    public class Banner
    {
        public static Banner CreateRandomClanBanner(int seed) => new Banner();
    }

    /// <summary>The folders of the loaded modules, where the game looks for their resources.</summary>
    public static class ModuleFolders
    {
        public static readonly List<string> All = new List<string>();
    }
}

namespace TaleWorlds.Localization
{
    /// <summary>A text, "{=id}fallback" or plain, with {VARIABLE}s filled when it is shown.</summary>
    public class TextObject
    {
        private readonly string _value;

        public TextObject(string value = "", Dictionary<string, object> attributes = null)
        {
            _value = value;
        }

        public override string ToString() => MBTextManager.Resolve(_value);
    }

    public static class MBTextManager
    {
        /// <summary>The loaded modules' language texts by id.</summary>
        public static readonly Dictionary<string, string> LanguageTexts = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> Variables = new Dictionary<string, string>();

        public static void SetTextVariable(string variableName, string content)
        {
            Variables[variableName] = content;
        }

        internal static string Resolve(string text)
        {
            Match id = Regex.Match(text, @"^\{=([^}]*)\}");
            if (id.Success)
                text = LanguageTexts.TryGetValue(id.Groups[1].Value, out string found) ? found : text.Substring(id.Length);
            return Regex.Replace(text, @"\{([A-Z_]+)\}", m => Variables.TryGetValue(m.Groups[1].Value, out string value) ? Resolve(value) : m.Value);
        }
    }
}

namespace TaleWorlds.ObjectSystem
{
    public class MBObjectBase
    {
        public string StringId { get; set; }
    }

    public class MBObjectManager
    {
        private int _created;

        public static MBObjectManager Instance { get; } = new MBObjectManager();

        public T CreateObject<T>() where T : MBObjectBase, new()
        {
            return new T { StringId = typeof(T).Name.ToLower() + "_" + ++_created };
        }

        public void RegisterObject<T>(T obj) where T : MBObjectBase
        {
            if (obj is Kingdom kingdom && !Campaign.Current.Kingdoms.Contains(kingdom))
                Campaign.Current.Kingdoms.Add(kingdom);
        }
    }
}

namespace TaleWorlds.InputSystem
{
    public enum InputKey
    {
        D1, D2, D3, LeftAlt
    }

    /// <summary>The keys down and pressed during the current application tick; the host sets them.</summary>
    public static class Input
    {
        public static readonly HashSet<InputKey> Down = new HashSet<InputKey>();

        public static bool IsKeyDown(InputKey key) => Down.Contains(key);

        // The host presses every key it holds down at the start of one tick.
        public static bool IsKeyPressed(InputKey key) => Down.Contains(key);
    }

    public class GameKeyContext
    {
    }

    public static class HotKeyManager
    {
        public static GameKeyContext GetCategory(string categoryId) => new GameKeyContext();
    }

    // The host sends the keys to the modules' application tick, so a layer's hot keys go nowhere.
    public class InputContext
    {
        public void RegisterHotKeyCategory(GameKeyContext category)
        {
        }
    }
}
