/*
 * Decodes six kinds of login request and passes each to a handler that a subclass can override;
 * each request can also write itself out. ProcessData reads the header's ID, builds the matching
 * message, fills it with FromStream and calls the OnRecvProtocol overload for that type; any other
 * ID returns false. Each message's ToStream writes the header ID and Flag, then its fields. Its
 * FromStream skips the header and reads the same fields in the same order and widths, so the two
 * methods must change together.
 */
using System.IO;

namespace Protocol
{
    public abstract class SeCAProtocol
    {
        protected SeCAProtocol()
        {
        }

        /// <summary>
        /// The default handlers ignore the message. Overload choice depends on the static type of
        /// kP, so each case below reaches the overload for its own class.
        /// </summary>
        public virtual void OnRecvProtocol(SeCA_PlayerLogin data) { }
		public virtual void OnRecvProtocol(SeCA_PlayerRelogin data) { }
		public virtual void OnRecvProtocol(SeCA_PlayerLoginWithToken data) { }
		public virtual void OnRecvProtocol(SeCA_GuestLogin data) { }
		public virtual void OnRecvProtocol(SeCA_PlayerLoginFrom360 data) { }
		public virtual void OnRecvProtocol(SeCA_PlayerLoginFromUC data) { }

        /// <summary>
        /// The reader gets its own stream over the whole buffer, and each FromStream seeks past the
        /// header itself, so no position needs setting here.
        /// </summary>
        public bool ProcessData(byte[] bytes)
        {
            ProtocolHeader kHeader = new ProtocolHeader(bytes);
            ProtocolReader kReader = new ProtocolReader(new MemoryStream(bytes));

            switch ((SeCACmd)kHeader.ID)
            {
				case SeCACmd.CMD_CA_PLAYERLOGIN: {
					SeCA_PlayerLogin kP = new SeCA_PlayerLogin();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
				case SeCACmd.CMD_CA_PLAYERRELOGIN: {
					SeCA_PlayerRelogin kP = new SeCA_PlayerRelogin();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
				case SeCACmd.CMD_CA_PLAYERLOGINWITHTOKEN: {
					SeCA_PlayerLoginWithToken kP = new SeCA_PlayerLoginWithToken();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
				case SeCACmd.CMD_CA_GUESTLOGIN: {
					SeCA_GuestLogin kP = new SeCA_GuestLogin();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
				case SeCACmd.CMD_CA_PLAYERLOGINFROM360: {
					SeCA_PlayerLoginFrom360 kP = new SeCA_PlayerLoginFrom360();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
				case SeCACmd.CMD_CA_PLAYERLOGINFROMUC: {
					SeCA_PlayerLoginFromUC kP = new SeCA_PlayerLoginFromUC();
					kP.FromStream(kReader);
					OnRecvProtocol(kP);
				} break;
                // IDs not listed here are left undecoded and reported as false.
                default:
                return false;
            }
            return true;
        }
    }

	/// <summary>
	/// [1577]玩家使用帐号登陆服务器
	/// </summary>
	public class SeCA_PlayerLogin : IProtocol
	{
		/// <summary>
		/// Both strings start empty rather than null, so ToStream has a value to write even if the
		/// caller sets neither.
		/// </summary>
		public string	acAccount = string.Empty;		//帐号字符串
		public string	acPassword = string.Empty;		//密码
		
		public SeCA_PlayerLogin()
		{
			kHeader = new ProtocolHeader((ushort)SeCACmd.CMD_CA_PLAYERLOGIN);
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			// Each string takes the fixed width given as the second argument. FromStream reads
			// with the same widths, 64 then 64, so changing one side alone shifts every later
			// field.
			w.WriteString(acAccount, (ushort)64);
			w.WriteString(acPassword, (ushort)64);
		}

		public override void FromStream(ProtocolReader r)
		{
			// Seeking from the start makes decoding independent of any earlier reads on the
			// reader.
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			acAccount = r.ReadString(64);
			acPassword = r.ReadString(64);
		}
	}

	/// <summary>
	/// [1554]玩家重新登陆服务器
	/// </summary>
	public class SeCA_PlayerRelogin : IProtocol
	{
		public uint	uAccountID;
		public uint	uRandCode;
		
		public SeCA_PlayerRelogin()
		{
			kHeader = new ProtocolHeader((ushort)SeCACmd.CMD_CA_PLAYERRELOGIN);
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			// Written as two unsigned 32-bit values, account ID first, and FromStream reads them
			// back in that order.
			w.Write(uAccountID);
			w.Write(uRandCode);
		}

		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			uAccountID = r.ReadUInt32();
			uRandCode = r.ReadUInt32();
		}
	}

	/// <summary>
	/// [1593]玩家使用帐号登陆服务器
	/// </summary>
	public class SeCA_PlayerLoginWithToken : IProtocol
	{
		public SeDeviceInfo kDeviceInfo;
		public string	acAccountID = string.Empty;			//帐号编号
		public string	acAccount = string.Empty;			//帐号字符串
		public string	acToken = string.Empty;				//验证码
		public string	acLoginType = string.Empty;			//登陆类型："mobile":手机客户端
		public string	acMobileInfo = string.Empty;		//json<mobile:系统(android \ ios), 系统版本号, 分辨率(ipad2,960*640;iphone5,1136*640)>
		
		public SeCA_PlayerLoginWithToken()
		{
			kHeader = new ProtocolHeader((ushort)SeCACmd.CMD_CA_PLAYERLOGINWITHTOKEN);
			// Created here so that FromStream can fill it in place and ToStream has an object to
			// write.
			kDeviceInfo = new SeDeviceInfo();
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			// The widths are 32, 64, 64, 32 and 64 in field order, matching FromStream, and the
			// device info follows the last string.
			w.WriteString(acAccountID, (ushort)32);
			w.WriteString(acAccount, (ushort)64);
			w.WriteString(acToken, (ushort)64);
			w.WriteString(acLoginType, (ushort)32);
			w.WriteString(acMobileInfo, (ushort)64);
			kDeviceInfo.ToStream(w);
		}

		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			acAccountID = r.ReadString(32);
			acAccount = r.ReadString(64);
			acToken = r.ReadString(64);
			acLoginType = r.ReadString(32);
			acMobileInfo = r.ReadString(64);
			// Device info is read last, after all the strings, mirroring ToStream.
			kDeviceInfo.FromStream(r);
		}
	}

	/// <summary>
	/// [1585]玩家进入游戏
	/// </summary>
	public class SeCA_GuestLogin : IProtocol
	{
		public SeDeviceInfo kDeviceInfo;
		public string	acGuestID = string.Empty;			//设备编号
		public string	acLoginType = string.Empty;			//登陆类型："mobile":手机客户端
		public string	acMobileInfo = string.Empty;		//json<mobile:系统(android \ ios), 系统版本号, 分辨率(ipad2,960*640;iphone5,1136*640)>
		
		public SeCA_GuestLogin()
		{
			kHeader = new ProtocolHeader((ushort)SeCACmd.CMD_CA_GUESTLOGIN);
			kDeviceInfo = new SeDeviceInfo();
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			// The widths 32, 32 and 64 match FromStream's reads, which come before the device
			// info.
			w.WriteString(acGuestID, (ushort)32);
			w.WriteString(acLoginType, (ushort)32);
			w.WriteString(acMobileInfo, (ushort)64);
			kDeviceInfo.ToStream(w);
		}

		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			acGuestID = r.ReadString(32);
			acLoginType = r.ReadString(32);
			acMobileInfo = r.ReadString(64);
			kDeviceInfo.FromStream(r);
		}
	}
	
	
	#region --- 第三方游戏登陆 ---
	
	/// <summary>
	/// [1630]玩家360渠道登陆
	/// </summary>
	public class SeCA_PlayerLoginFrom360 : IProtocol
	{
		public SeDeviceInfo kDeviceInfo;
		public string	acToken = string.Empty;			//token
		
		public SeCA_PlayerLoginFrom360()
		{
			kHeader = new ProtocolHeader((ushort)SeCACmd.CMD_CA_PLAYERLOGINFROM360);
			kDeviceInfo = new SeDeviceInfo();
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			// The token takes width 128, twice the widest string in the other requests, and
			// FromStream reads 128 to match.
			w.WriteString(acToken, (ushort)128);
			kDeviceInfo.ToStream(w);
		}

		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			acToken = r.ReadString(128);
			kDeviceInfo.FromStream(r);
		}
	}

	/// <summary>
	/// [1602]玩家UC渠道登陆
	/// </summary>
	public class SeCA_PlayerLoginFromUC : IProtocol
	{
		public SeDeviceInfo kDeviceInfo;
		public string	acSID = string.Empty;			//token
		
		public SeCA_PlayerLoginFromUC()
		{
			kHeader = new ProtocolHeader((ushort)SeCACmd.CMD_CA_PLAYERLOGINFROMUC);
			kDeviceInfo = new SeDeviceInfo();
		}

		public override void ToStream(ProtocolWriter w)
		{
			w.Write(kHeader.ID);
			w.Write(kHeader.Flag);
			// Same layout as the 360 request, one string of width 128 then the device info; only
			// the header ID differs.
			w.WriteString(acSID, (ushort)128);
			kDeviceInfo.ToStream(w);
		}

		public override void FromStream(ProtocolReader r)
		{
			r.BaseStream.Seek(ProtocolHeader.HeadSize, SeekOrigin.Begin);
			acSID = r.ReadString(128);
			kDeviceInfo.FromStream(r);
		}
	}
	#endregion
}
