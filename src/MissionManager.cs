/*
 * Keeps the mission list and the index of the current mission. Awake reads the index from the
 * "mission" player pref, and NextLevelMission writes it back after advancing. Mission.Progress
 * reaches this object through Instance, which searches the scene until Awake has set it.
 */
using UnityEngine;

namespace LANRIDOR
{
    /// <summary>
    /// The missions of mission mode. The current one is saved.
    /// </summary>
    public class MissionManager : MonoBehaviour
    {
        static MissionManager instance;
        public bool missionMode = true;
        public Mission[] missions;
        public int current;

        public static MissionManager Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<MissionManager>();
                return instance;
            }
        }

        public Mission Current
        {
            get { return missions[current]; }
        }

        void Awake()
        {
            instance = this;
            current = PlayerPrefs.GetInt("mission");
        }

        public void NextLevelMission()
        {
            // The index wraps to the first mission after the last one. With three missions, index
            // 2 becomes (2 + 1) % 3 = 0.
            current = (current + 1) % missions.Length;
            // Clears the new mission's progress, so a mission met again after wrapping starts from
            // zero.
            Reset();
            PlayerPrefs.SetInt("mission", current);
        }

        public void Reset()
        {
            Current.progress = 0;
        }
    }
}
