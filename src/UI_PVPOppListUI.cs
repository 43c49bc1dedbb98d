/*
 * Builds the list of friends that can be added to a PVP match. It first destroys any cards built
 * earlier. It then keeps only friends whose iState is 1 and whom PVPMatchUIDataMgr.JudgePlayer
 * does not flag, sorts them with FriendsSort, and clones a template card into a grid for each one.
 * When no friend qualifies, a no-friends label is shown instead. A click on the mask background
 * hides the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerAddUI : MonoBehaviour {
    GameObject playerInst = null;
    UIGrid FriendsGrid;
    List<PVPplayerInfo> FriendsList = new List<PVPplayerInfo>();
    UISprite maskingBG;   
    UILabel mNoFriendsTip;

    /// <summary>
    /// Must run before the other methods, because it binds the widgets that ClearAllCard and
    /// InitPlayerFriends use. Calling it again rebuilds the cards from the current friend data.
    /// </summary>
    public void init() {
        mNoFriendsTip = UISystem.FindChildInGameObject<UILabel>(gameObject, "None_tips");
        FriendsGrid = UISystem.FindChildInGameObject<UIGrid>(gameObject, "Grid");
        playerInst = transform.FindChild("Player").gameObject;
        maskingBG = UISystem.FindChildInGameObject<UISprite>(gameObject, "MaskingBG");
        UIEventListener.Get(maskingBG.gameObject).onClick = CloseUI;
        ClearAllCard();
        InitPlayerFriends(Client.FriendsData.FriendList);
    }

    private void ClearAllCard() {
        if (FriendsList.Count > 0) {
            for (int i = 0; i < FriendsList.Count; i++) {
                // DestroyImmediate removes the old cards at once rather than at frame end, so the
                // grid holds only the new cards when it repositions.
                Object.DestroyImmediate(FriendsList[i].gameObject);
            }
        }
        FriendsList.Clear();
    }

    void InitPlayerFriends(List<Client.FriendInfo> Frinds) {
        List<Client.FriendInfo> tempFriendsList = new List<Client.FriendInfo>();
        foreach (var value in Frinds) {
            // Only friends with iState 1 who are not flagged by JudgePlayer get a card.
            if (value.iState == 1 && !Singleton<PVPMatchUIDataMgr>.Instance.JudgePlayer(value.acPlayerName))
                tempFriendsList.Add(value);
        }
        if (tempFriendsList.Count < 1) {
            mNoFriendsTip.gameObject.SetActive(true);
            return;
        }
        mNoFriendsTip.gameObject.SetActive(false);
        // All kept friends share iState 1, so FriendsSort ends up ordering them by player name.
        tempFriendsList.Sort(new FriendsSort());
        for (int i = 0; i < tempFriendsList.Count; i++) {
            GameObject playerCard = Instantiate(playerInst) as GameObject;
            // Each clone is named by its position in the sorted list, e.g. "friend0" for the
            // first.
            playerCard.name = "friend" + i;
            playerCard.transform.parent = FriendsGrid.transform;
            playerCard.transform.localScale = Vector3.one;
            playerCard.SetActive(true);

            PVPplayerInfo playerInfo = playerCard.GetComponent<PVPplayerInfo>();
            if (playerInfo == null) {
                Log.Debug("PVPplayerInfo is not exist");
            }
            playerInfo.Init(tempFriendsList[i]);
            FriendsList.Add(playerInfo);
        }
        // Sets the flag and also repositions immediately, so the new cards are laid out in this
        // same call.
        FriendsGrid.repositionNow = true;
        FriendsGrid.Reposition();
    }

    public void SetVisable(bool _state) {
        gameObject.SetActive(_state);
    }

    void CloseUI(GameObject go) {
        SetVisable(false);
    }
}


public class FriendsSort : IComparer<Client.FriendInfo> {

    /// <summary>
    /// A higher iState sorts earlier, and equal states fall back to string.Compare on the names.
    /// For example, x with state 1 and name "B" against y with state 0 and name "A" returns -1, so
    /// x comes first.
    /// </summary>
    public int Compare(Client.FriendInfo x, Client.FriendInfo y) {
        if (x.iState == y.iState)
            return string.Compare(x.acPlayerName, y.acPlayerName);
        else {
            if (x.iState > y.iState) return -1;
            else
                return 1;
        }
    }
}
