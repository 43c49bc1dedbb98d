-- What the activity panels share. Each panel's script returns its class: LuaBehaviour calls New, sets the
-- instance's transform and gameObject, then calls FirstInit, OnClick (a button's UIButtonMessage sends
-- OnClickEvent with the button), Breath while shown and OnDestroy. A panel shows the activity state again whenever
-- it changes.
local Panel = {}
Panel.__index = Panel

function Panel.Class(uiName)
    local class = setmetatable({ uiName = uiName }, Panel)
    class.__index = class
    function class.New()
        return setmetatable({}, class)
    end
    return class
end

function Panel:FirstInit()
    self.onChanged = function()
        self:Refresh()
    end
    Event.AddListener("OnActivityChanged", self.onChanged)
    self:Refresh()
end

function Panel:OnDestroy()
    Event.RemoveListener("OnActivityChanged", self.onChanged)
end

function Panel:OnClick(go)
    if go.name == "Btn_Close" then
        UISystem.DestroyUI(self.uiName)
    else
        self:OnButton(go.name)
    end
end

function Panel:SetText(path, text)
    self.transform:Find(path):GetComponent("UILabel").text = text
end

function Panel:SetShown(path, shown)
    self.transform:Find(path).gameObject:SetActive(shown)
end

function Panel:SetButton(path, enabled)
    self.transform:Find(path):GetComponent("UIButton").isEnabled = enabled
end

return Panel
