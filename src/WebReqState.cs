/*
 * Per-request state holding a 1 KiB buffer and a target file, which the constructor creates or
 * truncates through FileMode.Create; the response fields start out null.
 */
using System.IO;
using System.Net;


internal class WebReqState
{
    public const int BufferSize = 1024;
    public byte[] Buffer;
    public FileStream fs;
    public Stream OrginalStream;
    public HttpWebResponse WebResponse;

    public WebReqState(string path)
    {
        this.Buffer = new byte[BufferSize];
        this.fs = new FileStream(path, FileMode.Create);
    }
}
