namespace NetMf.CommonExtensions
{
    /// <summary>
    /// Parsing helpers that report failure instead of throwing.
    /// </summary>
    public static class Parse
    {
        /// <summary>
        /// Reads a whole number; gives false and 0 where the text is not one.
        /// </summary>
        public static bool TryParseInt(string s, out int result)
        {
            try
            {
                result = int.Parse(s);
                return true;
            }
            catch (System.Exception)
            {
                result = 0;
                return false;
            }
        }
    }
}
