namespace NorteNor.Python
{
    /// <summary>
    /// The grader's patterns.
    /// </summary>
    public class CBd
    {
        public static CBd select_tmcs0 = new CBd();

        /// <summary>
        /// The number inside a blank of bzxcode programs: __(3)__.
        /// </summary>
        public string selectui0 = @"\([1-9][0-9]*\)";
        /// <summary>
        /// The number inside a plain blank: __3__.
        /// </summary>
        public string selectui1 = @"[1-9][0-9]*";
        /// <summary>
        /// selectui3 becomes selectui4 in the standard answer, selectui5 becomes selectui6 in the
        /// student's answer, before they are compared: Python takes either quote.
        /// </summary>
        public string selectui3 = "\"";
        public string selectui4 = "'";
        public string selectui5 = "\"";
        public string selectui6 = "'";
        /// <summary>
        /// The line break that ReadTmShiti splits on.
        /// </summary>
        public string selectui7 = @"\r?\n";
    }
}
