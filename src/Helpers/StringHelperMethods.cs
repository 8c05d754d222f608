/*
 * Trims whitespace and cuts a string to a maximum length. For example, " abcdef " with length 3
 * gives "abc", and null or empty input gives null.
 */
namespace DorleFen.BirokratSyncAgent.Helpers
{
    public static class StringHelperMethods
    {
        public static string TrimToLength(this string data, int length)
        {
            if(string.IsNullOrEmpty(data))
            {
                return null;
            }
            data = data.Trim();
            // Whitespace-only input passes the null check and comes back as an empty string.
            if(data.Length > length)
            {
                return data.Substring(0, length);
            }

            return data;
        }
    }
}
