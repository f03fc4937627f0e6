/// <summary>
/// Fills six leaderboard and thirty achievement ID strings with the values for the social service
/// that PlatformSettings.social names, so one set of static fields serves Google Play Games,
/// PlayPhone and GameCircle builds. Init must run before any field is read, since every field is
/// null until then. Each branch assigns all thirty-six fields, so a later call fully replaces the
/// set chosen earlier. If the setting matches none of the three branches, nothing is assigned and
/// the fields keep their earlier values, which are null on a first call.
/// </summary>
public class AdrenalineRushSocialScript
{
    /// <summary>
    /// The number in each leaderboard field name is only its slot in this table; the IDs the
    /// services use are set in Init and are not derived from it.
    /// </summary>
    public static string __ID_LEADERBOARD_1__;
    public static string __ID_LEADERBOARD_2__;
    public static string __ID_LEADERBOARD_3__;
    public static string __ID_LEADERBOARD_4__;
    public static string __ID_LEADERBOARD_5__;
    public static string __ID_LEADERBOARD_6__;
    /// <summary>
    /// Achievement fields follow the same scheme, one slot per achievement, and each slot holds
    /// whatever string the active service expects for that achievement.
    /// </summary>
    public static string __ID_ACHIEVEMENT_1__;
    public static string __ID_ACHIEVEMENT_2__;
    public static string __ID_ACHIEVEMENT_3__;
    public static string __ID_ACHIEVEMENT_4__;
    public static string __ID_ACHIEVEMENT_5__;
    public static string __ID_ACHIEVEMENT_6__;
    public static string __ID_ACHIEVEMENT_7__;
    public static string __ID_ACHIEVEMENT_8__;
    public static string __ID_ACHIEVEMENT_9__;
    public static string __ID_ACHIEVEMENT_10__;
    public static string __ID_ACHIEVEMENT_11__;
    public static string __ID_ACHIEVEMENT_12__;
    public static string __ID_ACHIEVEMENT_13__;
    public static string __ID_ACHIEVEMENT_14__;
    public static string __ID_ACHIEVEMENT_15__;
    public static string __ID_ACHIEVEMENT_16__;
    public static string __ID_ACHIEVEMENT_17__;
    public static string __ID_ACHIEVEMENT_18__;
    public static string __ID_ACHIEVEMENT_19__;
    public static string __ID_ACHIEVEMENT_20__;
    public static string __ID_ACHIEVEMENT_21__;
    public static string __ID_ACHIEVEMENT_22__;
    public static string __ID_ACHIEVEMENT_23__;
    public static string __ID_ACHIEVEMENT_24__;
    public static string __ID_ACHIEVEMENT_25__;
    public static string __ID_ACHIEVEMENT_26__;
    public static string __ID_ACHIEVEMENT_27__;
    public static string __ID_ACHIEVEMENT_28__;
    public static string __ID_ACHIEVEMENT_29__;
    public static string __ID_ACHIEVEMENT_30__;

