using FENLEVEL.VC.Common;

namespace EvviMex
{
    /// <summary>M's $PIECE on a string (MFunctions.Piece), as the service's code calls it.</summary>
    internal static class StringExtensions
    {
        public static string Piece(this string value, string delim)
        {
            return MFunctions.Piece(value, delim);
        }

        public static string Piece(this string value, string delim, int piece)
        {
            return MFunctions.Piece(value, delim, piece);
        }
    }
}
