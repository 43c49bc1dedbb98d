-- The sign-in panel (TownUI/SignInSystem): the seven days' gifts of LoginGift rule 1, the days signed this round,
-- and the button signing today's.
local Panel = require "UI.Panel"
local SignInSystem = Panel.Class("TownUI/SignInSystem")

function SignInSystem:Refresh()
    local signed = ActivityData.kState and ActivityData.kState.iSignInDays or 0
    for day = 1, 7 do
        local path = "Days/Day" .. day
        self:SetText(path .. "/Label", ActivityData.GiftText(StaticData.kLogingiftInfo:Get(ActivityData.SIGN_IN, day)))
        self:SetShown(path .. "/Signed", day <= signed)
    end
    self:SetButton("Btn_SignIn", ActivityData.BCanSignIn())
    self:SetText("Btn_SignIn/Label", ActivityData.BCanSignIn() and "签到" or "已签到")
end

function SignInSystem:OnButton(name)
    if name == "Btn_SignIn" then
        ActivityNetWork.SendSignIn()
    end
end

return SignInSystem
