/*
 * A card for one barracks entry. While pressed, it shows its stored name in TaskDescriptionUI's
 * robot tip at the card's local position, and it hides the tip on release. Init must run before
 * SetIcon, because SetIcon does nothing until the sprite is found. The name comes from SetName.
 */
using UnityEngine;

public class RobotCard : MonoBehaviour {

    UISprite m_spIcon;

    int szBarrckID = 0;

    string robotBarrckName = string.Empty;

	public void Init()
    {
        m_spIcon = gameObject.GetComponent<UISprite>();
    }

    public void SetBarrckID(int sp)
    {
        szBarrckID = sp;
    }

    public void SetIcon(string sp)
    {
        if (m_spIcon != null)
        {
            m_spIcon.spriteName = sp;
        }
    }

    public void SetName(string name)
    {
        robotBarrckName = name;
    }

    private void OnPress(bool bPressed)
    {
        if (bPressed)
        {
            if (UISystem.IsUIExist<TaskDescriptionUI>())
            {
                UISystem.GetUI<TaskDescriptionUI>().SetRobotInfoVisiable(true);
                UISystem.GetUI<TaskDescriptionUI>().SetRobotInfoTips(this.gameObject.transform.localPosition, robotBarrckName);
            }
        }
        else
            UISystem.GetUI<TaskDescriptionUI>().SetRobotInfoVisiable(false);
    }
	
}
