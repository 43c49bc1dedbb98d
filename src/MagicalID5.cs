/*
 * Takes all behaviour from MagicalID2 unchanged and adds only an empty constructor.
 */
using UnityEngine;
using ClientUI;
using static GameUI;
using Logic;
using static Logic.BeMain;
using DG.Tweening;

public class MagicalID5 : MagicalID2
{

    public MagicalID5()
    { 

    }
}
