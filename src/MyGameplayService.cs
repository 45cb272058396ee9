/*
 * Wraps Google Play Games sign-in, the leaderboard and achievement screens, and score and
 * achievement reporting behind static calls on Unity's Social API. Each auth helper builds a
 * default client configuration, initializes and activates PlayGamesPlatform, sets the default
 * leaderboard, and then authenticates. The show helpers open a screen directly when a user is
 * already signed in, and otherwise go through the matching auth helper first. Reporting calls
 * return silently when no user is signed in, and a PlayerPrefs flag keeps an achievement from
 * being re-sent after one successful report.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MyGamePlayService : MonoBehaviour {

    // Use this for initialization
    public static void auth() {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // setDefaultLeaderBoard casts Social.Active to PlayGamesPlatform, so it has to run after
        // Activate has made Play Games the active social platform.
        setDefaultLeaderBoard();

        // The sign-in result is ignored here; if sign-in fails, it is only tried again when a show
        // method finds the user not authenticated.
        Social.localUser.Authenticate(success => {
        });
    }

    public static void setDefaultLeaderBoard()
    {
        ((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI("YOUR_LEADERBOARD_ID");
    }

    public static void authAndShowLeaderBoard()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        setDefaultLeaderBoard();

        // The leaderboard opens only after a successful sign-in; on failure nothing is shown.
        Social.localUser.Authenticate(success => {
            if (success)
            {
                Social.ShowLeaderboardUI();
            }
        });
    }

    public static void authAndShowArchivement()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        setDefaultLeaderBoard();

        Social.localUser.Authenticate(success => {
            if (success)
            {
                Social.ShowAchievementsUI();
            }
        }); 
    }

    public static void showLeaderBoard()
    {   
        // A signed-out user goes through the full initialize-and-authenticate path, which opens
        // the leaderboard only if sign-in succeeds.
        if (!Social.Active.localUser.authenticated)
        {
            authAndShowLeaderBoard();            
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public static void showArchivementUI()
    {
        if (!Social.Active.localUser.authenticated)
        {
            authAndShowArchivement();
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public static void reportArchivementWithCheck(string id)
    {
        // For example, id "abc" is tracked under the PlayerPrefs key "archivement_abc".
        string keyName = "archivement_" + id;

        if (PlayerPrefs.GetInt(keyName, 0) == 0) {
            // Progress 100 marks the achievement complete. The flag is set only in the success
            // callback, so a failed report leaves it at 0 and a later call tries again.
            Social.ReportProgress(id, 100.0f, (bool success) => {
                if (success)
                {
                    PlayerPrefs.SetInt(keyName, 1);
                }
            });
        }
        else
        {
            // already report 
        }
    }

    public static void reportArchivement(int levelIndex = 0)
    {
        // Calls made while signed out are dropped rather than queued, and the PlayerPrefs flag
        // stays unset.
        if (!Social.Active.localUser.authenticated)
        {
            return;
        }


        // Only the listed level values report anything: levelIndex 5 reports its achievement,
        // while 6 falls to default and does nothing.
        switch (levelIndex)
        {
            case 2:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_2");
                break;
            case 5:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_5");
                break;
            case 10:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_10");
                break;
            case 15:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_15");
                break;
            case 100:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_100");
                break;
            case 500:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_500");
                break;
            case 1000:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_1000");
                break;
            case 2000:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_2000");
                break;
            case 3000:
                reportArchivementWithCheck("YOUR_ACHIEVEMENT_ID_LEVEL_3000");
                break;
            default:
                break;

        }
    }

    public static void reportScore(int scoreNum = 0)
    {
        if (!Social.Active.localUser.authenticated)
        {
            return;
        }

        // The score goes to the same leaderboard id that setDefaultLeaderBoard makes the default
        // for the UI.
        Social.ReportScore(scoreNum, "YOUR_LEADERBOARD_ID", (bool success) => {
        });


    }

}
