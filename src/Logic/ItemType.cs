namespace Logic
{
    /// <summary>
    /// Item table uType, one per bag tab after "all": materials, consumables, skill items.
    /// </summary>
    public enum ItemType
    {
        ITEM_TYPE_UPRANK = 1,
        ITEM_TYPE_EXP = 2,
        ITEM_TYPE_RANDOM_CREATE = 3,
    }
}
