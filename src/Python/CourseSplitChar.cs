namespace NorteNor.Python
{
    /// <summary>
    /// Per-course separator settings, keyed by the course id cid, for answer content and tip
    /// content.
    /// </summary>
    public class CourseSplitChar
    {
        /// <summary>
        /// 课程guid
        /// </summary>
        public string cid { get; set; } = "";
        /// <summary>
        /// 回答内容分隔符
        /// </summary>
        public string answersplitchar { get; set; } = "";
        /// <summary>
        /// 提示内容分隔符
        /// </summary>
        public string tipsplitchar { get; set; } = "";
    }
}
