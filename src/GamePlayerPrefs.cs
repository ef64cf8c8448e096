/*
 * Integer reads and writes that pass straight through to PlayerPrefs.
 */
using UnityEngine;

public static class GamePlayerPrefs
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
}
