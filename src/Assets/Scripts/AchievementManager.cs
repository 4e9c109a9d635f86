/*
 * Unlocks achievements from profile statistics through Unity's Social API. One instance is kept in
 * a static field, and Start asks the local user to sign in. Callers run CheckAchievement for a
 * single achievement, or gotNewCoins after coins change. CheckAchievement reads counters from
 * ProfileData.instance and, when a condition holds, calls winAchievement, which maps the enum
 * value to an ID string and reports full progress. Only a successful report is recorded back in
 * ProfileData, and that record makes later checks of the same achievement return at once.
 */
using UnityEngine;
using GooglePlayGames;

public class AchievementManager : MonoBehaviour {

    /// <summary>
    /// Holds the first AchievementManager whose Awake runs; a later instance leaves it unchanged.
    /// </summary>
    public static AchievementManager instance = null;

    /// <summary>
    /// Each value needs a case in CheckAchievement for its condition and a case in winAchievement
    /// for its ID string; a value with no case in CheckAchievement is never reported. CoinsWorld1
    /// is 0 and the rest follow in declaration order.
    /// </summary>
    public enum Achievements
    {
        CoinsWorld1 = 0,
        CoinsWorld2,
        CoinsWorld3,
        CoinsWorld4,
        CoinsWorld5,

        WatchCredits,
        WatchIntro,

        Pop50Balloons,
        Ride50Clouds,
        Lose50Times,
        Get100Coins,
        Get200Coins,
        Get300Coins,
        Kill50Enemies,

        CompleteWorld1,
        CompleteWorld2,
        CompleteWorld3,
        CompleteWorld4,
        CompleteWorld5,
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

	// Use this for initialization
	void Start () {
        // Requests sign-in with no callback, so nothing here waits on the result. While the user
        // is not authenticated, winAchievement reports nothing.
        Social.localUser.Authenticate(null);
	}

    /// <summary>
    /// Rechecks only the achievements that depend on coin data: per-world coin totals, the three
    /// total-coin tiers and world completion. Balloons, clouds, losses, kills and the two watch
    /// achievements are not checked here and need their own CheckAchievement calls.
    /// </summary>
    public void gotNewCoins()
    {
        CheckAchievement(Achievements.CoinsWorld1);
        CheckAchievement(Achievements.CoinsWorld2);
        CheckAchievement(Achievements.CoinsWorld3);
        CheckAchievement(Achievements.CoinsWorld4);
        CheckAchievement(Achievements.CoinsWorld5);
        CheckAchievement(Achievements.Get100Coins);
        CheckAchievement(Achievements.Get200Coins);
        CheckAchievement(Achievements.Get300Coins);
        CheckAchievement(Achievements.CompleteWorld1);
        CheckAchievement(Achievements.CompleteWorld2);
        CheckAchievement(Achievements.CompleteWorld3);
        CheckAchievement(Achievements.CompleteWorld4);
        CheckAchievement(Achievements.CompleteWorld5);
    }

    /// <summary>
    /// Tests one achievement's condition against ProfileData.instance and reports it when the
    /// condition is met. An achievement already marked unlocked returns before any counter is read,
    /// so repeated calls are cheap.
    /// </summary>
    public void CheckAchievement(Achievements achiev)
    {
        if (ProfileData.instance.isAchievementUnlocked(achiev))
            return;

        switch (achiev)
        {
            // Per-world coin achievements read m_worldCoins by zero-based world index, from
            // CoinsWorld1 at index 0 to CoinsWorld5 at index 4. Each needs at least 75 coins: 74
            // does nothing, 75 reports.
            case Achievements.CoinsWorld1:
                if (ProfileData.instance.m_worldCoins[0] >= 75)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.CoinsWorld2:
                if (ProfileData.instance.m_worldCoins[1] >= 75)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.CoinsWorld3:
                if (ProfileData.instance.m_worldCoins[2] >= 75)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.CoinsWorld4:
                if (ProfileData.instance.m_worldCoins[3] >= 75)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.CoinsWorld5:
                if (ProfileData.instance.m_worldCoins[4] >= 75)
                {
                    winAchievement(achiev);
                }
            break;
            // The watch achievements have no counter. Reaching this case is the whole condition,
            // so callers are to invoke it only when the credits or intro were actually shown.
            case Achievements.WatchCredits:
                winAchievement(achiev);
            break;
            case Achievements.WatchIntro:
                winAchievement(achiev);
            break;
            case Achievements.Pop50Balloons:
                if (ProfileData.instance.m_balloonsPopped >= 50)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.Ride50Clouds:
                if (ProfileData.instance.m_cloudsRide >= 50)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.Lose50Times:
                if (ProfileData.instance.m_loseLives >= 50)
                {
                    winAchievement(achiev);
                }
            break;
            // The three tiers compare the same m_totalCoins against 100, 200 and 300. For example,
            // a total of 250 meets the first two, and gotNewCoins reports both in one pass.
            case Achievements.Get100Coins:
                if (ProfileData.instance.m_totalCoins >= 100)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.Get200Coins:
                if (ProfileData.instance.m_totalCoins >= 200)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.Get300Coins:
                if (ProfileData.instance.m_totalCoins >= 300)
                {
                    winAchievement(achiev);
                }
            break;
            case Achievements.Kill50Enemies:
                if (ProfileData.instance.m_killedEnemies >= 50)
                {
                    winAchievement(achiev);
                }
            break;

            // A world is complete when each of its s_levelsCount levels holds at least one coin in
            // m_levelCoins[world, level]. The return inside the loop leaves the whole method, not
            // just the switch, so the first level with 0 coins skips winAchievement. If
            // s_levelsCount is 0, the loop never runs and the world counts as complete.
            case Achievements.CompleteWorld1:
                for (int i = 0; i < ProfileData.s_levelsCount; i++)
                {
                    if (ProfileData.instance.m_levelCoins[0, i] < 1)
                        return;
                }
                winAchievement(achiev);
            break;
            case Achievements.CompleteWorld2:
                for (int i = 0; i < ProfileData.s_levelsCount; i++)
                {
                    if (ProfileData.instance.m_levelCoins[1, i] < 1)
                        return;
                }
                winAchievement(achiev);
            break;
            case Achievements.CompleteWorld3:
                for (int i = 0; i < ProfileData.s_levelsCount; i++)
                {
                    if (ProfileData.instance.m_levelCoins[2, i] < 1)
                        return;
                }
                winAchievement(achiev);
            break;
            case Achievements.CompleteWorld4:
                for (int i = 0; i < ProfileData.s_levelsCount; i++)
                {
                    if (ProfileData.instance.m_levelCoins[3, i] < 1)
                        return;
                }
                winAchievement(achiev);
            break;
            case Achievements.CompleteWorld5:
                for (int i = 0; i < ProfileData.s_levelsCount; i++)
                {
                    if (ProfileData.instance.m_levelCoins[4, i] < 1)
                        return;
                }
                winAchievement(achiev);
            break;
        }
    }


