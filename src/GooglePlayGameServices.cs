/*
 * Binds the shared social layer to Google Play Games on Android. Each override checks sign-in
 * state and runs the base method for logging or local bookkeeping. It then calls Unity's Social
 * API, whose callbacks route back into the SocialPlatform handlers. The platform is tagged before
 * base Awake, so platform ids are read for Google Play.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

public class GooglePlayGameServices : SocialPlatform
{
#region UnityEvents
    protected override void Awake()
    {
        // Must be set before base.Awake, because LoadSocialPlatformData picks each id from the XML
        // child that matches this value.
        m_activePlatform = Platform.GooglePlay;
        PlayGamesPlatform.Activate();

        base.Awake();
    }
#endregion

#region Overrides

    #region Inquirer
    public override bool IsAvailable
    {
        get
        {
            return Application.platform == RuntimePlatform.Android;
        }
    }

    public override bool IsAuthenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }
    #endregion

    #region Platform Functions
    public override void Authenticate()
    {
        if (IsAuthenticated)
            return;

        base.Authenticate();

        // On success, OnAuthenticationCompleted resends achievements that were left unsynced.
        Social.localUser.Authenticate(OnAuthenticationCompleted);
    }
    public override void Logout()
    {
        base.Logout();

        PlayGamesPlatform.Instance.SignOut();
    }

    public override void ShowAchievementsView()
    {
        if (!IsAuthenticated)
            return;

        base.ShowAchievementsView();

        Social.ShowAchievementsUI();
    }
    public override void ShowLeaderboardsView()
    {
        if (!IsAuthenticated)
            return;

        base.ShowLeaderboardsView();

        Social.ShowLeaderboardUI();
    }

    public override void ResetAllAchievements()
    {
        if (!IsAuthenticated)
            return;

        // Only the base runs here, which clears local achievement records; no reset request
        // reaches the platform.
        base.ResetAllAchievements();
    }
    #endregion

    #region Data Loaders
    protected override void LoadAchievementData()
    {
        if (!IsAuthenticated)
            return;

        base.LoadAchievementData();

        Social.LoadAchievements(OnAchievementDataLoaded);
    }
    #endregion

    #region Data Reporters
    protected override void ReportScore(long score, string leaderboardId)
    {
        if (!IsAuthenticated)
            return;

        base.ReportScore(score, leaderboardId);

        // leaderboardId here is already the platform id mapped by ReportLeaderboardScore.
        Social.ReportScore(score, leaderboardId, OnLeaderboardScoreReported);
    }
    protected override void ReportProgress(string id, float progress)
    {
        if (!IsAuthenticated)
            return;

        base.ReportProgress(id, progress);

        Social.ReportProgress(id, progress, OnAchievementReportCompleted);
    }
    #endregion
#endregion
}
