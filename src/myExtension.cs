using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Extensions class which provide extra functionality to different types
/// </summary>
public static class MyExtension
{
    /// <summary>
    /// Converts a string to Pascal case
    /// </summary>
    /// <returns></returns>
    public static string ToPascalCase(this string str)
    {
        // Empty words, from an empty string or two spaces in a row, are skipped.
        string[] words = str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        foreach (string word in words)
        {
            output += word.ToCharArray()[0].ToString().ToUpper() + word.Substring(1);
        }

        return output;
    }

    public static string ConvertToCommaSeparatedValue(this int amount)
    {
        // 1234567 gives "1,234,567"; the separator follows the current culture.
        return amount.ToString("#,##0");
    }

    public static float RoundToTen(this float value)
    {
        // Math.Round rounds halves to even, so 25 gives 20 and 35 gives 40.
        return ((float)Math.Round(value / 10)) * 10;
    }

    public static T GetRandomObject<T>(this List<T> list)
    {
        // An empty list throws, because index 0 is out of range.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static T ToEnum<T>(this string value)
    {
        // Case-insensitive; an unknown name throws ArgumentException.
        return (T)System.Enum.Parse(typeof(T), value, true);
    }

    public static void Open(this MonoBehaviour component)
    {
        if (component.gameObject != null)
        {
            // Needs an Animation component with a clip named "Open".
            component.GetComponent<Animation>().Play("Open");
        }
    }

    public static void Close(this MonoBehaviour component)
    {
        if (component.gameObject != null)
        {
            component.GetComponent<Animation>().Play("Close");
        }
    }
}
