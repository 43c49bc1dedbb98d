-- The expedition's card picks and map, kept by the server (ExpeditionMgr saves them on a new map or a refresh and
-- loads them on SeLC_ExpeditionInfo).
ExpeditionNetWork = {}

function ExpeditionNetWork.SaveExpeditionData()
    local mgr = ActivityDataMgr.Instance
    local picks = mgr:GetExpeditionArmsData()
    local arms = {}
    for i = 0, picks.Length - 1 do
        -- No pick reads as 0.
        if picks[i] ~= 0 then
            table.insert(arms, picks[i])
        end
    end
    LuaUtil.CallSvrMethod("SaveExpeditionData", serialize({ level = mgr:GetExpeditionLevel(), arms = arms }))
end

function ExpeditionNetWork.LoadExpeditionData()
    LuaUtil.CallSvrMethod("LoadExpeditionData", "")
end

-- The saved picks go back only into an empty choice, as ExpeditionMgr adds them to the picks it holds.
function ExpeditionNetWork.OnLoadExpeditionData(data)
    local saved = deserialize(data)
    local mgr = ActivityDataMgr.Instance
    if saved == nil or #saved.arms == 0 or mgr:GetExpeditionArmsData()[0] ~= 0 then
        return
    end
    mgr:SetExpeditionArmsData(saved.arms, saved.level)
end
