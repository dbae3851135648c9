/*
 * Uploads a local file to a remote service, either in fixed-size chunks or in one piece, and
 * reports progress through an event. transferring takes the file size from disk and works out the
 * chunk count. For each chunk it reads bytes through GetChunkBytes and ReadBlock, adds an
 * M_CmdParam url string, and calls CaldeliaService.Service; only the last reply is returned. The
 * JINDU setter raises OnJinduChanged when the value changes, and the loops also call
 * WhenJinduChange directly. localfullname, serversavename, transize and datenow must be set before
 * a transfer.
 */
using NorteNor.Cmd;
using NorteNor.Common;
using System;
using System.IO;
/**
 *@filename：TransFile
 *功能：
 *       大文件传输（分块上传）
 *       分块传输时，需要先知道文件尺寸，直接从硬盘里读取文件尺寸
 */
namespace NorteNor.File
{
    /// <summary>
    /// 大文件传输类
    /// </summary>
    public class TransFile
    {
        /// <summary>
        /// Chunk size in bytes, used both to count chunks and to compute read offsets; zero makes
        /// the division in transferring throw DivideByZeroException.
        /// </summary>
        public long transize = 1024 * 1024;
        public string localfullname = "";
        public string serversavename = "";

        /// <summary>
        /// Builds the folder name from the parsed date with month and day zero-padded, so 2024-01-05
        /// gives "20240105"; throws FormatException if datenow is empty or unparsable.
        /// </summary>
        public string DateNowDir {
            get {
                DateTime dt=DateTime.Parse(datenow);
                string fileDir = dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00") ;
                return fileDir;
            }
        }
        /// <summary>
        /// Passed as the last M_CmdParam argument on every upload and parsed by DateNowDir; the
        /// parameterless and four-argument constructors leave it empty.
        /// </summary>
        public string datenow = "";
        #region JINDU
        public float jindu = 0; //［0，1］
        public float JINDU {
            get {
                return jindu;
            }
            set {
                // Handlers run only when the value actually differs, so setting the same progress
                // twice through JINDU notifies nobody.
                if(value != jindu) {
                    jindu = value;
                    this.WhenJinduChange();
                }
            }
        }
        #endregion

        public TransFile()
        {
            this.transize = 1024 * 1024;
            this.localfullname = "";
            this.serversavename = "";
        }

        //该构造函数能被调用
        public TransFile(string localfullname, string serversavename, long transize = 1024 * 1024)
        {
            this.localfullname = localfullname;
            this.serversavename = serversavename;
            this.transize = transize;
        }

        //为了获取时间，添加参数dnow
        public TransFile(string localfullname, string serversavename, string dnow,long transize = 1024 * 1024)
        {
            this.localfullname = localfullname;
            this.serversavename = serversavename;
            this.transize = transize;
            this.datenow = dnow;
        }
        #region 文件传输进度条事件

        public delegate void JinduChange(object sender, MW_JinduEventArgs e); //声明一个进度事件

        public event JinduChange OnJinduChanged; //自定义事件

        /// <summary>
        /// 手动关联进度条更改方法
        /// </summary>
        public void WhenJinduChange() {
            // With no subscribers nothing happens; the event args get the jindu value as it stands
            // at the moment of the call.
            if(this.OnJinduChanged != null) {
                MW_JinduEventArgs arg = new MW_JinduEventArgs();
                arg.jindu = this.jindu;
                this.OnJinduChanged(this, arg);
            }
        }
        #endregion

        /// <summary>
        /// Both delegate types exist only so transferringSys and transferringSysAll can call the
        /// upload methods through BeginInvoke and EndInvoke.
        /// </summary>
        public delegate object transferringCaller(string cmd, string url, string methodname);

        public delegate object transferringCallerAll(string cmd, string url, string methodname);

