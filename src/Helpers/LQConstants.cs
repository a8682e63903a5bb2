/*
 * Shared constant values for the allocation and price queries: empty and comma strings, the
 * integers zero to three, three doubles, and the empty GUID in its dashed text form.
 */
namespace BelraTro.Helpers
{
    /// <summary>
    /// Constants used by the allocation and price queries.
    /// </summary>
    public static class LQConstants
    {
        public const string STR_EMPTY = "";
        public const string STR_Comma = ",";
        public const int INT_ZERO = 0;
        public const int INT_ONE = 1;
        public const int INT_TWO = 2;
        public const int INT_THREE = 3;
        public const double FLOAT_ZERO = 0;
        public const double FLOAT_14 = 14;
        public const double FLOAT_20 = 20;
    }

    public static class LQGuids
    {
        public const string GUID_EMPTY = "00000000-0000-0000-0000-000000000000";
    }
}
