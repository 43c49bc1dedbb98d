/*
 * Shows the three star conditions of the current level. SetStarShow swaps each star's sprite from
 * its state value and then calls SetLabelShow, which fills each star's Label child from the
 * barrier table entry of the level id held by LevelDataMgr.
 */
using UnityEngine;
using Logic;

public class AwardInfo : MonoBehaviour
{

    public UISprite[] Star;

    /// <summary>
    /// StarCount is read by the same index as Star, so it must not be longer than Star.
    /// </summary>
    public void SetStarShow(int[] StarCount)
    {
        for (int i = 0; i < StarCount.Length; ++i)
        {
            // The values -1 and 0 pick two different sprites; any other value leaves the sprite
            // unchanged.
            if (StarCount[i] == -1)
            {
                Star[i].GetComponent<UISprite>().spriteName = "xingxing2";
            }
            else if (StarCount[i] == 0)
            {
                Star[i].GetComponent<UISprite>().spriteName = "xingxing1";
            }
        }

        SetLabelShow();
    }

    public void SetLabelShow()
    {
        int id = Singleton<LevelDataMgr>.Instance.ICurLevelID;
        // Star needs at least three entries, each with a Label child; the texts are acStar1 to
        // acStar3 of the current level's entry, looked up with the id cast to uint.
        Star[0].gameObject.transform.Find("Label").GetComponent<UILabel>().text = Logic.StaticData.KBarrierTableInfo.Get((uint)id).acStar1;
        Star[1].gameObject.transform.Find("Label").GetComponent<UILabel>().text = Logic.StaticData.KBarrierTableInfo.Get((uint)id).acStar2;
        Star[2].gameObject.transform.Find("Label").GetComponent<UILabel>().text = Logic.StaticData.KBarrierTableInfo.Get((uint)id).acStar3;
    }
}
