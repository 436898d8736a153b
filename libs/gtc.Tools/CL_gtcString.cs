namespace gtc.Tools
{
    public static class CL_gtcString
    {
        /// <summary>
        /// Macht aus den Zeilenumbrüchen "\n" eines (übersetzten) Textes Zeilenumbrüche CR LF.
        /// </summary>
        public static string DefLinesCrLf(string _Text)
        {
            return _Text.Replace("\\n", "\n").Replace("\r\n", "\n").Replace("\n", "\r\n");
        }
    }
}
