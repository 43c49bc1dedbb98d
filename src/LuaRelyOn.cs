/*
 * Holds ten inspector-assigned GameObject references, each paired with a free-text description
 * string; the component has no logic of its own.
 */
using UnityEngine;

public class LuaRelyOn : MonoBehaviour 
{
    public GameObject go0;
    public string szDesc0;

    public GameObject go1;
    public string szDesc1;

    public GameObject go2;
    public string szDesc2;

    public GameObject go3;
    public string szDesc3;

    public GameObject go4;
    public string szDesc4;

    public GameObject go5;
    public string szDesc5;

    public GameObject go6;
    public string szDesc6;

    public GameObject go7;
    public string szDesc7;

    public GameObject go8;
    public string szDesc8;

    public GameObject go9;
    public string szDesc9;
}
