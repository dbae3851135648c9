/**
 *@filename：MW_TranFile
 *功能：包容开启文件线程的参数
 */
namespace NorteNor.File
{
    /// <summary>
    /// 包容开启文件线程的参数
    /// </summary>
    public class MW_TranFile
    {
        /// <summary>
        /// TransFile.transferring(object) unpacks these three strings and passes them unchanged to
        /// the chunked upload.
        /// </summary>
        public string cmd = "";
        public string url = "";
        public string methodname = "";
        public MW_TranFile()
        {

        }
    }
}
