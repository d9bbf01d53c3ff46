/// <summary>
/// The four character stats. A value type: stats are summed with + and filled through out
/// parameters field by field. The Get* methods give the whole-number stat, the GetReal* methods
/// the exact value.
/// </summary>
public struct Stat
{
    public float health;
    public float attack;
    public float accuracy;
    public float chance;

    public Stat(float health, float attack, float accuracy, float chance)
    {
        this.health = health;
        this.attack = attack;
        this.accuracy = accuracy;
        this.chance = chance;
    }

    public int GetAttack()
    {
        return (int)attack;
    }

    public int GetAccuracy()
    {
        return (int)accuracy;
    }

    public int GetChance()
    {
        return (int)chance;
    }

    public float GetRealAttack()
    {
        return attack;
    }

    public float GetRealAccuracy()
    {
        return accuracy;
    }

    public static Stat operator +(Stat a, Stat b)
    {
        return new Stat(a.health + b.health, a.attack + b.attack, a.accuracy + b.accuracy, a.chance + b.chance);
    }
}
