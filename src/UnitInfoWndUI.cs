/*
 * Card info page whose initialization calls an empty Init, so it sets up nothing.
 */
using UnityEngine;
using Logic;
using Client;

public class UnitInfoWndUI : CardInfoPageUI 
{	
    public UnitInfoWndUI()
    {

    }

    public override void Initialization()
    {          	
        this.Init();
    }

    protected override void Init()
    {
    }
}
