/*
 * Kinds of result an effect can produce, each with a fixed integer value.
 */
namespace Logic
{
    public enum BeResultStyle
    {
        Damage = 0,
        Heal = 1,
        Buff = 2,
        Kill = 3,
        Scale = 4,
        Eat = 5,
        Illusion = 6,
        Money = 7,
        Transport = 8,
    }
}
