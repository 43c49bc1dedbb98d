/*
 * Fills a formation info panel for one unit genre id. The title and description come from the
 * genre table, and the genre's three unit ids set the icon and name of the first three of five
 * slots. Init must run first, because it finds the labels and slots and clears the lists that
 * SetIcon and SetName read. Slots past the stored ids are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class ArrayInfo : MonoBehaviour
{

    List<UISprite> arrayList = new List<UISprite>();
    List<UILabel> arrayName = new List<UILabel>();
    UILabel nameLb;
    UILabel desLb;

    /// <summary>
    /// int类型暂时存在
    /// </summary>
    List<int> baatleCards = new List<int>();

    /// <summary>
    /// 传进来id进行设置布阵的信息
    /// </summary>
    /// <param name="id"></param>
    public void Init(int id)
    {
        nameLb = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "title");
        desLb = UISystem.FindChildInGameObject<UILabel>(this.gameObject, "des");
        arrayList.Clear();
        arrayName.Clear();
        baatleCards.Clear();

        //下面暂时存在
        for (int i = 0; i < 5; i++)
        {
            // Each slot object, named array0 to array4, needs a child called name that carries a
            // UILabel.
            UISprite sprite = UISystem.FindChildInGameObject<UISprite>(this.gameObject, "array" + i);
            UILabel lable = sprite.transform.Find("name").GetComponent<UILabel>();
            arrayList.Add(sprite);
            arrayName.Add(lable);
        }

        this.SetTitle(Logic.StaticData.KUnitGenreInfo.Get(id).sName);
        this.SetDes(Logic.StaticData.KUnitGenreInfo.Get(id).sDesc);
        // SetCardId must come before SetIcon and SetName, which loop over the ids it stores.
        this.SetCardId(id);
        this.SetIcon();
        this.SetName();
    }


    /// <summary>
    /// 传进来一个title
    /// </summary>
    /// <param name="title"></param>
    public void SetTitle(string title)
    {
        if (nameLb != null)
        {
            nameLb.text = title;
        }
    }
    /// <summary>
    /// 传进来es
    /// </summary>
    /// <param name="des"></param>
    public void SetDes(string des)
    {
        if (desLb != null)
        {
            desLb.text = des;
        }
    }


    /// <summary>
    /// 放进卡牌的id
    /// </summary>
    /// <param name="idCur"></param>
    private void SetCardId(int idCur)
    {
        // Always stores three ids in genre order, uArmmy1 to uArmmy3, so Count is 3 after one
        // Init.
        baatleCards.Add(Logic.StaticData.KUnitGenreInfo.Get(idCur).uArmmy1);
        baatleCards.Add(Logic.StaticData.KUnitGenreInfo.Get(idCur).uArmmy2);
        baatleCards.Add(Logic.StaticData.KUnitGenreInfo.Get(idCur).uArmmy3);
    }


    /// <summary>
    /// 设置icon图标
    /// </summary>
    public void SetIcon()
    {
        for (int i = 0; i < baatleCards.Count; i++)
        {
            arrayList[i].spriteName = Logic.StaticData.KUnitTableInfo.Get(baatleCards[i]).sIcon;
        }

        // With three ids and five slots, sprites 3 and 4 are deactivated; nothing in this class
        // activates a slot again.
        for (int i = baatleCards.Count; i < arrayList.Count; i++)
        {
            arrayList[i].gameObject.SetActive(false);
        }
    }

    public void SetName()
    {
        for (int i = 0; i < baatleCards.Count; i++)
        {
            arrayName[i].text = Logic.StaticData.KUnitTableInfo.Get(baatleCards[i]).sName;
        }

        // Hides the labels of unused slots the same way SetIcon hides their sprites.
        for (int i = baatleCards.Count; i < arrayName.Count; i++)
        {
            arrayName[i].gameObject.SetActive(false);
        }
    }
}
