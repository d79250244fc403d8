/*
 * Turns a value of T into a string and back again.
 */
namespace BEHRxGenerator.Serialization
{
    public interface ISerializer<T>
    {
        T Deserialize(string str);
        string Serialize(T t);
    }
}
