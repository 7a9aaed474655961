// Stand-in for the game's module, mission and save API (TaleWorlds.MountAndBlade, TaleWorlds.SaveSystem):
// only what the modules call, plain; stubs/Host calls the lifecycle. Not the game's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected virtual void OnSubModuleLoad()
        {
        }

        protected virtual void OnBeforeInitialModuleScreenSetAsRoot()
        {
        }

        protected virtual void OnGameStart(Game game, IGameStarter gameStarterObject)
        {
        }

        protected virtual void OnApplicationTick(float dt)
        {
        }

        public virtual void BeginGameStart(Game game)
        {
        }

        public virtual void OnCampaignStart(Game game, object starterObject)
        {
        }

        public virtual void OnNewGameCreated(Game game, object initializerObject)
        {
        }

        public virtual void OnGameInitializationFinished(Game game)
        {
        }

        public virtual void OnGameLoaded(Game game, object initializerObject)
        {
        }

        public virtual void OnMissionBehaviourInitialize(Mission mission)
        {
        }
    }

    public class Mission
    {
        public string SceneName { get; set; }
    }

    public class MoraleAgentComponent
    {
        public bool IsPanicked { get; private set; }
        public bool IsRetreating { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Panic()
        {
            IsPanicked = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Retreat()
        {
            IsRetreating = true;
        }
    }
}

namespace TaleWorlds.SaveSystem
{
    [AttributeUsage(AttributeTargets.Class)]
    public class SaveableClassAttribute : Attribute
    {
        /// <summary>
        /// The id is dropped in this stub; the game's attribute keeps it as the save id of the
        /// class.
        /// </summary>
        public SaveableClassAttribute(int saveId)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SaveablePropertyAttribute : Attribute
    {
        public SaveablePropertyAttribute(int localSaveId)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SaveableFieldAttribute : Attribute
    {
        public SaveableFieldAttribute(int localSaveId)
        {
        }
    }

    /// <summary>Tells the save system which of a module's classes and containers it may save.</summary>
    public abstract class SaveableTypeDefiner
    {
        internal static readonly HashSet<Type> Defined = new HashSet<Type>();

        protected SaveableTypeDefiner(int saveBaseId)
        {
        }

        protected virtual void DefineClassTypes()
        {
        }

        protected virtual void DefineContainerDefinitions()
        {
        }

        /// <summary>
        /// This stub drops both the saveId here and the saveBaseId given to the constructor; the
        /// game's definer adds the two to get the id the class is saved under.
        /// </summary>
        protected void AddClassDefinition(Type type, int saveId) => Defined.Add(type);

        protected void ConstructContainerDefinition(Type type) => Defined.Add(type);
    }

    /// <summary>
    /// A save kept in memory: what the behaviours sync is copied through the saveable members of its
    /// classes, and a class or container that no definer defines is refused.
    /// </summary>
    public class MemoryDataStore : IDataStore
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public bool IsLoading { get; set; }

        public bool SyncData<T>(string key, ref T data)
        {
            if (!IsLoading)
                _values[key] = Copy(data);
            else if (_values.TryGetValue(key, out object value))
                data = (T)Copy(value);
            return true;
        }

        private static object Copy(object value)
        {
            if (value is ItemRoster roster)
            {
                ItemRoster copy = new ItemRoster();
                copy.AddRange(roster.Select(e => new ItemRosterElement { Item = e.Item, Amount = e.Amount }));
                return copy;
            }
            Type type = value?.GetType();
            if (type == null || type.IsPrimitive || type == typeof(string) || type.Assembly == typeof(IDataStore).Assembly)
                return value;
            if (!SaveableTypeDefiner.Defined.Contains(type))
                throw new InvalidOperationException("Cannot save " + type + ": no SaveableTypeDefiner defines it");
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in dictionary)
                    copy.Add(Copy(entry.Key), Copy(entry.Value));
                return copy;
            }
            object saved = FormatterServices.GetUninitializedObject(type);
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(p => p.IsDefined(typeof(SaveablePropertyAttribute))))
                property.SetValue(saved, Copy(property.GetValue(value)));
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SaveableFieldAttribute))))
                field.SetValue(saved, Copy(field.GetValue(value)));
            return saved;
        }
    }
}
