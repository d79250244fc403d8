using System;
using System.Collections.Generic;
using Medsphere.LongList;

namespace BEHRxGenerator.Parameters
{
    /// <summary>Where a setting is kept; All reads the value in force for the user.</summary>
    public enum ParameterLevel
    {
        All,
        System,
        Division,
        Location,
        CurrentUser
    }

    /// <summary>A division or location a setting is kept for.</summary>
    public class ParameterEntity
    {
        public string Id { get; private set; }
        public string Name { get; private set; }

        public ParameterEntity(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }

    public interface IParameterSettingRepository<T>
    {
        T Get(ParameterTarget target);
        void Set(ParameterTarget target, T value);
    }

    /// <summary>A setting kept once per instance (e.g. per target).</summary>
    public interface IParameterSettingRepository<T, TInstance>
    {
        T Get(ParameterTarget target, TInstance instance);
        void Set(ParameterTarget target, TInstance instance, T value);
    }

    public interface IParameterEntityRepository
    {
        /// <summary>Pages of the entities of a level (null when the level has none).</summary>
        Func<string, Direction, IEnumerable<IItem>> GetLoader(ParameterLevel level);
    }
}
