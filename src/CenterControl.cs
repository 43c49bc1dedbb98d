/*
 * Turns presses and drags on this object into paged scrolling of the barracks card view, but only
 * when the drag list holds more than 10 entries.
 */
using UnityEngine;
public class CenterControl : MonoBehaviour
{
    Vector2 m_PressPoint = new Vector2(0f,0f);

    void OnDrag(Vector2 delta)
    {
        if (UISystem.GetUI<BarracksUI>().ArmsCenter.DragList.Count <= 10)
        {
            return;
        }
        UISystem.GetUI<BarracksUI>().Scroll.Drag();
    }

    void OnPress(bool bPress)
    {
        if (UISystem.GetUI<BarracksUI>().ArmsCenter.DragList.Count <= 10)
        {
            return;
        }
        UIScrollView scrollView = UISystem.GetUI<BarracksUI>().Scroll;
        Vector3 tra = UISystem.GetUI<BarracksUI>().Trans;
        scrollView.Press(bPress);

        // A press stores the pointer x. On release, on a page that is neither first nor last, this
        // collider is disabled. A move of more than 100 pixels then springs the scroll view from
        // Trans: a move right adds 800 to x, a move left subtracts 800.
        if (bPress)
        {
            m_PressPoint.x = Input.mousePosition.x;
        }
        else
        {
            // 不在第一页
            if (UISystem.GetUI<BarracksUI>().IsCanMove())
            {
                GetComponent<BoxCollider>().enabled = false;

                if ((Input.mousePosition.x - m_PressPoint.x > 100 ) && !UISystem.GetUI<BarracksUI>().IsFirstPage())
                {
                    SpringPanel.Begin(scrollView.gameObject, new Vector3(tra.x + 800, tra.y, tra.z), 5);
                   
                }
                else if ((m_PressPoint.x - Input.mousePosition.x  > 100 ) && !UISystem.GetUI<BarracksUI>().IsFinalPage())
                {
                    SpringPanel.Begin(scrollView.gameObject, new Vector3(tra.x - 800, tra.y, tra.z), 5);
                    
                }
               
            }
        
        }
    }
}
