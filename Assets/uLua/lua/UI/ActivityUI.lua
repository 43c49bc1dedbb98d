-- The activity panel (ActivityUI): the rewards of the activities but the online gift, one row each (Reward1 ...):
-- what it asks and gives, and a button taking it once its value is reached.
local Panel = require "UI.Panel"
local ActivityUI = Panel.Class("ActivityUI")

function ActivityUI:Refresh()
    local list = ActivityData.PanelRewards()
    self:SetText("Title", list[1] and list[1].activity.sName or "")
    for i = 1, self.transform:Find("Rewards").childCount do
        local entry, path = list[i], "Rewards/Reward" .. i
        self:SetShown(path, entry ~= nil)
        if entry ~= nil then
            self:SetText(path .. "/Need", entry.activity.acTipFirst .. entry.reward.iNeed)
            self:SetText(path .. "/Label", ActivityData.ItemsText(entry.reward.items))
            self:SetShown(path .. "/Taken", entry.reward.bTaken)
            self:SetButton(path .. "/Btn_Get", ActivityData.BCanTake(entry.activity, entry.reward))
        end
    end
end

function ActivityUI:OnClick(go)
    if go.name == "Btn_Get" then
        local entry = ActivityData.PanelRewards()[tonumber(go.transform.parent.name:match("%d+"))]
        ActivityNetWork.SendReward(entry.activity.iID, entry.reward.iIndex)
    else
        Panel.OnClick(self, go)
    end
end

return ActivityUI
