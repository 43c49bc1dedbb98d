/*
 * Thin wrapper over a Java class reached through Unity's Android bridge. Each method calls a
 * static Java method of the same name on one shared AndroidJavaObject, except GetUUID, which reads
 * Unity's SystemInfo. The asset methods catch failures, log them, and return false or null.
 */
using UnityEngine;

public static class UpdateNativePlugin 
{
	/// <summary>
	/// Built once during type initialization and shared by every call.
	/// </summary>
	static AndroidJavaObject kNativePlugin = new AndroidJavaObject ("com.raltafen.update.NativePlugin");

	public static string GetDeviceOSVersion()
	{
      	return kNativePlugin.CallStatic<string>("GetDeviceOSVersion");
	}
	
	public static string GetDeviceMode()
	{
        return kNativePlugin.CallStatic<string>("GetDeviceMode");
	}
	
	public static string GetDeviceDPI()
	{
       return kNativePlugin.CallStatic<string>("GetDeviceDPI");
	}
	
	public static string GetDeviceSIM()
	{
         return kNativePlugin.CallStatic<string>("GetDeviceSIM");
	}
	
	public static int GetDeviceNetWorkType()
	{ 
		return kNativePlugin.CallStatic<int>("GetDeviceNetWorkType");
	}
	
	public static string GetUUID()
	{
        return SystemInfo.deviceUniqueIdentifier;
	}
	
	public static void OpenAndroidBrowser(string szUrl)
	{       
        kNativePlugin.CallStatic("OpenBrowser", szUrl);
	}
    
    /// <summary>
    /// Passes the downloaded package path to the Java side. UpdateAction_HttpDownload quits the
    /// game right after this returns.
    /// </summary>
    public static void InstallApp(string szPath)
    {
        kNativePlugin.CallStatic("InstallApp", szPath);
    }


    public static int GetBatteryLevel()
    {
		int level = kNativePlugin.CallStatic<int>("GetBatteryLevel");
         return level;
    }

	/// <summary>
	/// Any exception from the Java call is logged and reported as false, so a failed check looks
	/// the same as a missing file.
	/// </summary>
	public static bool IsAssetFileExists( string szPath )
	{
		bool bIsExist = false;
		try 
		{
			bIsExist = kNativePlugin.CallStatic<bool>("IsAssetFileExists", szPath );
		} 
		catch (System.Exception ex) 
		{
			Log.Debug( "ReadAssetFile: " + ex.Message );
		}
		return bIsExist;
	}

	public static byte[] ReadAssetFile( string szPath )
	{
		byte[] arrByteRet = null;
		try 
		{
			arrByteRet = kNativePlugin.CallStatic<byte[]>("ReadAssetFile", szPath );			
		} 
		catch (System.Exception ex) 
		{
			Log.Debug( "ReadAssetFile: " + ex.Message );
		}
		return arrByteRet;
	}

	/// <summary>
	/// Makes the same Java call as ReadAssetFile and decodes the bytes as UTF-8. Returns null when
	/// the read failed or returned null.
	/// </summary>
	public static string ReadAssetFileText(string szPath)
	{
		byte[] arrByteRet = null;
		try 
		{
			arrByteRet = kNativePlugin.CallStatic<byte[]>("ReadAssetFile", szPath );			
		} 
		catch (System.Exception ex) 
		{
			Log.Debug( "ReadAssetFileText: " + ex.Message );
		}

		string szTextRet = null;
		if( arrByteRet != null )
		{
			szTextRet = System.Text.Encoding.UTF8.GetString(arrByteRet);
		}
		return szTextRet;
		
	}
}
