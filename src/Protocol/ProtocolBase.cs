/*
 * Defines a small binary message format: a four-byte header holding a 16-bit ID and a 16-bit flag,
 * and BinaryReader/BinaryWriter subclasses that encode strings as a 16-bit length followed by
 * UTF-8 bytes, optionally padded to a fixed width. The ID packs a 4-bit source into bits 12-15, a
 * 4-bit destination into bits 8-11 and the command ORed into the low bits. Message types derive
 * from IProtocol and override ToStream and FromStream, calling the writer and reader in matching
 * field order.
 */
using System;
using System.Text;
using System.IO;

namespace Protocol
{
    /// <summary>
    /// 协议头部
    /// </summary>
    public class ProtocolHeader
    {
        public const int HeadSize = sizeof(ushort) + sizeof(ushort);
        public const int kPackSize = HeadSize;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="buffer"></param>
        public ProtocolHeader(byte[] buffer)
        {
            // Bytes 0-1 are the ID and bytes 2-3 the flag, read in the host's byte order, so the
            // buffer must hold at least HeadSize bytes.
            wID = BitConverter.ToUInt16(buffer, 0);
            wFlag = BitConverter.ToUInt16(buffer, 2);
        }
        public ProtocolHeader(ushort from, ushort to, ushort cmd)
        {
            // For example, from 1, to 2 and cmd 5 give 0x1205; from and to are expected in 0-15
            // and cmd in 0-255, since nothing is masked and larger values overlap neighbouring
            // bits.
            this.wID = (ushort)((from << 12) | (to << 8) | (cmd));
            wFlag = 0;
        }
        public ProtocolHeader(ushort protocolID)
        {
            wID = protocolID;
            wFlag = 0;
        }

        private ushort wID;
        private ushort wFlag;

        /// <summary>
        /// 判断是否指定协议
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public bool ValidCmd(ushort from, ushort to)
        {
            // Only the source and destination nibbles are compared; the command byte is ignored,
            // so 0x1205 matches from 1, to 2.
            ushort cmd_from = (ushort)((wID & 0xF000) >> 12);
            ushort cmd_to = (ushort)((wID & 0x0F00) >> 8);
            return from == cmd_from && to == cmd_to;
        }

        /// <summary>
        /// 由from to cmd组合成cmdid
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="cmd"></param>
        /// <returns>cmdid</returns>
        public static ushort CMD_DEF(ushort from, ushort to, ushort cmd)
        {
            return (ushort)((from << 12) | (to << 8) | (cmd));
        }

        public ushort ID
        {
            get { return wID; }
        }
        public ushort Flag
        {
            get { return wFlag; }
        }
    }

    /// <summary>
    /// 协议读
    /// </summary>
    public class ProtocolReader : BinaryReader
    {
        public ProtocolReader(Stream input)
            : base(input)
        {
        }

        /// <summary>
        /// 读取变长字符串
        /// </summary>
        /// <param name="nMax">字符串最长</param>
        /// <param name="bFixed">定长填充</param>
        /// <returns></returns>
        public string ReadString(int nMax, bool bFixed)
        {
            ushort wLen = ReadUInt16();

            // In fixed mode all nMax bytes are consumed whatever the declared length, which keeps
            // the stream aligned with the padding WriteString adds.
            byte[] bytes = ReadBytes(bFixed ? nMax : wLen);
            // The scan stops at the declared length, the bytes actually read or the first zero
            // byte, whichever comes first; with length 3 and nMax 8, "abc" plus five zero bytes
            // yields "abc".
            int nLimit = Math.Min((int)wLen, bytes.Length);
            int nEndIndex = 0;
            while (nEndIndex < nLimit)
            {
                if (bytes[nEndIndex] == '\0')
                    break;
                nEndIndex += 1;
            }
            Array.Resize(ref bytes, nEndIndex);
            return Encoding.UTF8.GetString(bytes);
        }
        public string ReadString(int nMax)
        {
            return ReadString(nMax, false);
        }
        public string ReadString(uint nMax)
        {
            return ReadString((int)nMax, false);
        }
    }

    /// <summary>
    /// 协议写
    /// </summary>
    public class ProtocolWriter : BinaryWriter
    {
        public ProtocolWriter(Stream OutPut)
            : base(OutPut)
        {
        }

        /// <summary>
        /// 写入变长字符串
        /// </summary>
        /// <param name="str">要写的字符串</param>
        /// <param name="nMax">字符串最长</param>
        /// <param name="bFixed">定长不足的填充到定长</param>
        public void WriteString(string str, ushort nMax, bool bFixed)
        {
            byte[] str_arr = Encoding.UTF8.GetBytes(str);
            // Encodings of nMax-1 bytes or more are cut to nMax-1 bytes, so with nMax 8 "abcdefgh"
            // is written as length 7, seven bytes and, in fixed mode, one zero byte.
            if (str_arr.Length >= (nMax - 1))
            {
                byte[] buff = new byte[nMax - 1];
                Array.Copy(str_arr, buff, nMax - 1);
                str_arr = buff;
            }
            ushort str_len = (ushort)str_arr.Length;
            Write(str_len);
            if (0 < str_len)
            {
                Write(str_arr);
            }
            // Padding makes a fixed field always take 2 + nMax bytes, matching the fixed read in
            // ReadString.
            if (bFixed && (nMax - str_len) > 0)
            {
                str_arr = new byte[nMax - str_len];
                Write(str_arr);
            }
        }
        public void WriteString(string str, ushort nMax)
        {
            WriteString(str, nMax, false);
        }
    }

    /// <summary>
    /// 协议基类
    /// </summary>
    public class IProtocol
    {
        /// <summary>
        /// Not set by the constructor; it stays null until a caller assigns it.
        /// </summary>
        public ProtocolHeader kHeader;

        public IProtocol()
        {
        }

        /// <summary>
        /// 序列化进流
        /// </summary>
        /// <param name="w"></param>
        public virtual void ToStream(ProtocolWriter w)
        {
        }
        /// <summary>
        /// 从流中反序列化
        /// </summary>
        /// <param name="r"></param>
        public virtual void FromStream(ProtocolReader r)
        {
        }
    }
}
