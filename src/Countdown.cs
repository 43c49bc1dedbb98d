/*
 * Shows a two-digit number with one digit sprite per place; 7 sets the ones to "7" and the tens to
 * "0".
 */
using UnityEngine;

/// <summary>
/// 倒数三秒类
/// </summary>
public class Countdown : MonoBehaviour {

	public int iTime;
	public UISprite[] NumberSprite; //0:个位   1：十位
	
	public void ShowTime(int time_s)
	{
		iTime = time_s;
		NumberSprite[0].spriteName = (time_s % 10).ToString();
		NumberSprite[1].spriteName = (time_s / 10).ToString();
	}
}
