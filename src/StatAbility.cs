using UnityEngine;

/// <summary>
/// A value kept within 0..maxValue. Falling to lowValue calls OnLowValue and rising above it again
/// calls OnNormalValue, strictly in turn, starting normal.
/// </summary>
public class StatAbility : PassiveAbility
{
    public float maxValue = 100;
    public float[] perLevelMaxValues;
    public float lowValue;

    float value;
    bool low;

    public float Value
    {
        get { return value; }
        set
        {
            this.value = Mathf.Clamp(value, 0, maxValue);
            if (!low && this.value <= lowValue)
            {
                low = true;
                OnLowValue();
            }
            else if (low && this.value > lowValue)
            {
                low = false;
                OnNormalValue();
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        UpdateToMaxValue();
    }

    public override void UpdateLevel()
    {
        maxValue = perLevelMaxValues[level];
    }

    public void UpdateToMaxValue()
    {
        Value = maxValue;
    }

    protected virtual void OnLowValue()
    {
    }

    protected virtual void OnNormalValue()
    {
    }
}
