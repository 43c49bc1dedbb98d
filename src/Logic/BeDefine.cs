/*
 * Logic-wide integer constants and small enums for effect anchor points, match result and state,
 * and the card states of heroes, hero skills and super units. The state and result enums give
 * every member an explicit number, so reordering their members leaves the values unchanged.
 */
namespace Logic
{
    public static class BeDefine
    {
        public const int LOGIC_FRAMEINTERVAL = 33;
        public const int LOGIC_FINDUNIT_INTERVAL = 60;
        public const int MAX_CARD_NUM = 8;
        public const int MAX_HERO_SKILL_NUM = 4;
        public const int MAX_PLAYER_NUM = 6;
        public const int INVALID_INT_VALUE = int.MaxValue;
        public const int MAX_TECH_LEVEL = 3;
    }

    public enum EffectPosition
    {
        EP_HEAD,
        EP_CHEST,
        EP_ORIGIN,
        EP_THROW,
    };

    public enum BeGameResault
    {
        NotGameOver = 0,
        Win = 1,
        Lose = 2,
        Draw = 3,
    }

    public enum BeGameState
    {
        Inited = 0,
        Running = 1,
        GameOver = 2,
    }

    public enum BeHeroState
    {
        Waiting = 0, //在队列中等待
        InCD = 1, //位于CD准备框
        InBattle = 2,//位于可用框
        Ready = 3,
    }

    public enum BeHeroSkillState
    {
        InCD = 0, //位于CD准备框
        Ready = 1,//位于可用框
    }

    public enum BeSuperUnitState
    {
        InCD = 0, //位于CD准备框
        Ready = 1,//位于可用框
    }
}
