/*
 * Switches the BG child's sprite to the pressed name on press and back to normal on release.
 */
using UnityEngine;

public class PlayerButton : MonoBehaviour {

	private void OnPress(bool pressed)
	{	
		if(pressed){
			transform.Find("BG").GetComponent<UISprite>().spriteName = "button_playername_p";
		}
		else
		{
			transform.Find("BG").GetComponent<UISprite>().spriteName = "button_playername_n";
		}
	}
}
