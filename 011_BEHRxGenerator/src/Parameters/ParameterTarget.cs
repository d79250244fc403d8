/*
 * Pairs a parameter level with an optional entity. Instances come only from the factory methods or
 * the implicit conversion.
 */
namespace BEHRxGenerator.Parameters
{
    public class ParameterTarget
    {
        public ParameterLevel Level { get; private set; }
        public ParameterEntity Entity { get; private set; }

        /// <summary>
        /// Entity is left at its default here.
        /// </summary>
        public static ParameterTarget Create(ParameterLevel level)
        {
            return new ParameterTarget { Level = level };
        }

        public static ParameterTarget CreateWithEntity(ParameterLevel level, ParameterEntity entity)
        {
            return new ParameterTarget { Level = level, Entity = entity };
        }

        private ParameterTarget()
        {
            
        }

        /// <summary>
        /// Lets a bare ParameterLevel be passed wherever a ParameterTarget is expected, giving a
        /// target with no entity.
        /// </summary>
        public static implicit operator ParameterTarget(ParameterLevel level)
        {
            return Create(level);
        }
    }
}
