/*
 * Shared paging constants: the default page size, how RPC parameters are passed, the scroll
 * direction and comparison results.
 */
namespace PagedDataHandler
{
    public static class PagedDataConstants
    {
        /// <summary>
        /// Default maxRows for a page.
        /// </summary>
        public const int DEFAULT_ROW_COUNT = 44;

        public enum RPCParameterType
        {
            UseParams,
            UseString
        }

        public enum Direction
        {
            /// <summary>
            /// Unknown and Same share the value 0, so Direction.Unknown == Direction.Same is true,
            /// and ToString of 0 may give either name.
            /// </summary>
            Up = -1,
            Unknown = 0,
            Same = 0,
            Down = 1
        }

        public enum CompareResults
        {
            /// <summary>
            /// Values follow the -1/0/1 convention of CompareTo results.
            /// </summary>
            LessThan = -1,
            EqualTo = 0,
            GreaterThan = 1
        }
    }
}
