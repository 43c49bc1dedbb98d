namespace Table
{
    /// <summary>
    /// 功能表
    /// </summary>
    public struct Function
    {
        //序号
        public uint uID;
        //索引
        public int iIndex;
        //物品ID
        public uint uItemID;
        //物品数量
        public int iItemNum;
    };
}
