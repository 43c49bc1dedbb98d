/*
 * Behaves exactly as MagicalID4's ring-aimed spell and adds only an empty constructor.
 */
using UnityEngine;
using ClientUI;
using static GameUI;
using Logic;
using static Logic.BeMain;
using DG.Tweening;

public class MagicalID9 : MagicalID4
{

    public MagicalID9()
    {

    }
}
