-- The continuous-login panel (TownUI/ContinuousLoginSystem): the seven days' gifts of LoginGift rule 2, today's
-- (the days logged in one after another) marked, and the button taking it.
local Panel = require "UI.Panel"
local ContinuousLoginSystem = Panel.Class("TownUI/ContinuousLoginSystem")

function ContinuousLoginSystem:Refresh()
    local today = ActivityData.LoginGiftDay()
    for day = 1, 7 do
        local path = "Days/Day" .. day
        self:SetText(path .. "/Label", ActivityData.GiftText(StaticData.kLogingiftInfo:Get(ActivityData.LOGIN_GIFT, day)))
        self:SetShown(path .. "/Today", day == today)
    end
    self:SetButton("Btn_Get", ActivityData.BLoginGiftWaits())
    self:SetText("Btn_Get/Label", ActivityData.BLoginGiftWaits() and "领取" or "已领取")
end

function ContinuousLoginSystem:OnButton(name)
    if name == "Btn_Get" then
        ActivityNetWork.SendLoginGift()
    end
end

return ContinuousLoginSystem
