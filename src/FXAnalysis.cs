/*
 * Finds every .prefab under the project's Data/Effect folder at start, loads each by its
 * project-relative path, and shows one at a time as a child of this object. Update reloads the
 * shown effect whenever its root particle system's duration has passed since the last start. An
 * immediate-mode GUI offers previous/next buttons, a scrollable name grid, a restart button, the
 * elapsed time and particle counts. Selection is shared through m_CurrentIndex into m_index, the
 * key list of PrefabList, and loadPrefab reads that index, so the index must be set before
 * loading. While the mouse is over the list window, the main camera's FxMouseCtrl is switched off.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using Object = UnityEngine.Object;

public class FXAnalysis : MonoBehaviour
{
    protected GameObject m_intstPrefab = null;
    
    
    /// <summary>
    /// Keys are paths starting at "Assets"; a value is null when loading failed, and such entries
    /// still get a grid button.
    /// </summary>
    private Dictionary<string,GameObject> PrefabList = new Dictionary<string, GameObject>();
    /// <summary>
    /// Keys in dictionary enumeration order, fixed at start; grid buttons and m_CurrentIndex follow
    /// this order.
    /// </summary>
    private List<string> m_index = new List<string>();
    private int m_CurrentIndex = 0;
    protected string m_currentName = string.Empty;
    /// <summary>
    /// Time.time of the last (re)start; Update and the elapsed-time box both measure from it.
    /// </summary>
    protected float m_fPlayStartTime = 0;
    
    /// <summary>
    /// Only the instance root's system; null when the prefab is missing or its root has none, which
    /// stops the automatic replay in Update.
    /// </summary>
    private ParticleSystem mParticleSystem = null;

    /// <summary>
    /// Grid layout: each row is m_fsize * m_fAspect = 98 * 0.55 = 53.9 pixels tall.
    /// </summary>
    protected int m_nColumn = 3;
    protected float m_fAspect = 0.55f;
    protected float m_fsize = 98;

    
    protected GUIContent[] m_EffectContents = null;
    protected int m_nEffectCount = 0;
    /// <summary>
    /// Set after the first build so later OnGUI calls skip rebuilding the contents.
    /// </summary>
    bool bContent = false;
    protected Vector2 m_ScrollPos = Vector2.zero;
    private string filepath = string.Empty;
    public static Rect m_rectOuterMargin = new Rect(2,2,0,0);
    public static Rect m_rectInnerMargin = new Rect(7,19,7,4);
    Rect rect;
    void Start()
    {
        filepath = Application.dataPath + "/Data/Effect";
        // All files in all subfolders; the prefab filter is applied afterwards.
        string[] files = Directory.GetFiles(filepath,"*.*",SearchOption.AllDirectories);
        for (int i = 0; i < files.Length; i++)
        {
            if (IsPrefabFile(files[i]))
            {
                string RelativePath = GetRelativeAssetPath(files[i]);
                GameObject value = LoadPrefabByResources(RelativePath);
                PrefabList.Add(RelativePath,value);
            }     
        }
        m_index = new List<string>(PrefabList.Keys);
        m_nEffectCount = PrefabList.Count;
        // Shows the first entry; m_index[0] is read, so at least one prefab must have been found.
        loadPrefab();
    }

    void RevertShaders()
    {

    }
    void ChangeShaders()
    {

    }
    int m_preIndex = 0;
    private void BuildContents()
    {
        // Drops any pending delayed call so at most one is queued.
        CancelInvoke("BuildContents");

        int i = 0;
        try
        {

            if (!enabled || bContent)
                return;



            m_EffectContents = new GUIContent[m_nEffectCount];
            int nNull = 0;

            for (; i < m_nEffectCount; i++)
            {
                if (m_EffectContents[i] == null)
                {
                    m_EffectContents[i] = new GUIContent();
                    // Falls back to the file name without extension when the prefab could not be
                    // loaded.
                    m_EffectContents[i].text = PrefabList[m_index[i]] != null ? PrefabList[m_index[i]].name : Path.GetFileNameWithoutExtension(m_index[i]);

                }
                if (m_EffectContents[i].image == null)
                {
                    nNull++;
                }
            }

            bContent = true;

            
            // Entries still lacking an image queue another call in 0.3 seconds.
            if (0 < nNull)
                Invoke("BuildContents", 0.3f);

            
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            // Prints the key at the index where the exception occurred.
            MonoBehaviour.print(m_index[i]);
        }
    }

    /// <summary>
    /// Case-insensitive, so "Fire.PREFAB" also matches.
    /// </summary>
    private static bool IsPrefabFile(string _path)
    {
        string path = _path.ToLower();
        return path.EndsWith(".prefab");
    }

    
    void Update()
    {
        if (mParticleSystem == null)
            return;

        // Example: duration 2 and a start at 10.0 reload the effect on the first frame after 12.0.
        if ((Time.time - m_fPlayStartTime) > mParticleSystem.duration )
        {
            RestartPlay();
        }
    }

    /// <summary>
    /// Example: "C:\Proj\Assets\Data\Effect\a.prefab" becomes "Assets/Data/Effect/a.prefab"; the
    /// cut is at the first "Assets", and without one IndexOf gives -1 and Substring throws.
    /// </summary>
    private static string GetRelativeAssetPath(string _fullPath)
    {
        _fullPath = GetRightFormatPath(_fullPath);

        int pos = _fullPath.IndexOf("Assets");

        string strRelativePath = _fullPath.Substring(pos);

        return strRelativePath;
    }


    private static string GetRightFormatPath(string _path)
    {
        string path = _path.Replace("\\", "/");
        return path;
    }

    public static void RemoveAllChildObject(GameObject parent, bool bImmediate)
    {
        // Walks backwards so removing a child does not shift the ones still to visit; the bounds
        // check covers a shrinking count.
        for (int i = parent.transform.childCount - 1; 0 <= i; i--)
        {
            if(i < parent.transform.childCount)
            {
                Transform child = parent.transform.GetChild(i);
                if(bImmediate)
                    GameObject.DestroyImmediate(child.gameObject);
                else
                    GameObject.Destroy(child.gameObject);
            }
        }
    }
    

      
    /// <summary>
    /// Returns null when nothing loads; the name is set on the loaded asset itself, so loadPrefab
    /// can read it back from obj.name.
    /// </summary>
    private GameObject LoadPrefabByResources(string RelativePath)
    {

        Object obj = Resources.LoadAssetAtPath(RelativePath, typeof(GameObject));
        string strFileNameWithOutExt = Path.GetFileNameWithoutExtension(RelativePath);
        

        if (obj == null)
            return null;

        GameObject go = obj as GameObject;

      
        go.name = strFileNameWithOutExt;

        return go;
    }

    private void loadPrefab()
    {
        // Clears all children at once so only one effect instance exists at a time.
        RemoveAllChildObject(gameObject, true);

        GameObject obj = PrefabList[m_index[m_CurrentIndex]];
        if (obj == null)
        {
            m_intstPrefab = null;
            mParticleSystem = null;
            m_currentName = Path.GetFileNameWithoutExtension(m_index[m_CurrentIndex]);
            return;
        }
      
        m_intstPrefab = Instantiate(obj) as GameObject;
        
        
        // Placed at this object's origin with unit scale so every effect plays at the same spot.
        m_intstPrefab.transform.parent = transform;
        m_intstPrefab.transform.localPosition = Vector3.zero;
        m_intstPrefab.transform.localScale = Vector3.one;

        mParticleSystem = m_intstPrefab.GetComponent<ParticleSystem>();

        // Taken from the asset rather than the instance, whose name carries Unity's "(Clone)"
        // suffix.
        m_currentName = Path.GetFileNameWithoutExtension(obj.name);

    }

    public void SetStartTime()
    {
        m_fPlayStartTime = Time.time;
    }

    /// <summary>
    /// Replays by instantiating a fresh copy, then restarts the clock after loading.
    /// </summary>
    public void RestartPlay()
    {
        loadPrefab();
        
        SetStartTime();
    }

    public static Rect GetAspectScrollViewRect(int nWidth, float fAspect, int nButtonCount, int nColumn, bool bImageOnly)
    {
        // Cell height uses integer width division. Example: width 304, aspect 0.5, 7 buttons, 3
        // columns, not image-only: 300/3*0.5+10 = 60 per row, 3 rows, 60*3+25 = 205.
        return new Rect(0, 0,
                        nWidth - 4,
                        ((nWidth - 4) / nColumn * fAspect + (bImageOnly ? 0 : 10)) * (nButtonCount / nColumn + ((0 < nButtonCount % nColumn) ? 1 : 0)) + 25);
    }

    public static Vector2 GetGUIMousePosition()
    {
        // Input has its origin at bottom-left and GUI at top-left, so y is flipped.
        return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
    }

    public void OnGUI()
    {
        
        // Integer division happens before conversion: a width of 1000 gives 142.
        float fWidth = Screen.width / 7;
        float fHeight = Screen.height / 10;

        if (GUI.Button(new Rect(0, 0, fWidth, fHeight), "GPrev"))
        {
            ChangeIndex(false);
        }

        if (GUI.Button(new Rect(fWidth + 10, 0, fWidth, fHeight), "GNext"))
        {
            ChangeIndex(true);
        }


        GUI.Box(new Rect(0, fHeight + 10, fWidth * 2 + 10, 30), m_currentName);
        
        GUI.Box(new Rect(20, 6 * Screen.height / 7, 150, 30), "ElapsedTime " + (Time.time - m_fPlayStartTime).ToString("0.000"));
        // Display only; the returned value is ignored and the bar fills over 0 to 10 seconds.
        GUI.HorizontalSlider(new Rect(200, 6 * Screen.height / 7, fWidth * 3, 20), Time.time - m_fPlayStartTime, 0, 10);


        string strSystemNum = string.Empty;
        string strParticleNum = GetPartitceNum(out strSystemNum);
        GUI.Box(new Rect(Screen.width / 2 - 90, Screen.height / 5, 180, 30), "发射的粒子数： " + strParticleNum);
        GUI.Box(new Rect(Screen.width / 2 + 100, Screen.height / 5, 180, 30), "粒子系统数量： " + strSystemNum);
       
        if (GUI.Button(new Rect(5 * Screen.width / 7, 6 * Screen.height / 7, fWidth, fHeight), "Reatart"))
        {
            RestartPlay();
        }

        if (GUI.Button(new Rect(4 * Screen.width / 7, 15, fWidth, fHeight), "ChangeShaders"))
        {
            ChangeShaders();
        }

        if (GUI.Button(new Rect(5 * Screen.width / 7, 15, fWidth, fHeight), "RevertShaders"))
        {
            RevertShaders();
        }

        rect = new Rect(0, fHeight + 50, fWidth * 2 + 10, 400);

        // Window id 2 must match the FocusWindow call below.
        rect = GUI.Window(2, rect, winEffectList, "PrefabList");

        Vector2 posMouseGUI = FXAnalysis.GetGUIMousePosition();

        if (GUI.enabled)
        {
            if (rect.Contains(posMouseGUI))
            {
                GUI.FocusWindow(2);
                // Stops camera rotation and zoom while the list is being used; needs an
                // FxMouseCtrl on the main camera.
                Camera.main.GetComponent<FxMouseCtrl>().SetMouseCtrl(false);
            }
            else
            {
                Camera.main.GetComponent<FxMouseCtrl>().SetMouseCtrl(true);
            }
        }




    }
    void winEffectList(int id)
    {

        BuildContents();

        // Rounds up: 7 effects in 3 columns give 3 rows, so the content height is 98*0.55*3 =
        // 161.7.
        int nRowCount = m_nEffectCount / m_nColumn;


        if (m_nEffectCount % m_nColumn > 0)
        {

            nRowCount++;
        }
        float fHeight = m_fsize * m_fAspect * nRowCount;

        Rect viewRect = new Rect(0 + 2, 5, rect.width, rect.height);
        Rect scrollRect = new Rect(viewRect);
        scrollRect.height = fHeight;

        m_ScrollPos = GUI.BeginScrollView(viewRect, m_ScrollPos, scrollRect);

        Rect rectList = new Rect(2, 5, rect.width - 15, fHeight);

        m_CurrentIndex = GUI.SelectionGrid(rectList, m_CurrentIndex, m_EffectContents, m_nColumn);

        // Reloads only when the grid selection changed since the last frame.
        if (m_preIndex != m_CurrentIndex)
        {
            RestartPlay();
            m_preIndex = m_CurrentIndex;
        }
        GUI.EndScrollView();


    }

    void ChangeIndex(bool bNext)
    {
        if (bNext)
        {

            // Wraps around: next from the last entry goes to 0, previous from 0 goes to the last.
            if (m_CurrentIndex < PrefabList.Count - 1)
                m_CurrentIndex++;
            else
                m_CurrentIndex = 0;
        }
        else
        {
            if (m_CurrentIndex == 0)
                m_CurrentIndex = PrefabList.Count - 1;
            else
                m_CurrentIndex--;
        }

        SetStartTime();
        loadPrefab();

    }

    string GetPartitceNum(out string systemNum)
    {

        int ptclNum = 0;

        if (mParticleSystem != null)
        {
            
            ptclNum = mParticleSystem.particleCount;
        }
        // GetComponentsInChildren also returns the root system, so that one is skipped below to
        // avoid counting it twice.
        ParticleSystem[] systemList = m_intstPrefab != null ? m_intstPrefab.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        for (int i = 0; i < systemList.Length; i++)
        {

            if (systemList[i] != mParticleSystem)
                ptclNum += systemList[i].particleCount;

        }
        // The system count includes the root system.
        systemNum = systemList.Length.ToString();
        return ptclNum.ToString();
    }
    /// <summary>
    /// 重置数组的大小
    /// </summary>
    public static T[] ResizeArray<T>(T[] src, int nResize)
    {
        // Copies up to the shorter length; extra slots keep default values (null for strings), and
        // a smaller size truncates.
        T[] ret = new T[nResize];

        for (int i = 0; i < src.Length && i < nResize; i++)
        {
            ret[i] = src[i];
        }
        return ret;
    }



    /// <summary>
    /// Returns names of immediate subfolders filtered by case-sensitive substring, exclusion
    /// checked first; a null filter is ignored, and nFindFolder gets the real match count.
    /// </summary>
    public static string[] GetFolderList(string strDir, string inclusiveName, string exclusiveName, int nMinArrayCount, out int nFindFolder)
    {
        //포맷 맞추기
        if (strDir[strDir.Length - 1] != '/' && strDir[strDir.Length - 1] != '\\')
            strDir += "/";


        int nFindFolderCount = 0;
        DirectoryInfo di = new DirectoryInfo(strDir);

        if (!di.Exists)
        {
            // Only logged; the GetDirectories call that follows then throws.
            Debug.LogError("Directory not found - " + strDir);
        }

        DirectoryInfo[] diArr = di.GetDirectories();
        List<string> listArr = new List<string>();

        Debug.Log("GetFolderList() - " + strDir);

        foreach (DirectoryInfo dirinfo in diArr)
        {
            if (exclusiveName != null && dirinfo.Name.Contains(exclusiveName)) //제외 이름 있다면 제외 처리함
                continue;

            if (inclusiveName != null && !dirinfo.Name.Contains(inclusiveName)) //포함 이름 있다면 포함 처리함
                continue;

            listArr.Add(dirinfo.Name);
            nFindFolderCount++;
        }


        string[] retListArr = new string[Mathf.Max(nMinArrayCount, listArr.Count)];

        retListArr = listArr.ToArray();
        // Pads with nulls: 2 matches with a minimum of 5 give 5 entries, the last 3 null.
        if (listArr.Count < nMinArrayCount)
            retListArr = ResizeArray<string>(retListArr, nMinArrayCount);

        nFindFolder = nFindFolderCount;

        return retListArr;
    }
}
