using UnityEngine;

/// <summary>
/// Platform calls: links and the leaderboard.
/// </summary>
public static class GameHelper
{
    public static void OpenUrl(string link)
    {
        Application.OpenURL(link);
    }

    // dang nhap bang xep hang
    public static void authenLeaderboard(string leaderboardId)
    {
        Social.localUser.Authenticate(delegate(bool success)
        {
        });
    }

    public static void SumitScore(int score, string leaderboardId)
    {
        Social.ReportScore(score, leaderboardId, delegate(bool success)
        {
        });
    }
}