        /// <summary>
        /// 分块传输
        /// </summary>
        /// <param name="cmd">根据cmd改变b，分块和全传输差异</param>
        /// <param name="url">服务器端地址</param>
        /// <param name="methodname">用于上传的方法名</param>
        /// <returns></returns>
        public object transferring(string cmd,string url,string methodname)
        {
            if(!IsTypeCanTransfile(this.localfullname)) {
                throw new Exception(@"file type can't trans !");
            }
            long length = GetWenJianChiCun(this.localfullname);
            // Chunk count is a ceiling division: 2.5 MiB with 1 MiB chunks gives 2 plus 1 for the
            // remainder, so 3; exactly 2 MiB gives 2. An empty file gives 0, so no service call is
            // made and a bare object is returned.
            long n = length / this.transize;

            n = n + ((length) % this.transize == 0 ? 0 : 1);
            bool isend = false;
            this.JINDU = 0;
            object obj = new object();

            for (Int64 i = 0; i < n; i++) {
                // Flags the final chunk so GetChunkBytes reads only the bytes that remain, not a
                // full transize.
                if(i==(n-1)) isend = true;
                // Progress is a percentage, not a fraction: with 3 chunks the raw values are
                // 33.33, 66.67 and 100 before make_ceil.
                this.JINDU = Common.Format.make_ceil((float)(i + 1) / n * 100, 1);//向上取一位小数
                string savepath = serversavename;
                // b.ToString() sends "True" for the first chunk only and "False" for the rest;
                // transferringAll always sends "False".
                bool b = i == 0;
                M_CmdParam paramCmd = new M_CmdParam(cmd, 2, "", savepath, b.ToString(), this.datenow);//tip1:i==0,表示文件传输过程中第一块文件开始传输

                Console.WriteLine(@"非第1次上传：" + datenow);

                // Argument order for the remote method is the chunk bytes first, then the url
                // parameter string.
                object[] params_value = { GetChunkBytes(i, isend, length), paramCmd.to_urlparam() };

                // obj is overwritten on every pass, so only the reply to the last chunk is
                // returned; an exception here ends the loop and leaves progress at the last value
                // set.
                obj = CaldeliaService.Service(url, methodname, params_value);

                // When the setter above already fired, listeners get the same value a second time
                // for this chunk.
                this.WhenJinduChange();
            }
            // Forces 100 even for an empty file. If the last chunk already set 100, the setter
            // stays silent, but the explicit call below still notifies.
            this.JINDU = 100;
            this.WhenJinduChange();

            return obj;
        }
        /// <summary>
        /// 全文件传输
        /// </summary>
        /// <param name="cmd">根据cmd改变b，分块和全传输差异</param>
        /// <param name="url">服务器端地址</param>
        /// <param name="methodname">用于上传的方法名</param>
        /// <returns></returns>
        public object transferringAll(string cmd, string url, string methodname)
        {
            try {

                if(!IsTypeCanTransfile(this.localfullname)) {
                    throw new Exception(@"file type can't trans !");
               }


                // The whole file goes as one chunk from offset 0; ReadBlock converts the size to
                // int, so a file longer than Int32.MaxValue throws OverflowException.
                long length = GetWenJianChiCun(this.localfullname);

                string savepath = serversavename;
                M_CmdParam paramCmd = new M_CmdParam(cmd, 2, "", savepath, false.ToString(), this.datenow);
                Console.WriteLine(@"获取到了datenow哦" + datenow);
                object[] params_value = { GetChunkBytes(0, true, length), paramCmd.to_urlparam() };
                object obj = CaldeliaService.Service(url, methodname, params_value);


                // Progress goes straight from its prior value to 100, with no intermediate steps.
                this.JINDU = 100;
                this.WhenJinduChange();

                return obj;
            } catch (Exception ex) {
                throw ex;
            }


        }
        /// <summary>
        /// 用于传输线程中,但是返回是无效的
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public object transferring(object obj)
        {
            // Throws InvalidCastException unless the argument is an MW_TranFile.
            MW_TranFile tf = (MW_TranFile)obj;
            return this.transferring(tf.cmd, tf.url, tf.methodname);
        }

