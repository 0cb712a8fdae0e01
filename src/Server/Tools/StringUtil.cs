namespace Server.Tools
{
    public static class StringUtil
    {
        /// <summary>
        /// The format with {0}, {1}... replaced by the arguments.
        /// </summary>
        public static string substitute(string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
