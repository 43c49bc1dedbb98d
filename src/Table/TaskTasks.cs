/*
 * Holds one task row: ids, icon, gold, experience, diamond and stamina rewards, type, text and
 * link. With no modifier, the struct is internal.
 */
namespace Table
{
    struct TaskTasks
    {
        public int iID;
        public int iIndexId;
        //图标 
        public string sTaskIcon;
        //金币奖励 
        public int iGold;
        //经验奖励 
        public int iExp;
        //钻石奖励 
        public int iDiamond;
        //耐力值 
        public int iPhysical;
        //任务类型 
        public string sTaskType;
        //任务文本 
        public string sTaskText;
        //链接
        public string sLink;
    }
}
