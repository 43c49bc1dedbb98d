-- The activity state the server keeps (ActivityNetWork asks for it and takes the rewards): the sign-in and the
-- continuous-login gifts (LoginGift rules 1 and 2), and the activities, each a list of rewards whose iNeed is a
-- value of the ActivityDataMgr getter the activity names (acTitle): GetPlayerLevel for the level rewards of the
-- activity panel, GetLoginTime (seconds since login) for the online gift.
ActivityData = {}

ActivityData.SIGN_IN = 1
ActivityData.LOGIN_GIFT = 2
ActivityData.ONLINE = "GetLoginTime"
-- The countdown's end while no online gift waits: never reached.
ActivityData.NO_END = 2147483647

-- The server's last answer, nil until the first:
-- { iSignInDays, bSignedToday, iLoginDays, bLoginGiftTaken,
--   activities = { { iID, sName, acTitle, acTipFirst, rewards = { { iIndex, iNeed, bTaken, items = { {uItemID, iCount}, ... } } } } } }
ActivityData.kState = nil

function ActivityData.Value(acTitle)
    local mgr = ActivityDataMgr.Instance
    return mgr[acTitle](mgr)
end

function ActivityData.GetActivity(acTitle)
    for _, activity in ipairs(ActivityData.kState and ActivityData.kState.activities or {}) do
        if activity.acTitle == acTitle then
            return activity
        end
    end
    return nil
end

-- The activities of the activity panel: all but the online gift.
function ActivityData.PanelRewards()
    local list = {}
    for _, activity in ipairs(ActivityData.kState and ActivityData.kState.activities or {}) do
        if activity.acTitle ~= ActivityData.ONLINE then
            for _, reward in ipairs(activity.rewards) do
                table.insert(list, { activity = activity, reward = reward })
            end
        end
    end
    return list
end

function ActivityData.NextReward(activity)
    for _, reward in ipairs(activity and activity.rewards or {}) do
        if not reward.bTaken then
            return reward
        end
    end
    return nil
end

function ActivityData.BCanTake(activity, reward)
    return not reward.bTaken and ActivityData.Value(activity.acTitle) >= reward.iNeed
end

function ActivityData.BCanSignIn()
    return ActivityData.kState ~= nil and not ActivityData.kState.bSignedToday
end

function ActivityData.BLoginGiftWaits()
    return ActivityData.kState ~= nil and not ActivityData.kState.bLoginGiftTaken
end

-- Today's continuous-login gift day: the days logged in one after another, the seventh gift from then on.
function ActivityData.LoginGiftDay()
    return math.min(ActivityData.kState and ActivityData.kState.iLoginDays or 1, 7)
end

-- The town's activity hint: 1 while a reward of the activity panel may be taken, else 0.
function ActivityData.GetHint()
    for _, entry in ipairs(ActivityData.PanelRewards()) do
        if ActivityData.BCanTake(entry.activity, entry.reward) then
            return 1
        end
    end
    return 0
end

-- The login time (ActivityDataMgr.GetLoginTime) at which the next online gift may be taken.
function ActivityData.GetOnlineCountDownTime()
    local reward = ActivityData.NextReward(ActivityData.GetActivity(ActivityData.ONLINE))
    return reward and reward.iNeed or ActivityData.NO_END
end

function ActivityData.BHasReward()
    return ActivityData.NextReward(ActivityData.GetActivity(ActivityData.ONLINE)) ~= nil
end

function ActivityData.ItemText(uItemID, iCount)
    local item = StaticData.KItemsInfo:Get(uItemID)
    return (item and item.acName or tostring(uItemID)) .. "x" .. iCount
end

function ActivityData.ItemsText(items)
    local parts = {}
    for _, item in ipairs(items) do
        table.insert(parts, ActivityData.ItemText(item[1], item[2]))
    end
    return table.concat(parts, " ")
end

-- A LoginGift row's rewards.
function ActivityData.GiftText(gift)
    if gift == nil then
        return ""
    end
    local parts = {}
    if gift.iGold > 0 then
        table.insert(parts, "金币x" .. gift.iGold)
    end
    if gift.iDiamond > 0 then
        table.insert(parts, "钻石x" .. gift.iDiamond)
    end
    if gift.uItem > 0 then
        table.insert(parts, ActivityData.ItemText(gift.uItem, gift.iItemCount))
    end
    return table.concat(parts, " ")
end

ActivityNetWork = {}

-- A login's state comes fresh; until it does nothing waits.
function ActivityNetWork.OnLogInOK()
    ActivityData.kState = nil
    ActivityNetWork.QueryNextDayActivityNetWork()
end

function ActivityNetWork.QueryNextDayActivityNetWork()
    LuaUtil.CallSvrMethod("QueryActivity", "")
end

function ActivityNetWork.SendSignIn()
    LuaUtil.CallSvrMethod("SignIn", "")
end

function ActivityNetWork.SendLoginGift()
    LuaUtil.CallSvrMethod("GetLoginGift", "")
end

function ActivityNetWork.SendReward(iID, iIndex)
    LuaUtil.CallSvrMethod("GetActivityReward", serialize({ iID, iIndex }))
end

function ActivityNetWork.SendOnlineGiftProtocol()
    local activity = ActivityData.GetActivity(ActivityData.ONLINE)
    local reward = ActivityData.NextReward(activity)
    if reward ~= nil then
        ActivityNetWork.SendReward(activity.iID, reward.iIndex)
    end
end

-- The answer to QueryActivity: the online time counts from here, as the server's does.
function ActivityNetWork.OnQueryActivity(data)
    ActivityDataMgr.Instance:ResetLoginTime()
    ActivityNetWork.SetState(deserialize(data))
end

-- A reward taken: the new state, and its items shown as the online reward is.
function ActivityNetWork.OnGetReward(data)
    local answer = deserialize(data)
    ActivityNetWork.SetState(answer.state)
    local ids, counts = {}, {}
    for _, item in ipairs(answer.items) do
        table.insert(ids, item[1])
        table.insert(counts, item[2])
    end
    if #ids > 0 then
        ActivityDataMgr.Instance:ShowOnlineReward(ids, counts)
    end
end

function ActivityNetWork.SetState(state)
    ActivityData.kState = state
    -- Days signed this round as bits, and the day up to which all should be signed.
    local signed = state.iSignInDays
    LuaCommonMgr.Instance:SetSignInState((1 << signed) - 1, state.bSignedToday and signed or signed + 1)
    if UISystem.IsUIExist("TownUI/TownUI") then
        local town = UISystem.GetUIByName("TownUI/TownUI")
        town:SetActivityHint()
        town:ResetbNeedUpdateOnline()
    end
    Event.Brocast("OnActivityChanged")
end
