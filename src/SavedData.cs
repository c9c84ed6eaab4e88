/*
 * Wraps Unity PlayerPrefs so each persisted value (name, coin balance, first-login flag, three cue
 * statuses, two day stamps, avatar index, ad count) has a paired Save and Get method over a fixed
 * key. Every value except the username is stored as an int, so flags and statuses are passed as
 * numbers. The int getters return 0 for a key that was never written.
 */
using UnityEngine;

public static class SavedData
{
    /// <summary>
    /// The key strings are what identify each saved value, so renaming one makes data saved under
    /// the old key unreachable.
    /// </summary>
    private const string USERNAME_KEY = "USERNAME";
    private const string COINS_KEY = "COINS";
    private const string FIRST_LOGIN_KEY = "FIRST_LOGIN";
    private const string CUE_1_STATUS_KEY = "CUE_1_STATUS";
    private const string CUE_2_STATUS_KEY = "CUE_2_STATUS";
    private const string CUE_3_STATUS_KEY = "CUE_3_STATUS";
    private const string LAST_DAY_WHEEL_KEY = "LAST_DAY_WHEEL_REWARDED";
    private const string LAST_DAY_REWARDED_KEY = "LAST_DAY_REWARDED";
    private const string AVATAR_KEY = "AVATAR";
    private const string AD_COUNT_KEY = "AD_COUNT";

    public static void SaveUsername(string username)
    {
        PlayerPrefs.SetString(USERNAME_KEY, username);
    }
    public static string GetUsername()
    {
        return PlayerPrefs.GetString(USERNAME_KEY);
    }

    public static void SaveCoins(int coins)
    {
        PlayerPrefs.SetInt(COINS_KEY, coins);
    }
    public static int GetCoins()
    {
        return PlayerPrefs.GetInt(COINS_KEY);
    }

    /// <summary>
    /// Takes an int rather than a bool because PlayerPrefs has no boolean type; callers decide
    /// which numbers mean true and false.
    /// </summary>
    public static void SaveFirstLogin(int boolean)
    {
        PlayerPrefs.SetInt(FIRST_LOGIN_KEY, boolean);
    }
    public static int GetFirstLogin()
    {
        return PlayerPrefs.GetInt(FIRST_LOGIN_KEY);
    }

    public static void SaveCue_1_Status(int status)
    {
        PlayerPrefs.SetInt(CUE_1_STATUS_KEY, status);
    }
    public static int GetCue_1_Status()
    {
        return PlayerPrefs.GetInt(CUE_1_STATUS_KEY);
    }

    public static void SaveCue_2_Status(int status)
    {
        PlayerPrefs.SetInt(CUE_2_STATUS_KEY, status);
    }
    public static int GetCue_2_Status()
    {
        return PlayerPrefs.GetInt(CUE_2_STATUS_KEY);
    }

    public static void SaveCue_3_Status(int status)
    {
        PlayerPrefs.SetInt(CUE_3_STATUS_KEY, status);
    }
    public static int GetCue_3_Status()
    {
        return PlayerPrefs.GetInt(CUE_3_STATUS_KEY);
    }

    /// <summary>
    /// Expects a day count such as the days since DateTime.MinValue that Wheel writes, so
    /// WheelLoader can compare it to today's count.
    /// </summary>
    public static void SaveLastDayWheel(int day)
    {
        PlayerPrefs.SetInt(LAST_DAY_WHEEL_KEY, day);
    }
    public static int GetLastDayWheel()
    {
        return PlayerPrefs.GetInt(LAST_DAY_WHEEL_KEY);
    }

    public static void SaveLastDayRewarded(int day)
    {
        PlayerPrefs.SetInt(LAST_DAY_REWARDED_KEY, day);
    }
    public static int GetLastDayRewarded()
    {
        return PlayerPrefs.GetInt(LAST_DAY_REWARDED_KEY);
    }

    public static void SaveAvatar(int avatarIndex)
    {
        PlayerPrefs.SetInt(AVATAR_KEY, avatarIndex);
    }
    public static int GetAvatar()
    {
        return PlayerPrefs.GetInt(AVATAR_KEY);
    }

    public static void SaveAdCount(int adCount)
    {
        PlayerPrefs.SetInt(AD_COUNT_KEY, adCount);
    }
    public static int GetAdCount()
    {
        return PlayerPrefs.GetInt(AD_COUNT_KEY);
    }
}
