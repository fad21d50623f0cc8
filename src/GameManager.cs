using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
    /// <summary>
    /// The player's money, saved in PlayerPrefs, the info line of the screen and the round's end.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        static GameManager instance;
        public int money;
        public Text infoText;

        public static GameManager Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<GameManager>();
                return instance;
            }
        }

        void Awake()
        {
            instance = this;
            money = PlayerPrefs.GetInt("money", money);
        }

        /// <summary>
        /// False, and nothing is spent, when the money is short.
        /// </summary>
        public bool Buy(int price)
        {
            if (money < price)
            {
                return false;
            }
            AddMoney(-price);
            return true;
        }

        public void AddMoney(int amount)
        {
            money += amount;
            PlayerPrefs.SetInt("money", money);
        }

        public void ShowInfo(string text)
        {
            infoText.text = text;
        }

        public void Lose()
        {
            ShowInfo("You died.");
            AdsControl.Instance.CountWinLose();
        }
    }
}
