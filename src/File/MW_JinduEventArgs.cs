/*
 * Carries a progress value from TransFile to handlers of its OnJinduChanged event.
 */
using System;

/**
 *@filename：MW_JinduEventArgs
 *功能：文件进度测量参数
*/
namespace NorteNor.File
{
    /// <summary>
    /// 进度参数
    /// </summary>
    public class MW_JinduEventArgs:EventArgs
    {
        public float jindu = 0f;
        public MW_JinduEventArgs()
        {

        }
    }
}
