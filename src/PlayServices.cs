using GooglePlayGames;

public class PlayServices
{
    public static readonly PlayServices I = new PlayServices();

    public bool loggedIn;

    public void Login()
    {
        PlayGamesPlatform.Instance.Authenticate(success => loggedIn = success);
    }

    public void Login(int score, int course, int hole)
    {
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            loggedIn = success;
            if (success)
            {
                SubmitScore(score, course, hole);
                ShowLeaderboard(course, hole);
            }
        });
    }

    public void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
        loggedIn = false;
    }

    public void SubmitScore(int score, int course, int hole)
    {
        PlayGamesPlatform.Instance.ReportScore(score, GPGSIds.GetLeaderboardId(course, hole));
    }

    public void ShowLeaderboard(int course, int hole)
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.GetLeaderboardId(course, hole));
    }

    public void UnlockAchievement(string id)
    {
        PlayGamesPlatform.Instance.UnlockAchievement(id);
    }
}
