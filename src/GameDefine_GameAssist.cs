/*
 * Defines the facing, arrow direction, show and sound kinds for in-game assist prompts, and
 * AssistData, which bundles one prompt's text, positions, model, size, music and function names.
 */
using UnityEngine;

public enum ArrowTowards
{
    /// <summary>
    /// Towards_None is -1, so the four real directions keep the values 0 to 3.
    /// </summary>
    Towards_None = -1,
    Towards_Left = 0,
    Towards_Right = 1,
    Towards_Up = 2,
    Towards_Down = 3,
}

public enum ModelTowards
{
    Towards_Left,
    Towards_Right,
}

public struct AssistData
{
    public ModelTowards m_ModelTowards;
    public ArrowTowards m_ArrowTowards;
    public string m_PreFuncName;
    public string m_FuncName;
    public Vector3 m_Position;
    public Vector3 m_ArrowPos;
    public string m_Desc;
    public bool m_bFingerShow;
    public string m_ModelName;
    public int m_Size;
    public string m_MusicName;
}

public enum GameAssistShowType
{
    Click_None,
    Click_Arm,
    Click_Hero,
    Click_Science,
    Click_Center,
    Click_HeroShow,
}

public enum GameAssistSoundType
{
    Once,
    Circulation,
}

/// <summary>
/// Starts at 1, so the nine types run from 1 to 9 and Type_Max is 10; no member has the value 0.
/// </summary>
public enum GameAssistType
{
    Type_Building = 1,
    Type_Gold,
    Type_Unit,
    Type_Science,
    Type_HeroOn,
    Type_KillBuilding,
    Type_BeCareful,
    Type_UnitFire,
    Type_UnitComing,
    Type_Max,
}
