/*
 * Drives two interpolations from Update. The screen fader's colour always moves in real time; the
 * progress bar's fill moves in real or scaled time. FadeTo and ShowProgressBar only record a start
 * value, a target and a start time. Update recomputes the value from the elapsed time, so a new
 * call restarts from the current state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    /// <summary>
    /// The screen fader, the damage fader and the progress bar of the HUD. Fades run in real time.
    /// </summary>
    public class UIController : MonoBehaviour
    {
        static UIController instance;
        public Image damageFader;
        public Image screenFader;
        public Image progressBar;

        Color fadeFrom, fadeTo;
        float fadeStart, fadeTime;
        float barFrom, barTo, barStart, barTime;
        bool barUnscaled;

        public static UIController Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<UIController>();
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
        }

        public void FadeTo(Color color, float seconds)
        {
            fadeFrom = screenFader.color;
            fadeTo = color;
            fadeStart = Time.realtimeSinceStartup;
            fadeTime = seconds;
        }

        /// <summary>
        /// Fills the bar from one value to another over the seconds, in real time when unscaled.
        /// </summary>
        public void ShowProgressBar(Sprite sprite, float from, float to, float seconds, bool unscaled)
        {
            progressBar.sprite = sprite;
            barFrom = from;
            barTo = to;
            barTime = seconds;
            barUnscaled = unscaled;
            // barUnscaled is assigned first so that BarTime takes the start time from the same
            // clock that Update later measures against.
            barStart = BarTime();
        }

        public void ResetProgressBar(Sprite sprite, float value)
        {
            progressBar.sprite = sprite;
            // With barTime at zero, Update leaves the bar alone and the fixed fill holds.
            barTime = 0;
            progressBar.fillAmount = value;
        }

        float BarTime()
        {
            return barUnscaled ? Time.realtimeSinceStartup : Time.time;
        }

        void Update()
        {
            // Until the first FadeTo, both colours are default, so the fader is set to fully
            // transparent black each frame. Lerp clamps t, so the colour holds at fadeTo once the
            // fade ends. For a 0.5 s fade, 0.25 s after the call the colour is halfway there.
            screenFader.color = Color.Lerp(fadeFrom, fadeTo, fadeTime > 0 ? (Time.realtimeSinceStartup - fadeStart) / fadeTime : 1);
            if (barTime > 0)
            {
                progressBar.fillAmount = Mathf.Lerp(barFrom, barTo, (BarTime() - barStart) / barTime);
            }
        }
    }
}
