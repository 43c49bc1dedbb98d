/*
 * Defines the header-only time query. ToStream writes only ID and Flag. FromStream reads no body
 * and moves the stream to offset kPackSize.
 */
namespace Protocol
{
    //CL=>SE
    //uint16    kProtocolID=279
    //uint16    hold
    public class SeCL_QueryTime : IProtocol
    {
        public SeCL_QueryTime()
        {
            kHeader = new ProtocolHeader((ushort)ProtocolID.kQueryTime);
        }

        public override void ToStream(ProtocolWriter w)
        {
            w.Write(kHeader.ID);
            w.Write(kHeader.Flag);
        }

        public override void FromStream(ProtocolReader r)
        {
            r.BaseStream.Seek((int)ProtocolHeader.kPackSize, System.IO.SeekOrigin.Begin);
        }
    }
}
