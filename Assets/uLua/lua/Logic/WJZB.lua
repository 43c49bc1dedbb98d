-- The Lua side of the client: the tables and functions the C# code calls by name.

-- The Lua listeners of the events C# raises (LuaUtil.TriggerLuaEvent hands the event's arguments as one value).
Event = { listeners = {} }

function Event.AddListener(eventName, handler)
    local handlers = Event.listeners[eventName]
    if handlers == nil then
        handlers = {}
        Event.listeners[eventName] = handlers
    end
    table.insert(handlers, handler)
end

function Event.RemoveListener(eventName, handler)
    local handlers = Event.listeners[eventName] or {}
    for i = #handlers, 1, -1 do
        if handlers[i] == handler then
            table.remove(handlers, i)
        end
    end
end

function Event.Brocast(eventName, args)
    for _, handler in ipairs(Event.listeners[eventName] or {}) do
        handler(args)
    end
end

-- The script channel (LuaUtil.CallSvrMethod / SeLC_LuaScriptCmd) carries its parameter as a Lua value written out:
-- numbers, booleans, strings and tables of them ({1,2} for a list, {name=value} for fields).
function serialize(value)
    local kind = type(value)
    if kind == "string" then
        return string.format("%q", value)
    elseif kind ~= "table" then
        return tostring(value)
    end
    local parts = {}
    for _, item in ipairs(value) do
        table.insert(parts, serialize(item))
    end
    for key, item in pairs(value) do
        if type(key) == "string" then
            table.insert(parts, key .. "=" .. serialize(item))
        end
    end
    return "{" .. table.concat(parts, ",") .. "}"
end

function deserialize(data)
    if data == nil or data == "" then
        return nil
    end
    return load("return " .. data)()
end

require "Logic.ActivityData"
require "Logic.ExpeditionNetWork"

WJZB = {}

function WJZB.OnInitOK()
    Event.AddListener("OnLogInOK", ActivityNetWork.OnLogInOK)
end

function WJZB.ShowSignInSystemUI()
    UISystem.ShowUI("TownUI/SignInSystem")
end

-- Runs from the town's command queue until the activity state is known; the panel opens when today's gift waits.
function WJZB.ShowContinuousLoginUI()
    if ActivityData.kState == nil then
        return
    end
    TownCmdMrg.Instance:RemoveCmd(TownCmdMrg.PriorityEnum.ContinuousGoodUI)
    if ActivityData.BLoginGiftWaits() then
        UISystem.ShowUI("TownUI/ContinuousLoginSystem")
    end
end

-- A refused request: the error's text shows as a tip where the C# side shows none (its Info row's bShow is 0).
function WJZB.OnNotifyNetError(errorCode)
    local info = StaticData.KInfoTable:Get(errorCode:GetHashCode())
    if info ~= nil and info.bShow == 0 then
        TextTip.Instance:ShowTextTips(info.sText)
    end
end
