<%@ WebService Language="C#" Class="UploadService" %>
// Stand-in for the server that receives TransFile's uploads: it saves each chunk it is sent.

using System;
using System.IO;
using System.Web.Services;
using NorteNor.Cmd;

[WebService(Namespace = "http://tempuri.org/")]
public class UploadService : WebService
{
    /// <summary>
    /// Writes the chunk to the file named by V1 in the folder UPLOAD_DIR (a new file when V2 is
    /// True, appended otherwise) and returns the file's length after the write.
    /// </summary>
    [WebMethod]
    public long Upload(byte[] data, string param)
    {
        M_CmdParam p = new M_CmdParam();
        p.init_urlparam(param);
        string path = Path.Combine(Environment.GetEnvironmentVariable("UPLOAD_DIR"), Path.GetFileName(p.getValue(1)));
        FileMode mode = p.getValue(2) == true.ToString() ? FileMode.Create : FileMode.Append;
        using (FileStream fs = new FileStream(path, mode))
        {
            fs.Write(data, 0, data.Length);
        }
        return new FileInfo(path).Length;
    }
}
