/*
 * Factory contracts. IFactory builds any type, optionally by a registration name. The generic
 * IFactory variants each build one fixed type from zero to four typed arguments, so a caller can
 * depend only on the constructor arguments it supplies.
 */
namespace TorneRex.Interface.Util
{
    public interface IFactory
    {
        T Create<T>();
        T Create<T>(string name);
        object Create(System.Type t);
        object Create(System.Type t, string name);
    }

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
