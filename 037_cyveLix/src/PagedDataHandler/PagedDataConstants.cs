/*
 * Holds paging constants: two enums valued -1, 0 and 1, for direction and comparison, and a
 * default row count.
 */
namespace PagedDataHandler
{
    public static class PagedDataConstants
    {
        public enum Direction
        {
            Up = -1,
            Unknown = 0,
            Down = 1
        }

        public enum CompareResults
        {
            LessThan = -1,
            EqualTo = 0,
            GreaterThan = 1
        }

        public const int DEFAULT_ROW_COUNT = 44;
    }

}
