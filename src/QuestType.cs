/// <summary>
/// Index of the star goal, so the star count is the value plus one.
/// </summary>
public enum QuestType
{
	//取得一颗星
	Quest_OneStar = 0,
	//取得两颗星
	Quest_TwoStar = 1,
	//取得三颗星
	Quest_ThreeStar = 2
};
