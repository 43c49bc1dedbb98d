/*
 * Carries a login request's account and password strings, and writes or reads them as header ID
 * and Flag followed by two 64-size string fields.
 */
using UnityEngine;
using System.IO;

namespace Protocol {
	public class SeCL_PlayerLogin : IProtocol { public string acAccount = string.Empty; public  string acPassword = string.Empty; public SeCL_PlayerLogin() { kHeader = new ProtocolHeader( (ushort) 297 );} 
	public override void ToStream( ProtocolWriter w ) { w.Write( kHeader.ID ); w.Write( kHeader.Flag ); w.WriteString(acAccount,64);w.WriteString(acPassword,64);} 
	/// <summary>
	/// Seeks past the header first, because ProcessData's reader starts at offset zero.
	/// </summary>
	public override void FromStream( ProtocolReader r ) {  r.BaseStream.Seek( ProtocolHeader.HeadSize, SeekOrigin.Begin );acAccount = r.ReadString(64);acPassword = r.ReadString(64);} 
	} 
}
