/*
 * Parses a multiple-per-page flag from text and does not support writing it back.
 */
using System;
using BEHRxGenerator.Serialization;

namespace BEHRxGenerator.Printing.VC
{
    class MultiplePerPageParameterSerializer : ISerializer<MultiplePerPageParameter>
    {
        public MultiplePerPageParameter Deserialize(string str)
        {
            // Only "1" or "MULTIPAGE", matched exactly, give true; any other value, including
            // null, gives false.
            return new MultiplePerPageParameter { MultiplePerPage = str == "1" || str == "MULTIPAGE" };
        }

        public string Serialize(MultiplePerPageParameter t)
        {
            throw new NotSupportedException();
        }
    }
}
