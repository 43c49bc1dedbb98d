/*
 * Drives one selectable formation entry. Init reads the genre's name and three unit ids and wires
 * two clicks, one on the info button and one on the entry itself. A click on the entry runs checks
 * in order: dead units on an expedition, a NeedCardNum of 3, and ownership of every unit in the
 * list for the genre's unit type. It then copies the ids into the matching current list on
 * ArmsIntoUI and refreshes its cards. The info button asks ArmsIntoUI to show the formation
 * details next to the button.
 */
using System.Collections.Generic;
using UnityEngine;

using Protocol;
using Logic;
public class BattleArray : MonoBehaviour
{
    /// <summary>
    ///种族的id，也是选择布阵的id
    /// </summary>
    int iCurrentID = 0;
    
    GameObject goInfoBtn;
    UILabel lblName;

    /// <summary>
    /// 选择布阵以后，需要设置对应BATTLEUI上id
    /// </summary>
    List<int> baatleItem = new List<int>();

    /// <summary>
    /// 传进来两种id，进行创建界面
    /// </summary>
    /// <param name="id"></param>
    public void Init(int id)
    {
        goInfoBtn = UISystem.FindChildInGameObject(this.gameObject, "btn");
        // The info button and the entry body get separate handlers, so the info button shows
        // details without applying the formation.
        UIEventListener.Get(goInfoBtn).onClick = OnClickInfo;

        lblName = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "name");

        UIEventListener.Get(this.gameObject).onClick = ChooseArrary;

        iCurrentID = id;

        lblName.text = Logic.StaticData.KUnitGenreInfo.Get(iCurrentID).sName;

        //最后获取的是布阵的id，然后放进列表里面传递给布阵的卡牌里面
        baatleItem.Add(Logic.StaticData.KUnitGenreInfo.Get(iCurrentID).uArmmy1);
        baatleItem.Add(Logic.StaticData.KUnitGenreInfo.Get(iCurrentID).uArmmy2);
        baatleItem.Add(Logic.StaticData.KUnitGenreInfo.Get(iCurrentID).uArmmy3);
    }


    /// <summary>
    /// 选择阵法，传进来的数组，需要和星级拥有的兵种进行对比
    /// </summary>
    /// <param name="go"></param>
    void ChooseArrary(GameObject go)
    {
        // While choosing for an expedition, a formation that holds a dead unit is rejected before
        // any other check.
        if (Singleton<ClientMain>.Instance.ETownState == TownState.TS_EXPEDION_CHOOSE)//如果是远征的话，这样判断一下是否能选中
        {
            if (Singleton<ExpeditionMgr>.Instance.bHasDeadUnit(baatleItem))
            {
                TextTip.Instance.ShowTextTips("包含已死亡兵种，无法使用");
                return;
            }
        }

        // A formation can be applied only when NeedCardNum is exactly 3; any other value shows the
        // not-enough-slots tip.
        if (Singleton<ArmsDataMgr>.Instance.NeedCardNum == 3)
        {
            // The genre's unit type picks which owned-card list is checked and which current list
            // is overwritten; a type outside these three cases does nothing.
            switch (Logic.StaticData.KUnitGenreInfo.Get(iCurrentID).sUnitType)
            {
                case "Human":
                    if (Compare(baatleItem, UISystem.GetUI<ArmsIntoUI>().S_HumanCardList))
                    {
                        SetArmsCurrentList(UISystem.GetUI<ArmsIntoUI>().ArmsCurrentHuman, baatleItem);
                        UISystem.GetUI<ArmsIntoUI>().RefreshCard();
                    }
                    break;
                case "Animal":
                    if (Compare(baatleItem, UISystem.GetUI<ArmsIntoUI>().S_AnimalCardList))
                    {
                        SetArmsCurrentList(UISystem.GetUI<ArmsIntoUI>().ArmsCurrentAnimal, baatleItem);
                        UISystem.GetUI<ArmsIntoUI>().RefreshCard();
                    }
                    break;
                case "Monster":
                    if (Compare(baatleItem, UISystem.GetUI<ArmsIntoUI>().S_MonsterCardList))
                    {
                        SetArmsCurrentList(UISystem.GetUI<ArmsIntoUI>().ArmsCurrentMonster, baatleItem);
                        UISystem.GetUI<ArmsIntoUI>().RefreshCard();
                    }
                    break;
            }
        }
        else
        {
            TextTip.Instance.ShowTextTips("槽位不够，无法使用");    
        }
    }

    /// <summary>
    /// 比较选中的部队阵型里面的id和拥有的id
    /// </summary>
    /// <param name="temp1"></param>
    /// <param name="temp2"></param>
    bool Compare( List<int> temp1,  List<int> temp2)
    {
        // Succeeds when every id in temp1 is found in temp2, and repeated ids need only one match.
        // Example: temp1 {5,7,7} against temp2 {7,5} fails the count check although both ids are
        // owned, while against {5,7,9} it succeeds. Every failure shows the same tip, so callers
        // show nothing more.
        if (temp2.Count >= temp1.Count)
        {
            for (int i = 0; i < temp1.Count; i++)
            {
                if (!temp2.Contains(temp1[i]))
                {
                    TextTip.Instance.ShowTextTips("还有未拥有的兵种，无法使用");
                    return false;
                }
            }
            return true;
        }
        else
        {
            TextTip.Instance.ShowTextTips("还有未拥有的兵种，无法使用");
            return false;
        }
    }
    
    /// <summary>
    /// 设置每个种族的阵型id
    /// </summary>
    /// <param name="temp0"></param>
    /// <param name="temp1"></param>
    void SetArmsCurrentList(List<int> temp0, List<int> temp1)
    {
        // Overwrites the target list in place, so ArmsIntoUI keeps its own list object and sees
        // the new ids.
        temp0.Clear();
        for (int i = 0; i < temp1.Count; i++)
        {
            temp0.Add(temp1[i]);
        }
    }

    /// <summary>
    /// 外部传进来一种族的id，其中他的id是固定的
    /// </summary>
    public void SetCurrentID(int id)
    {
        // Changes only the id used later by OnClickInfo and by the type lookup in ChooseArrary;
        // the name label and stored unit ids keep what Init set.
        iCurrentID = id;
    }



    /// <summary>
    /// 某一个种族点击i之后，右边显示的阵型以及描述
    /// </summary>
    /// <param name="go"></param>
    void OnClickInfo(GameObject go)
    {
        // The world position of the clicked button is passed so the info panel can be placed
        // beside it.
        UISystem.GetUI<ArmsIntoUI>().SetArrayInfo(iCurrentID);     
        UISystem.GetUI<ArmsIntoUI>().SetTweenPosition(go.transform.position);     
    }
}