    /// <summary>
    /// Reports one achievement as fully unlocked. While the user is not signed in it returns
    /// without reporting, so the unlock stays unrecorded and a later CheckAchievement tries again.
    /// </summary>
    void winAchievement(Achievements achiev)
    {
        if (!Social.localUser.authenticated)
            return;

        string achievId;

        // Maps each enum value to the ID string sent to the Social API as-is.
        switch (achiev)
        {
            case Achievements.CoinsWorld1:
                achievId = "ACHIEVEMENT_ID_COINS_WORLD_1";
            break;
            case Achievements.CoinsWorld2:
                achievId = "ACHIEVEMENT_ID_COINS_WORLD_2";
                break;
            case Achievements.CoinsWorld3:
                achievId = "ACHIEVEMENT_ID_COINS_WORLD_3";
                break;
            case Achievements.CoinsWorld4:
                achievId = "ACHIEVEMENT_ID_COINS_WORLD_4";
                break;
            case Achievements.CoinsWorld5:
                achievId = "ACHIEVEMENT_ID_COINS_WORLD_5";
                break;
            case Achievements.WatchCredits:
                achievId = "ACHIEVEMENT_ID_WATCH_CREDITS";
                break;
            case Achievements.WatchIntro:
                achievId = "ACHIEVEMENT_ID_WATCH_INTRO";
                break;
            case Achievements.Pop50Balloons:
                achievId = "ACHIEVEMENT_ID_POP_50_BALLOONS";
                break;
            case Achievements.Ride50Clouds:
                achievId = "ACHIEVEMENT_ID_RIDE_50_CLOUDS";
                break;
            case Achievements.Lose50Times:
                achievId = "ACHIEVEMENT_ID_LOSE_50_TIMES";
                break;
            case Achievements.Get100Coins:
                achievId = "ACHIEVEMENT_ID_GET_100_COINS";
                break;
            case Achievements.Get200Coins:
                achievId = "ACHIEVEMENT_ID_GET_200_COINS";
                break;
            case Achievements.Get300Coins:
                achievId = "ACHIEVEMENT_ID_GET_300_COINS";
                break;
            case Achievements.Kill50Enemies:
                achievId = "ACHIEVEMENT_ID_KILL_50_ENEMIES";
                break;
            case Achievements.CompleteWorld1:
                achievId = "ACHIEVEMENT_ID_COMPLETE_WORLD_1";
            break;
            case Achievements.CompleteWorld2:
                achievId = "ACHIEVEMENT_ID_COMPLETE_WORLD_2";
                break;
            case Achievements.CompleteWorld3:
                achievId = "ACHIEVEMENT_ID_COMPLETE_WORLD_3";
                break;
            case Achievements.CompleteWorld4:
                achievId = "ACHIEVEMENT_ID_COMPLETE_WORLD_4";
                break;
            case Achievements.CompleteWorld5:
                achievId = "ACHIEVEMENT_ID_COMPLETE_WORLD_5";
                break;
            default:
                achievId = string.Empty;
                break;
        }

        // Progress 100 marks the achievement complete. ProfileData records the unlock only inside
        // the success callback, so a failed report leaves it unrecorded and the next check sends
        // it again.
        Social.ReportProgress(achievId, 100.0f, (bool success) =>
        {
            if (success)
            {
                ProfileData.instance.winAchievement(achiev);
            }
        });
    }
}
