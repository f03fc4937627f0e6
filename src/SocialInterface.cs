/*
 * Sends sign-in, score and achievement calls to whichever social service PlatformSettings.social
 * selects: Google Play Games through Unity's Social API, PlayPhone through MyPlay, and GameCircle
 * through the AGS clients. Activate sets up the Google or GameCircle backend and has to precede
 * their other calls. Authenticate acts only for Google, and on success it loads achievements and
 * their descriptions just to log their counts. Google report results arrive through callbacks that
 * only log, while the other services are called without any result.
 */
using UnityEngine;

using GooglePlayGames;
using PlayPhone;

public class SocialInterface {
    protected static UnityEngine.SocialPlatforms.ILeaderboard m_Leaderboard;

    public static void Activate() {
        switch (PlatformSettings.social) {
            case PlatformSettings.SocialSystem.Google: {
                    // Activate makes PlayGamesPlatform the Social.Active implementation, so the
                    // plain Social calls below reach Google Play Games; PlayPhone needs no step
                    // here and falls to default.
                    PlayGamesPlatform.Activate();
                    break;
                }
            case PlatformSettings.SocialSystem.GameCircle: {
                    AGSClient.Init( true, true, false );
                    // you can replace these with true to enable the corresponding service
                    // you can change false to be true it you want to have the sdk prompt the player to sign in automatially on startup
                   
                    break;
                }
            default: {
                    break;
                }
        }
    }

    public static void Authenticate() {
        if (PlatformSettings.social == PlatformSettings.SocialSystem.Google) {
            if (Social.localUser != null) {
                // Sign-in runs only when the user is not yet authenticated, so repeat calls after
                // a successful sign-in do nothing; the outcome arrives later through
                // DidAuthenticate.
                if (!Social.localUser.authenticated) {
                    Social.localUser.Authenticate((bool success) =>
                    {
                        DidAuthenticate(success);
                    });
                }
            }
        }
    }

    static bool IsAuthenticated() {
        return Social.localUser != null && Social.localUser.authenticated;
    }

    public static void ReportScore(long score, string leaderboardID) {
        // Only the empty string is skipped; a null ID still goes on to the service call.
        if (leaderboardID == string.Empty) {
            return;
        }

        Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);

        if (PlatformSettings.social == PlatformSettings.SocialSystem.Google) {
            Social.ReportScore(score, leaderboardID, (bool success) => {
                DidReportScore(success);
            });
        } else if (PlatformSettings.social == PlatformSettings.SocialSystem.PlayPhone) {
            // PlayPhone takes an int, so the long is cast without a check: 2147483648 becomes
            // -2147483648.
            MyPlay.SubmitScore(leaderboardID, (int)score);
        } else if (PlatformSettings.social == PlatformSettings.SocialSystem.GameCircle) {
            AGSLeaderboardsClient.SubmitScore(leaderboardID, score, 0);
        }
    }

    public static void ShowLeaderboards(string leaderboardID) {
            Social.ShowLeaderboardUI();
    }

    public static void ReportAchievement(string achievementID, double progress) {
        Debug.Log("Reporting achievement " + progress + " on achieveID " + achievementID);

        if (PlatformSettings.social == PlatformSettings.SocialSystem.Google) {
            // Only Google receives the caller's progress; PlayPhone unlocks outright and
            // GameCircle always sends 100, whatever progress was passed.
            Social.ReportProgress(achievementID, progress, (bool success) => {
                DidReportAchievement(success);
            });
        }
        else if (PlatformSettings.social == PlatformSettings.SocialSystem.PlayPhone) {
            MyPlay.UnlockAchievement(achievementID);
        }
        else if (PlatformSettings.social == PlatformSettings.SocialSystem.GameCircle) {
            AGSAchievementsClient.UpdateAchievementProgress(achievementID, 100f, 0);
        }
    }

    public static void ShowAchievements() {
        Social.ShowAchievementsUI();
    }
    
    static void DidAuthenticate(bool success) {
        if (success) {
            Debug.Log("Authentication successful");
            Social.LoadAchievements(OnLoadAC);
            Social.LoadAchievementDescriptions(OnLoadACDesc);
        } else {
            Debug.Log("Authentication failed");
        }
    }

    static void DidReportScore(bool success) {
        Debug.Log(success ? "Reported score successfully" : "Failed to report score");
    }

    static void DidReportAchievement(bool success) {
        Debug.Log(success ? "Reported achievement successfully" : "Failed to report achievement");
    }

    public static void ShowAchievementNotifications(bool b) {
        if (Social.localUser != null) {
        }
    }

    public static void OnLoadAC(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        Debug.Log("GPGUI: Loaded Achievements: " + achievements.Length);
    }
    public static void OnLoadACDesc(UnityEngine.SocialPlatforms.IAchievementDescription[] acDesc)
    {
        Debug.Log("GPGUI: Loaded Achievement Description: " + acDesc.Length);
    }
}
