/// <summary>
/// Static settings: ad network app and placement ids, backend and store values, game id, version,
/// platform and leaderboard id, all public and reassignable at runtime.
/// </summary>
public class Config
{
    public static string ADMOB_ID_APP = "YOUR_ADMOB_APP_ID";
    public static string ADMOB_BANNER = "YOUR_ADMOB_BANNER_ID";
    public static string ADMOB_FULL = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static string ADMOB_REWARD = "YOUR_ADMOB_REWARD_ID";

    /// <summary>
    /// AdsFacebook passes FB_BANNER, FB_FULL and FB_REWARD to its ad constructors; LEADER_ID goes
    /// to GameHelper.authenLeaderboard.
    /// </summary>
    public static string FB_ID_APP = "YOUR_FB_APP_ID";
    public static string FB_BANNER = "YOUR_FB_BANNER_PLACEMENT_ID";
    public static string FB_FULL = "YOUR_FB_INTERSTITIAL_PLACEMENT_ID";
    public static string FB_REWARD = "";

    public static string UNITY_ID_APP = "YOUR_UNITY_GAME_ID";

    public static string FIREBASE_URL = "YOUR_FIREBASE_DATABASE_URL";
    public static string LINK_APP = "https://play.google.com/store/apps/details?id=com.game.snake.in.space.free";
    public static int DAY_RW_END = 194;
    public static string GAMEID = "270";
    public static int VERSION = 102;
    public static string PLATFORM = "ANDROID";

    public static string LEADER_ID = "com.game.snake.in.space.free.highscore";
}
