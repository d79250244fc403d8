/*
 * Reads and writes one named server parameter, converting between its stored text and T with the
 * given serializer. Get and Set work without an instance. The two-type subclass maps a TInstance
 * to its instance string and otherwise shares the same calls. Every request names the parameter
 * and its entity, worked out from the target's level and optional entity.
 */
using System.Collections.Generic;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Serialization;
using SELNONEX;

namespace BEHRxGenerator.Parameters.VC
{
    /// <summary>
    /// A server parameter read with CIAVMRPC GETPAR and written with CIAVMRPC SETPAR (name, value,
    /// entity[, instance]); the level is the parameter entity (ALL, SYS, DIV, LOC, USR, or
    /// DIV.`n / LOC.`n for a chosen division or location).
    /// </summary>
    internal class ParameterSettingRepository<T> : IParameterSettingRepository<T>
    {
        /// <summary>
        /// Levels missing from this table make EntityOf throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ParameterLevel, string> Entities = new Dictionary<ParameterLevel, string>
        {
            {ParameterLevel.All, "ALL"}, {ParameterLevel.System, "SYS"}, {ParameterLevel.Division, "DIV"},
            {ParameterLevel.Location, "LOC"}, {ParameterLevel.CurrentUser, "USR"}
        };

        private readonly ICSS_Session _session;
        private readonly string _name;
        private readonly ISerializer<T> _serializer;

        public ParameterSettingRepository(ICSS_Session session, string name, ISerializer<T> serializer)
        {
            _session = session;
            _name = name;
            _serializer = serializer;
        }

        public T Get(ParameterTarget target)
        {
            return GetInstance(target, null);
        }

        public void Set(ParameterTarget target, T value)
        {
            SetInstance(target, null, value);
        }

        protected T GetInstance(ParameterTarget target, string instance)
        {
            string entity = EntityOf(target);
            // A null instance leaves the instance argument off the call entirely rather than
            // passing an empty one.
            return _serializer.Deserialize(instance == null
                ? _session.CallRPCStr("CIAVMRPC GETPAR", _name, entity)
                : _session.CallRPCStr("CIAVMRPC GETPAR", _name, entity, instance));
        }

        protected void SetInstance(ParameterTarget target, string instance, T value)
        {
            string entity = EntityOf(target), text = _serializer.Serialize(value);
            // SETPAR takes the value before the entity, unlike GETPAR where the instance follows
            // the entity; the result string is not examined.
            if (instance == null) _session.CallRPCStr("CIAVMRPC SETPAR", _name, text, entity);
            else _session.CallRPCStr("CIAVMRPC SETPAR", _name, text, entity, instance);
        }

        private static string EntityOf(ParameterTarget target)
        {
            // For example, level Division with an entity whose Id is 12 gives DIV.`12; with no
            // entity it gives plain DIV.
            return Entities[target.Level] + (target.Entity == null ? "" : ".`" + target.Entity.Id);
        }
    }

    /// <summary>One value per instance; the instance is written as the mapper names it.</summary>
    internal class ParameterSettingRepository<T, TInstance> : ParameterSettingRepository<T>, IParameterSettingRepository<T, TInstance>
    {
        private readonly IMapper<TInstance, string> _instanceMapper;

        public ParameterSettingRepository(ICSS_Session session, string name, ISerializer<T> serializer, IMapper<TInstance, string> instanceMapper)
            : base(session, name, serializer)
        {
            _instanceMapper = instanceMapper;
        }

        public T Get(ParameterTarget target, TInstance instance)
        {
            // If the mapper returns null for an instance, the call falls back to the instance-free
            // form.
            return GetInstance(target, _instanceMapper.Map(instance));
        }

        public void Set(ParameterTarget target, TInstance instance, T value)
        {
            SetInstance(target, _instanceMapper.Map(instance), value);
        }
    }
}
