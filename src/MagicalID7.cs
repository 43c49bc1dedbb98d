/*
 * Takes all behaviour from MagicalID3 unchanged and adds only an empty constructor.
 */
using UnityEngine;
using ClientUI;
using Logic;
using static Logic.BeMain;
using DG.Tweening;

public class MagicalID7 : MagicalID3
{

    public MagicalID7()
    {

    }
}