    /// <summary>
    /// The branches are checked in order against PlatformSettings.social and at most one runs;
    /// calling Init again after that setting changes reassigns every field to the new service's
    /// values.
    /// </summary>
    public static void Init()
    {
        // Google values are stored exactly as written and reach Social.ReportScore and
        // Social.ReportProgress unchanged through SocialInterface when the Google service is
        // active.
        if (PlatformSettings.social == PlatformSettings.SocialSystem.Google)
        {
            // Each assignment pairs one slot with one service ID, so adding a leaderboard or
            // achievement needs a new field plus one assignment in every branch; otherwise that
            // field stays null for any service whose branch lacks it.
            AdrenalineRushSocialScript.__ID_LEADERBOARD_1__ = "YOUR_GOOGLE_LEADERBOARD_ID_1";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_2__ = "YOUR_GOOGLE_LEADERBOARD_ID_2";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_3__ = "YOUR_GOOGLE_LEADERBOARD_ID_3";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_4__ = "YOUR_GOOGLE_LEADERBOARD_ID_4";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_5__ = "YOUR_GOOGLE_LEADERBOARD_ID_5";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_6__ = "YOUR_GOOGLE_LEADERBOARD_ID_6";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_1__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_1";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_2__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_2";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_3__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_3";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_4__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_4";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_5__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_5";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_6__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_6";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_7__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_7";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_8__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_8";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_9__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_9";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_10__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_10";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_11__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_11";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_12__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_12";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_13__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_13";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_14__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_14";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_15__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_15";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_16__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_16";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_17__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_17";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_18__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_18";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_19__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_19";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_20__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_20";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_21__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_21";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_22__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_22";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_23__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_23";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_24__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_24";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_25__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_25";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_26__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_26";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_27__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_27";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_28__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_28";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_29__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_29";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_30__ = "YOUR_GOOGLE_ACHIEVEMENT_ID_30";
        } else if (PlatformSettings.social == PlatformSettings.SocialSystem.PlayPhone) {
            // PlayPhone IDs are numbers held as strings because SocialInterface hands them to
            // MyPlay as strings. Leaderboard IDs do not rise with the field number: field 1 is
            // 950, field 3 is 956, field 4 is 954 and field 6 is 948, so each one must be read
            // from this table rather than computed.
            AdrenalineRushSocialScript.__ID_LEADERBOARD_1__ = "950";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_2__ = "952";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_3__ = "956";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_4__ = "954";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_5__ = "958";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_6__ = "948";
            // Achievements 1 to 23 step by 2 from 2536, so field 23 is 2580.
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_1__ = "2536";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_2__ = "2538";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_3__ = "2540";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_4__ = "2542";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_5__ = "2544";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_6__ = "2546";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_7__ = "2548";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_8__ = "2550";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_9__ = "2552";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_10__ = "2554";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_11__ = "2556";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_12__ = "2558";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_13__ = "2560";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_14__ = "2562";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_15__ = "2564";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_16__ = "2566";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_17__ = "2568";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_18__ = "2570";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_19__ = "2572";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_20__ = "2574";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_21__ = "2576";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_22__ = "2578";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_23__ = "2580";
            // The step of 2 breaks here: fields 24 and 25 take 2584 and 2586 while field 26 takes
            // 2582, and then the run resumes at 2588 for field 27, up to 2594 for field 30.
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_24__ = "2584";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_25__ = "2586";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_26__ = "2582";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_27__ = "2588";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_28__ = "2590";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_29__ = "2592";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_30__ = "2594";
        } else if (PlatformSettings.social == PlatformSettings.SocialSystem.GameCircle) {
            // The GameCircle branch repeats the PlayPhone values one for one, and these strings
            // reach AGSLeaderboardsClient.SubmitScore and
            // AGSAchievementsClient.UpdateAchievementProgress. The two tables are separate
            // literals, so a change meant for both services has to be made in both places.
            AdrenalineRushSocialScript.__ID_LEADERBOARD_1__ = "950";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_2__ = "952";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_3__ = "956";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_4__ = "954";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_5__ = "958";
            AdrenalineRushSocialScript.__ID_LEADERBOARD_6__ = "948";
            // Achievement values match the PlayPhone branch, including the step of 2 from 2536.
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_1__ = "2536";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_2__ = "2538";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_3__ = "2540";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_4__ = "2542";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_5__ = "2544";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_6__ = "2546";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_7__ = "2548";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_8__ = "2550";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_9__ = "2552";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_10__ = "2554";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_11__ = "2556";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_12__ = "2558";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_13__ = "2560";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_14__ = "2562";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_15__ = "2564";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_16__ = "2566";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_17__ = "2568";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_18__ = "2570";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_19__ = "2572";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_20__ = "2574";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_21__ = "2576";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_22__ = "2578";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_23__ = "2580";
            // This is the same out-of-order run as in the PlayPhone table: fields 24, 25 and 26
            // hold 2584, 2586 and 2582.
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_24__ = "2584";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_25__ = "2586";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_26__ = "2582";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_27__ = "2588";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_28__ = "2590";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_29__ = "2592";
            AdrenalineRushSocialScript.__ID_ACHIEVEMENT_30__ = "2594";
        }
    }
}
