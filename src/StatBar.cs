using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows Fill out of maxFill on an image.
/// </summary>
public class StatBar : MonoBehaviour
{
    public Image image;
    public float maxFill = 1;

    float fill;

    public float Fill
    {
        get { return fill; }
        set
        {
            fill = value;
            image.fillAmount = Mathf.Clamp(value / maxFill, 0, 1);
        }
    }
}