        /// <summary>
        /// 仅仅判断该文件类型是否能传
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns>能传则返回true</returns>
        bool IsTypeCanTransfile(string filepath)
        {
            // The empty path is rejected here, before any file access.
            if (filepath == "") {
                throw new Exception(@"filepath can't is empty !");
            }



            // The extension is lower-cased before the comparison, so ".PNG" passes; a path without
            // an extension yields "" and is refused.
            string houzhui = System.IO.Path.GetExtension(filepath).ToLower();
            if (houzhui == ".jpg"
                || houzhui == ".doc"
                || houzhui == ".docx"
                || houzhui == ".dot"
                || houzhui == ".dotx"
                || houzhui == ".dotm"
                || houzhui == ".docm"
                || houzhui == ".xls"
                || houzhui == ".xlt"
                || houzhui == ".xla"
                || houzhui == ".xlsx"
                || houzhui == ".xlsm"
                || houzhui == ".xlsb"
                || houzhui == ".xltx"
                || houzhui == ".xltm"
                || houzhui == ".xlam"
                || houzhui == ".ppt"
                || houzhui == ".pptx"
                || houzhui == ".ppsm"
                || houzhui == ".pot"
                || houzhui == ".potx"
                || houzhui == ".potm"
                || houzhui == ".ppam"
                || houzhui == ".sldx"
                || houzhui == ".sldm"
                || houzhui == ".thmx"
                || houzhui == ".ppsx"
                || houzhui == ".png")
                return true;
            else
                return false;
        }

        #region  设置与服务器相同路径下的传输主函数

        public object transferringSys(string cmd, string url, string methodname)
        {
            transferringCaller caller = new transferringCaller(this.transferring);
            // EndInvoke on the next line blocks until the upload finishes, so the caller still
            // waits, and exceptions from transferring are rethrown there.
            IAsyncResult result = caller.BeginInvoke(cmd, url, methodname, null, null);
            object res = caller.EndInvoke(result);
            return res;
        }
        public object transferringSysAll(string cmd, string url, string methodname)
        {
            transferringCallerAll caller = new transferringCallerAll(this.transferringAll);
            IAsyncResult result = caller.BeginInvoke(cmd, url, methodname, null, null);
            object res = caller.EndInvoke(result);
            return res;
        }
        #endregion
        /// <summary>
        /// 获取文件尺寸
        /// </summary>
        /// <param name="LocalFullPath"></param>
        /// <returns></returns>
        long GetWenJianChiCun(string LocalFullPath)
        {
            // FileInfo.Length throws FileNotFoundException when the file does not exist.
            FileInfo fi = new FileInfo(LocalFullPath);//获取文件的尺寸
            return fi.Length;
        }
        /// <summary>
        /// 依据b的真或假返回相应的文件流增量
        /// </summary>
        /// <param name="i">第几次传输</param>
        /// <param name="b">是否为最后一块，最后一块截取剩余的全部字节</param>
        /// <param name="length">文件字节流长度</param>
        /// <returns></returns>
        byte[] GetChunkBytes(long i, bool b, long length)
        {
            byte[] _paramVal;
            // Example with 2.5 MiB and 1 MiB chunks: chunks 0 and 1 read 1 MiB each, and the last
            // chunk reads from 2 MiB for the remaining 0.5 MiB.
            if(!b) {
                _paramVal = ReadBlock(transize * i, transize);
            } else {
                _paramVal = ReadBlock(transize * i, length - transize * i);
            }
            Console.WriteLine(@"文件块上传长度：" + _paramVal.Length.ToString());
            return _paramVal;
        }
        /// <summary>
        /// 进行分块读取
        /// </summary>
        /// <param name="position">开始读取的位置</param>
        /// <param name="size">读取文件的尺寸</param>
        /// <returns></returns>
        byte[] ReadBlock(long position, long size)
        {
            try {
                // The file is opened again for every chunk and closed by the using block when the
                // read returns.
                using (System.IO.FileStream fstream = new System.IO.FileInfo(this.localfullname).OpenRead()) {
                    fstream.Position = position;
                    byte[] buffer = new byte[size];
                    // Convert.ToInt32 throws OverflowException for sizes above Int32.MaxValue; the
                    // buffer is allocated at the full requested size in any case.
                    fstream.Read(buffer, 0, Convert.ToInt32(size));
                    return buffer;
                }
            } catch(Exception ex) {
                throw ex;
            }
        }

    }
}
