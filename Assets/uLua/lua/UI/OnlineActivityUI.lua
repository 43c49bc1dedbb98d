-- The online-gift panel (OnlineActivityUI): the next online gift, the time left until it may be taken, and the
-- button taking it then.
local Panel = require "UI.Panel"
local OnlineActivityUI = Panel.Class("OnlineActivityUI")

function OnlineActivityUI:Refresh()
    local reward = ActivityData.NextReward(ActivityData.GetActivity(ActivityData.ONLINE))
    self:SetText("Label", reward and ActivityData.ItemsText(reward.items) or "今日在线奖励已领完")
    self:Breath()
end

-- The time left, each frame while shown.
function OnlineActivityUI:Breath()
    local left = ActivityData.GetOnlineCountDownTime() - ActivityDataMgr.Instance:GetLoginTime()
    local waits = ActivityData.BHasReward()
    self:SetText("Time", (not waits and "") or (left > 0 and string.format("%02d:%02d:%02d", left // 3600, left % 3600 // 60, left % 60)) or "可以领取")
    self:SetButton("Btn_Get", waits and left <= 0)
end

function OnlineActivityUI:OnButton(name)
    if name == "Btn_Get" then
        ActivityNetWork.SendOnlineGiftProtocol()
    end
end

return OnlineActivityUI
