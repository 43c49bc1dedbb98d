/*
 * Decides whether the game needs updating without downloading anything. It fetches the server game
 * version JSON and stores it on the shared UpdateControllerEx instance. It then sets bNeedUpdate
 * from either NeedUpdateApp or a comparison of the server resource version against the one saved
 * in PlayerPrefs. Each step runs only while m_bIEnumeratorEnd is still false, so an earlier stop
 * skips the rest.
 */
using UnityEngine;
using System.Collections;
public class UpdateAction_CheckVersionOnly : UpdateAction
{
    public UpdateAction_CheckVersionOnly()
	{
	}
	protected override IEnumerator DoAction()
	{
        if (UpdateControllerEx.instance.m_kGameConfig == null)
        {
            Log.Debug("UpdateControllerEx.instance.m_kGameConfig不存在");
            m_bIEnumeratorEnd = true;
        }

        if (!m_bIEnumeratorEnd)
        {
            LoadWWWFileHelp kLoadWWWServerGameVersion = LoadWWWFileHelp.LoadFile(UpdateFileName.GetGameVersionURL(), ArchivePathType.ArchivePath_URL);
            Coroutine kCoLoadWWWServerGameVersion = kLoadWWWServerGameVersion.BeginLoad();
            // Waiting on the coroutine means Error and Text are read only after the request has
            // finished.
            yield return kCoLoadWWWServerGameVersion;

            if (kLoadWWWServerGameVersion.Error == null)
            {
                GameVersion kLastGameVersion = JsonHelp.ReadFromJsonString<GameVersion>(kLoadWWWServerGameVersion.Text);

                // A body that parses to null or has no mAppVersion is treated as the same read
                // failure as a network error.
                if (kLastGameVersion == null || kLastGameVersion.mAppVersion == null)
                {
                    OnUpdateEnd(UpdateError.UpdateError_ReadServerGameVersion);
                }
                else
                {
                    Log.Debug("得到服务端的Appversion：" + kLastGameVersion.mAppVersion.GetTxt());
                    UpdateControllerEx.instance.kServerGameVersion = kLastGameVersion;
                }
            }
            else
            {
                OnUpdateEnd(UpdateError.UpdateError_ReadServerGameVersion);
            }

            if (!m_bIEnumeratorEnd)
            {
                if (UpdateControllerEx.instance.NeedUpdateApp())
                {
                    UpdateControllerEx.instance.bNeedUpdate = true;
                    m_bIEnumeratorEnd = true;
                }
            }

            if (!m_bIEnumeratorEnd)
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so a first run compares 0
                // against the server numbers and asks for an update.
                int nPrefBaseInt = PlayerPrefs.GetInt(UpdateControllerDefine.ResVersionKeyName);
                int nPrefBuildInt = PlayerPrefs.GetInt(UpdateControllerDefine.ResBuildVersionKeyName);

                int nResLocalBaseInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBaseInt();
                int nResLocalBuildInt = UpdateControllerEx.instance.kServerGameVersion.mResVersion.GetBuildInt();

                // Base and build are compared separately: a saved 2/5 against a server 1/7 still
                // needs an update because 5 < 7. Both branches end the enumerator, so this is the
                // last step either way.
                if (nPrefBaseInt < nResLocalBaseInt || nPrefBuildInt < nResLocalBuildInt)
                {
                    UpdateControllerEx.instance.bNeedUpdate = true;
                    m_bIEnumeratorEnd = true;
                }
                else
                {
                    UpdateControllerEx.instance.bNeedUpdate = false;
                    m_bIEnumeratorEnd = true;
                }
            }
        }
	}
}
