/*
 * Pairs a friend card with its dice click counters.
 */
namespace Logic
{
    public class BeFriendCard
    {
        //卡片数据
        public BeCard kFriendCard;

        //骰子可点击次数
        public int iClickNumber = 0;

        //每次骰子可点击次数
        public int iCanClickNumber = 0;
    }
}
