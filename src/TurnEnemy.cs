/*
 * Shows icons for up to five enemy types expected next turn, each with its count. Init must run
 * first: it finds the child widgets and records the tween widget's starting position. SetEnemyIcon
 * reads the parallel arrays NextTurnEnemy and NextTurnEnemyCount, fills the icons in order, sizes
 * the background, hides unused icons and plays the slide-in tween. HideNextTurnEnemyShow plays
 * that tween in reverse.
 */
using Logic;
using UnityEngine;
/// <summary>
///  回合敌人UI显示
/// </summary>
public class TurnEnemy : MonoBehaviour
{
    int NextTurnEnemyTypeCount;

    /// <summary>
    /// Index i holds a unit type id in NextTurnEnemy and its count in NextTurnEnemyCount; a type id
    /// of 0 marks an empty slot.
    /// </summary>
    int[] NextTurnEnemy = new int[8];
    int[] NextTurnEnemyCount = new int[8];

    UILabel goTrunTitile;
    TweenPosition TweenEnemy;

    GameObject m_EnemyTweenWidge;
    UISprite m_EnemyTwenBG;

    UISprite[] ltEnemyIcon = new UISprite[5];

    int ShowEnemyCount = 5;
    int ShowTime = 5;

    Vector3 m_EnemyTweenWidgePos = new Vector3();

    public void Init()
    {
        for (int i = 0; i < ltEnemyIcon.Length; i++)
        {
            ltEnemyIcon[i] = UISystem.FindChildInGameObject<UISprite>(gameObject, "EnemyIcon" + i);
        }

        goTrunTitile = UISystem.FindChildInGameObject<UILabel>(gameObject, "TrunTitile");
        TweenEnemy = UISystem.FindChildInGameObject<TweenPosition>(gameObject, "EnemyTweenPos");
        m_EnemyTwenBG = UISystem.FindChildInGameObject<UISprite>(gameObject, "EnemyTwenBG");
        m_EnemyTweenWidge = UISystem.FindChildInGameObject(gameObject, "EnemyTweenWidge");
        m_EnemyTweenWidgePos = m_EnemyTweenWidge.transform.localPosition;
    }


    public void SetNextTurnEnemy(int iNextTurn)
    {
    }
 
    void SetEnemyIcon()

    {
        NextTurnEnemyTypeCount = 0;
        for (int i = 0; i < NextTurnEnemy.Length; i++)
        {
            // The scan stops at five filled icons, which is the length of ltEnemyIcon, even if
            // more of the eight slots are non-zero.
            if (NextTurnEnemyTypeCount == 5)
            { 
                break;
            }

            if (NextTurnEnemy[i] != 0)
            {
                ltEnemyIcon[NextTurnEnemyTypeCount].gameObject.SetActive(true);
                // The icon's sprite name comes from the unit table entry for that type id.
                ltEnemyIcon[NextTurnEnemyTypeCount].spriteName = Logic.StaticData.KUnitTableInfo.Get(NextTurnEnemy[i]).sIcon;
                ltEnemyIcon[NextTurnEnemyTypeCount].transform.Find("CountLabel").GetComponent<UILabel>().text = NextTurnEnemyCount[i].ToString();
                NextTurnEnemyTypeCount++;
            }
        }

        if (NextTurnEnemyTypeCount != 0)
        {
            // 调整背景的长度
            m_EnemyTwenBG.width = ltEnemyIcon[0].width*NextTurnEnemyTypeCount - NextTurnEnemyTypeCount*25;

            float pos = m_EnemyTweenWidgePos.x - (NextTurnEnemyTypeCount - 1) * ltEnemyIcon[0].width / 2;

            // Icons left over from an earlier, longer list are hidden.
            for (int i = NextTurnEnemyTypeCount; i < ShowEnemyCount; i++)
            {
                ltEnemyIcon[i].gameObject.SetActive(false);
            }

            if (NextTurnEnemyTypeCount == 0)
            {
                goTrunTitile.gameObject.SetActive(false);
            }
            else
            {
                goTrunTitile.gameObject.SetActive(true);
            }

            TweenEnemy.PlayForward();
        }


    }

    void HideNextTurnEnemyShow()
    {
        TweenEnemy.PlayReverse();
    }
}
