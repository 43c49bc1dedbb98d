/*
 * Turns JSON text into objects with LitJson's JsonMapper and writes objects back as JSON. Files
 * are named by a relative path plus an ArchivePathType, which ArchivePath.GetResFullPath resolves
 * to a full path. LoadFromJsonFile parses through ReadFromJsonString, and SaveToJsonFile runs
 * MakeDirectionByFileName before it writes, so the target folder exists first.
 */
using System;
using System.IO;
using LitJson;

/// <summary>
/// Reads and writes the update step's JSON files; every failure is logged and reported as
/// default(T) or false.
/// </summary>
public class JsonHelp
{
    public static T ReadFromJsonString<T>(string szJson)
    {
        try
        {
            return JsonMapper.ToObject<T>(szJson);
        }
        catch (Exception e)
        {
            Log.Error("ReadFromJsonString {0}: {1}", typeof(T).Name, e.Message);
            // default(T) is null for a class and zero-filled for a struct, so a caller reading a
            // struct can't tell a failed parse from real zeros.
            return default(T);
        }
    }

    public static T LoadFromJsonFile<T>(string szRelativePath, ArchivePathType eArchivePathType)
    {
        string szFullPath = ArchivePath.GetResFullPath(szRelativePath, eArchivePathType);
        // A missing file gives default(T) at once, with no log line; an existing file's text goes
        // on to ReadFromJsonString, which logs any parse error.
        if (!File.Exists(szFullPath))
        {
            return default(T);
        }
        return ReadFromJsonString<T>(File.ReadAllText(szFullPath));
    }

    public static bool SaveToJsonFile<T>(T kObj, string szRelativePath, ArchivePathType eArchivePathType)
    {
        try
        {
            MakeDirectionByFileName(szRelativePath, eArchivePathType);
            // WriteAllText replaces any file already at the path.
            File.WriteAllText(ArchivePath.GetResFullPath(szRelativePath, eArchivePathType), JsonMapper.ToJson(kObj));
            return true;
        }
        catch (Exception e)
        {
            Log.Error("SaveToJsonFile {0}: {1}", szRelativePath, e.Message);
            return false;
        }
    }

    public static void MakeDirectionByFileName(string szRelativePath, ArchivePathType eArchivePathType)
    {
        string szDir = Path.GetDirectoryName(ArchivePath.GetResFullPath(szRelativePath, eArchivePathType));
        // GetDirectoryName gives null or empty for a root path; that case is skipped, and
        // CreateDirectory builds every missing level.
        if (!string.IsNullOrEmpty(szDir) && !Directory.Exists(szDir))
        {
            Directory.CreateDirectory(szDir);
        }
    }

    public static bool WriteAllBytes(string szFullPath, byte[] kBytes)
    {
        try
        {
            File.WriteAllBytes(szFullPath, kBytes);
            return true;
        }
        catch (Exception e)
        {
            Log.Error("WriteAllBytes {0}: {1}", szFullPath, e.Message);
            return false;
        }
    }
}
