using UnityEngine;
using ClientUI;
using GameUI;
using Logic;
using Logic.BeMain;
using DG.Tweening;

/// <summary>
/// Reuses MagicalID2's behaviour unchanged.
/// </summary>
public class MagicalID5 : MagicalID2
{

    public MagicalID5()
    { 

    }
}
