/*
 * Takes all behaviour from MagicalID1 unchanged and adds only an empty constructor.
 */
using UnityEngine;
using ClientUI;
using static GameUI;
using Logic;
using static Logic.BeMain;
using DG.Tweening;

public class MagicalID6 : MagicalID1
{

    public MagicalID6()
    {

    }
}
