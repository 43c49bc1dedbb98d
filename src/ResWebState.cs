/*
 * Bundles an HTTP response, its body stream and a 64 KiB buffer for chained asynchronous reads;
 * Close releases the stream and then the response, skipping any that are null.
 */
using UnityEngine;
using System.Net;
using System.IO;


internal class ResWebState
{
    public Stream OrginalStream;
    public HttpWebResponse m_WebResponse;
    public byte[] Buffer;
    public ResWebState(HttpWebResponse WebResponse)
    {
        this.Buffer = new byte[0x10000];
        this.m_WebResponse = WebResponse;
        this.OrginalStream = WebResponse.GetResponseStream();
    }

    public void Close()
    {
        if (OrginalStream != null)
            OrginalStream.Close();

        if (m_WebResponse != null)
            m_WebResponse.Close();
    }
}
