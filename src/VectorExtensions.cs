using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class VectorExtensions
{
    /// <summary>
    /// This vector's x and z with the other's y.
    /// </summary>
    public static Vector3 XZ(this Vector3 vector, Vector3 other)
    {
        return new Vector3(vector.x, other.y, vector.z);
    }

    /// <summary>
    /// Moved by up to radius on x and on z.
    /// </summary>
    public static Vector3 RandomizeXZ(this Vector3 vector, float radius)
    {
        return vector + new Vector3(Random.Range(-radius, radius), 0, Random.Range(-radius, radius));
    }

    /// <summary>
    /// Parses what Vector3.ToString gives, such as "(1.0, 2.0, 3.0)".
    /// </summary>
    public static Vector3 Vector3FromString(string text)
    {
        var parts = text.Trim('(', ')').Split(',');
        return new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// A random element, or the default when the list is empty.
    /// </summary>
    public static T RandomItem<T>(this List<T> list)
    {
        return list.Count == 0 ? default(T) : list[Random.Range(0, list.Count)];
    }
}
