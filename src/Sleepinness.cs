/// <summary>
/// Falls over time; at its low value the animal falls asleep where it stands.
/// </summary>
public class Sleepinness : StatAbility
{
    public float fallRate = 1;

    public override void Act()
    {
        base.Act();
        Value -= fallRate * refreshTime;
    }

    public void Regen(float regen)
    {
        Value += regen;
    }

    protected override void OnLowValue()
    {
        base.OnLowValue();
        GetAbility<SleepAbility>().ForcedSleep();
    }
}
