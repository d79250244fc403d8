/*
 * Factory contracts. The general one creates instances from a type parameter or a Type, with or
 * without a name. The generic ones fix the result type and take from zero to four typed arguments.
 */
using System;

namespace NORVOTRO.Interface.Util
{
    public interface IFactory
    {
        T Create<T>();
        T Create<T>(string name);
        object Create(Type t);
        object Create(Type t, string name);
    }

    /// <summary>
    /// Each arity variant fixes the argument types at compile time.
    /// </summary>
    public interface IFactory<T>
    {
        T Create();
    }

    public interface IFactory<T, TARG1>
    {
        T Create(TARG1 one);
    }

    public interface IFactory<T, TARG1, TARG2>
    {
        T Create(TARG1 one, TARG2 two);
    }

    public interface IFactory<T, TARG1, TARG2, TARG3>
    {
        T Create(TARG1 one, TARG2 two, TARG3 three);
    }

    public interface IFactory<T, TARG1, TARG2, TARG3, TARG4>
    {
        T Create(TARG1 one, TARG2 two, TARG3 three, TARG4 four);
    }
}
