using UnityEngine;

namespace LANRIDOR
{
    /// <summary>
    /// The prefabs that the scripts make copies of.
    /// </summary>
    public class GamePrefabs : MonoBehaviour
    {
        static GamePrefabs instance;
        public GameObject childBot;
        public GameObject makeChildParticles;

        public static GamePrefabs Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<GamePrefabs>();
                return instance;
            }
        }
    }
}
