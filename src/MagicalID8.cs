/*
 * Takes all behaviour from MagicalID3 unchanged and adds only an empty constructor.
 */
using UnityEngine;
using ClientUI;
using Logic;
using static Logic.BeMain;
using DG.Tweening;

public class MagicalID8 : MagicalID3
{

    public MagicalID8()
    {

    }
}
