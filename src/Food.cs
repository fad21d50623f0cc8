using UnityEngine;

public class Food : MonoBehaviour
{
    public float calorific;

    /// <summary>
    /// The object's Food, made from its animal's calorific when it has none.
    /// </summary>
    public static Food Check(GameObject item)
    {
        var food = item.GetComponent<Food>();
        if (food == null)
        {
            food = item.AddComponent<Food>();
            food.calorific = item.GetComponent<Animal>().calorific;
        }
        return food;
    }
}
