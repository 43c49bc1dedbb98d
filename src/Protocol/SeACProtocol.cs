/*
 * Decodes two kinds of login-failure packet and hands each to a handler that a subclass can
 * override; each message class can also write itself back out. ProcessData reads the header's ID,
 * builds the matching message, fills it with FromStream and calls the OnRecvProtocol overload for
 * that type.
 */
using System.IO;

namespace Protocol
{
    public abstract class SeACProtocol
    {
        protected SeACProtocol()
        {
        }

        /// <summary>
        /// Both handlers do nothing here, so a subclass overrides only the ones it needs.
        /// </summary>
        public virtual void OnRecvProtocol(SeAC_LoginFailed data) { }
		public virtual void OnRecvProtocol(SeAC_ReLoginFailed data) { }

        public bool ProcessData(byte[] bytes)
        {
            ProtocolHeader kHeader = new ProtocolHeader(bytes);
            ProtocolReader kReader = new ProtocolReader(new MemoryStream(bytes));

            // An ID not listed below returns false without decoding anything, so callers can tell
            // unhandled packets apart.
            switch ((SeACCmd)kHeader.ID)
            {
				case SeACCmd.CMD_AC_LOGINFAILED: {
					SeAC_LoginFailed kP = new SeAC_LoginFailed();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
				case SeACCmd.CMD_AC_RELOGINFAILED: {
					SeAC_ReLoginFailed kP = new SeAC_ReLoginFailed();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
                default:
                return false;
            }
            return true;
        }
    }

	/// <summary>
	/// [24617]登录服务器返回登录失败
	/// </summary>
	public class SeAC_LoginFailed : IProtocol
	{
		public int	iError;		//错误ID
		
		public SeAC_LoginFailed()
		{
			kHeader = new ProtocolHeader((ushort)SeACCmd.CMD_AC_LOGINFAILED);
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iError);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Seeks past the header from the start of the stream, so the reader's current position
			// doesn't matter, but the stream must cover the whole packet.
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			iError = r.ReadInt32();
		}
	}

	/// <summary>
	/// [24594]登录服务器返回重新登陆失败
	/// </summary>
	public class SeAC_ReLoginFailed : IProtocol
	{
		public int	iError;		//错误ID
		
		public SeAC_ReLoginFailed()
		{
			kHeader = new ProtocolHeader((ushort)SeACCmd.CMD_AC_RELOGINFAILED);
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			w.Write(iError);
		}

		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			iError = r.ReadInt32();
		}
	}
}
