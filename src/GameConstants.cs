using UnityEngine;

/// <summary>
/// State shared by the scenes: the level, the cash, the mode, the flags of the current run and
/// whether ads are shown.
/// </summary>
public static class GameConstants
{
    public static int levelNo;
    public const int totalLevels = 15;
    public static int totalCash;
    public static GameMode CurrentGameMode;
    public static bool isGameOver;
    public static bool isMissionCompleted;
    public static bool isAdsEnabled = true;

    /// <summary>
    /// Clears the run's flags. levelNo stays, since the Next button adds 1 after this call.
    /// </summary>
    public static void Reset()
    {
        isGameOver = false;
        isMissionCompleted = false;
    }

    /// <summary>
    /// Turns ads off and stores "removeads" = 1, which MainMenuScript.Awake reads on the next start.
    /// </summary>
    public static void DisableAds()
    {
        isAdsEnabled = false;
        PlayerPrefs.SetInt("removeads", 1);
        PlayerPrefs.Save();
    }

    public static bool isRestoreButtonDisabled()
    {
        return PlayerPrefs.GetInt("removeads", 0) == 1;
    }
}
