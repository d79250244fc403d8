/*
 * Converts one value of the input type into the output type.
 */
namespace BEHRxGenerator.Mapping
{
    public interface IMapper<TInput, TOutput>
    {
        TOutput Map(TInput input);
    }
}
