-- The Lua side of the client: the tables and functions the C# code calls by name.

Event = {}

function Event.Brocast(eventName, args)
end

ActivityData = {}

function ActivityData.GetHint()
    return 0
end

function ActivityData.GetOnlineCountDownTime()
    return 0
end

function ActivityData.BHasReward()
    return false
end

ActivityNetWork = {}

function ActivityNetWork.QueryNextDayActivityNetWork()
end

function ActivityNetWork.SendOnlineGiftProtocol()
end

ExpeditionNetWork = {}

function ExpeditionNetWork.SaveExpeditionData()
end

function ExpeditionNetWork.LoadExpeditionData()
end

WJZB = {}

function WJZB.OnInitOK()
end

function WJZB.ShowSignInSystemUI()
end

function WJZB.ShowContinuousLoginUI()
end

function WJZB.OnNotifyNetError(errorCode)
end
