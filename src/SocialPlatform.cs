/*
 * Keeps achievement progress and leaderboard reporting for a social platform, mapping the game's
 * ids to platform ids read from a SocialPlatformData XML resource. Progress is stored locally in
 * AchievementData.xml with a backup copy, and each entry is flagged as synced once the platform
 * confirms it. Unconfirmed entries sit in a pending list that is resent after a successful
 * sign-in. Subclasses override the virtual hooks to call a real service and route its replies into
 * the protected On handlers. One instance is kept, created on demand as a GooglePlayGameServices
 * component and kept across scene loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialPlatform : MonoBehaviour
{
    #region Attributes
    public delegate void AuthenticationSucceeded(bool success);
    public static event AuthenticationSucceeded onAuthenticationSucceeded;
    public enum Platform { Unknown, GameCenter, GooglePlay, GameCircle }

    /// <summary>
    /// Local record of one achievement; progress is a percentage, and synced becomes true once the
    /// platform has accepted it.
    /// </summary>
    protected class AchievementDataHolder 
    {
        public string id;
        public float progress;
        public bool synced;
    }
    /// <summary>
    /// Platform id for one game id on the active platform; platformId stays null when the XML has
    /// no child for that platform.
    /// </summary>
    public class SocialDataHolder
    {
        public Platform platform;
        public string platformId;
    }
    /// <summary>
    /// Set by subclasses before base Awake; it decides which XML child supplies each platform id.
    /// </summary>
    protected Platform m_activePlatform;
    protected Dictionary<string, SocialDataHolder> m_socialAchievementDataDictionary = new Dictionary<string, SocialDataHolder>();
    protected Dictionary<string, SocialDataHolder> m_socialLeaderboardDataDictionary = new Dictionary<string, SocialDataHolder>();

    /// <summary>
    /// The pending list holds references to the same record objects as m_achievementData that still
    /// await a platform reply, newest last.
    /// </summary>
    protected List<AchievementDataHolder> m_achievementData = new List<AchievementDataHolder>();
    protected List<AchievementDataHolder> m_achievementPendingList = new List<AchievementDataHolder>();
    #endregion

    #region Singleton
    private static SocialPlatform _instance = null;
    /// <summary>
    /// Creating the component runs its Awake at once, which registers it as the instance, loads the
    /// id mappings and reads saved progress.
    /// </summary>
    public static SocialPlatform Instance 
    {
        get 
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("GooglePlayGameServices");
                _instance = go.AddComponent<GooglePlayGameServices>();
            }

            return _instance; 
        }
    }
    #endregion
    
    #region Unity Functions
    protected virtual void Awake()
    {
        // A second instance destroys its GameObject and returns before loading anything, so only
        // the first keeps running across scenes.
        if (_instance == null)
            _instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // Ids are mapped before saved progress is read; reading starts with the main file and
        // falls back to the backup on failure.
        LoadSocialPlatformData();
        LoadSavedData(false);
    }
    protected virtual void OnApplicationFocus(bool focus)
    {

    }
    protected virtual void OnApplicationPause(bool paused)
    {

    }
    #endregion

    #region Inquirer
    public virtual bool IsAvailable
    {
        get
        {
            return false;
        }
    }
    public virtual bool IsAuthenticated
    {
        get
        {
            return false;
        }
    }
    #endregion

    #region Platform Functions
    public virtual void Authenticate()
    {
        Debug.Log("SocialPlatform::Authenticate()");
    }
    public virtual void Logout()
    {
        Debug.Log("SocialPlatform::Logout()");
    }

    public virtual void ShowAchievementsView()
    {
        Debug.Log("SocialPlatform::ShowAchievementsView()");
    }
    public virtual void ShowLeaderboardsView()
    {
        Debug.Log("SocialPlatform::ShowLeaderboardsView()");

        if (!IsAuthenticated)
            return;
    }
    #endregion

    #region Data Loaders

    #endregion

    #region Data Reporters
    /// <summary>
    /// Unknown game ids are ignored, and achievements already at 100 with platform confirmation are
    /// not reported again. Otherwise the record is created if missing, marked unsynced, moved to
    /// the end of the pending list and saved, so OnAchievementReportCompleted can match the reply
    /// to the last pending entry.
    /// </summary>
    public void ReportAchievementProgress(string id, float progress)
    {
        if (!m_socialAchievementDataDictionary.ContainsKey(id))
            return;

        string platformId = m_socialAchievementDataDictionary[id].platformId;

        Debug.Log("SocialPlatform::ReportAchievementProgress(" + platformId + ", " + progress + "), Achieved: " + IsAchieved(id));

        if (IsAchieved(id))
            return;

        AchievementDataHolder ad = m_achievementData.Find(achi => achi.id.Equals(id));
        if (ad == null)
        {
            ad = new AchievementDataHolder();
            ad.id = id;
            m_achievementData.Add(ad);
        }
        
        ad.progress = progress;
        ad.synced = false;

        // Removing any earlier entry for the id first keeps one pending entry per achievement,
        // with this report last.
        m_achievementPendingList.RemoveAll(achi => achi.id.Equals(id));
        m_achievementPendingList.Add(ad);
        
        ReportProgress(platformId, progress);
        SaveData();
    }
    public void ReportLeaderboardScore(long score, string leaderboardId)
    {
        // leaderboardId must be a key from the XML, because the dictionary indexer throws for an
        // unknown id.
        string platformId = m_socialLeaderboardDataDictionary[leaderboardId].platformId;
        
        Debug.Log("SocialPlatform::ReportScore(" + platformId + ", " + score + ")");
        ReportScore(score, platformId);
    }    
    protected void ReportOutOfSyncAchievements()
    {
        Debug.Log("SocialPlatform::ReportOutOfSyncAchievements()");
            
        // A copy is iterated because each ReportAchievementProgress call removes and re-adds
        // entries in the pending list.
        List<AchievementDataHolder> copyList = new List<AchievementDataHolder>(m_achievementPendingList);
        foreach (var ad in copyList)
            ReportAchievementProgress(ad.id, ad.progress);
    }
    #endregion

    #region Data Resetters
    public virtual void ResetAllAchievements()
    {
        Debug.Log("SocialPlatform::ResetAllAchievements()");
        
        // Only the local records are cleared here; the pending list keeps its entries.
        m_achievementData.Clear();
        SaveData();
    }
    #endregion
    
    #region Achievement
    protected bool IsAchieved(string id)
    {
        var ad = m_achievementData.Find(achi => achi.id.Equals(id));
        
        if (ad == null)
            return false;

        // Both conditions are needed: progress 100 with synced false, for example after a failed
        // report, still counts as not achieved so it can be sent again.
        return ad.progress >= 100f && ad.synced;
    }

    protected virtual void LoadAchievementData()
    {
        Debug.Log("SocialPlatform::LoadAchievementData()");
    }
    
    protected virtual void ReportScore(long score, string leaderboardId)
    {
        Debug.Log("SocialPlatform::ReportScore(" + leaderboardId + ", " + score + ")");
    }

    protected virtual void ReportProgress(string id, float progress)
    {
        Debug.Log("SocialPlatform::ReportProgress(" + id + ", " + progress + ")");
    }
    #endregion

    #region Events
    protected void OnAuthenticationCompleted(bool success)
    {
        if (success)
        {
            // Pending achievements are resent before listeners are notified of the sign-in result.
            ReportOutOfSyncAchievements();
        }
        if (onAuthenticationSucceeded != null)
            onAuthenticationSucceeded(success);

        Debug.Log("SocialPlatform::OnAuthenticationCompleted(" + success + ")");
    }
    protected void OnResetAllAchievementsCompleted(bool success)
    {
        m_achievementData.Clear();
        m_achievementPendingList.Clear();
        SaveData();

        Debug.Log("SocialPlatform::OnResetAllAchievementsCompleted(" + success + ")");
    }
    
    /// <summary>
    /// Takes the last pending entry as the one just answered, since ReportAchievementProgress
    /// appends right before reporting. On failure the entry stays pending for the next sign-in, and
    /// the data is saved either way.
    /// </summary>
    protected void OnAchievementReportCompleted(bool success)
    {
        if (m_achievementPendingList.Count == 0)
            return;

        AchievementDataHolder ad = m_achievementPendingList[m_achievementPendingList.Count-1];
        if (ad == null)
            return;

        if (success)
        {
            AchievementDataHolder data = m_achievementData.Find(achi => achi.id.Equals(ad.id));
            if (data != null)
                data.synced = true;
            m_achievementPendingList.RemoveAt(m_achievementPendingList.Count-1);
        }

        Debug.Log("SocialPlatform::OnAchievementReportCompleted(" + ad.id + ", " + ad.progress + ", " + success + ")");
        
        SaveData();
    }
    protected void OnAchievementDataLoaded(IAchievement[] achievements)
    {
        // Replaces local records with the platform's list and marks each one synced;
        // percentCompleted is a double and is narrowed to float.
        m_achievementData.Clear();

        foreach (var achievement in achievements)
        {
            AchievementDataHolder ad = new AchievementDataHolder();
            ad.id = achievement.id;
            ad.progress = (float)achievement.percentCompleted;
            ad.synced = true;
            
            m_achievementData.Add(ad);
        }
        
        Debug.Log("SocialPlatform::OnAchievementDataLoaded()");
    }
    
    protected void OnLeaderboardScoreReported(bool success)
    {
        Debug.Log("SocialPlatform::OnLeaderboardScoreReported: " + success);
    }
    #endregion

    #region Support
    protected void LoadSocialPlatformData()
    {
        // Resources.Load returns null when the asset is missing, so the resource must exist and
        // hold valid XML for the next lines to work.
        TextAsset socialPlatformDataSource = Resources.Load("SocialPlatformData", typeof(TextAsset)) as TextAsset;

        XmlDocument socialPlatformDataDocument = new XmlDocument();
        socialPlatformDataDocument.LoadXml(socialPlatformDataSource.text);

        // Both lists are searched across the whole document, so achievement and leaderboard
        // elements can sit at any depth.
        XmlNodeList achievementDataNode = socialPlatformDataDocument.GetElementsByTagName("achievement");
        XmlNodeList leaderboardDataNode = socialPlatformDataDocument.GetElementsByTagName("leaderboard");

        m_socialAchievementDataDictionary.Clear();
        m_socialLeaderboardDataDictionary.Clear();

        foreach (XmlNode achievementNode in achievementDataNode)
        {
            SocialDataHolder sdh = new SocialDataHolder();

            foreach (XmlNode platformNode in achievementNode.ChildNodes)
            {
                Platform platform;
                // Child tag names select the platform; for an achievement with google_play and
                // game_center children on Google Play, only the google_play text is kept.
                switch (platformNode.Name)
                {
                    case "game_center": platform = Platform.GameCenter;   break;
                    case "google_play": platform = Platform.GooglePlay;   break;
                    case "game_circle": platform = Platform.GameCircle;   break;
                    default: platform = Platform.Unknown; break;
                }

                if (platform != m_activePlatform)
                    continue;

                sdh.platformId = platformNode.InnerText;
                sdh.platform = platform;
            }

            // The id attribute is required, and a repeated id makes Dictionary.Add throw.
            m_socialAchievementDataDictionary.Add(achievementNode.Attributes["id"].Value, sdh);
        }

        foreach (XmlNode leaderboardNode in leaderboardDataNode)
        {
            SocialDataHolder sdh = new SocialDataHolder();

            foreach (XmlNode platformNode in leaderboardNode.ChildNodes)
            {
                Platform platform;
                switch (platformNode.Name)
                {
                    case "game_center": platform = Platform.GameCenter;   break;
                    case "google_play": platform = Platform.GooglePlay;   break;
                    case "game_circle": platform = Platform.GameCircle;   break;
                    default: platform = Platform.Unknown; break;
                }
            
                if (platform != m_activePlatform)
                    continue;
            
                sdh.platformId = platformNode.InnerText;
                sdh.platform = platform;
            }
            
            // Leaderboards follow the same rules as achievements: a required, unique id attribute,
            // with platformId left null if no child matches.
            m_socialLeaderboardDataDictionary.Add(leaderboardNode.Attributes["id"].Value, sdh);
        }
    }

    protected void SaveData()
    {
        try
        {
            // The backup is refreshed from the old file first, so a write interrupted below still
            // leaves the last good state in the backup.
            File.Copy(DataLoader.DataPath + "/AchievementData.xml", DataLoader.DataPath + "/AchievementData_backup.xml", true);
        }
        catch
        {
            Debug.Log("Failed to create a backup copy of the achievements.");
        }

        try
        {
            using (StreamWriter sw = new StreamWriter(DataLoader.DataPath + "/AchievementData.xml"))
            {
                // Values are written with ToString in the current culture, and LoadSavedData reads
                // them back with float.Parse and bool.Parse.
                string xml = "<achievements>\n";

                foreach (AchievementDataHolder ad in m_achievementData)
                    xml += "\t<achievement id = \"" + ad.id + "\" progress = \"" + ad.progress.ToString() + "\" synced = \"" + ad.synced.ToString() + "\"></achievement>\n";
                
                xml += "</achievements>";

				// The whole document goes through Encryptor.Encrypt as one line, and LoadSavedData
				// reverses it with Encryptor.Decrypt.
				sw.WriteLine(Encryptor.Encrypt(xml));
                Debug.Log("Achievement data saved successfully!");
            }
        }
        catch
        {
            Debug.Log("Achievement data saving failed!");
            // On a failed write the backup is not overwritten, so it keeps the previous state.
            return;
        }
        
        try
        {
            // After a good write the backup is brought level with the new file.
            File.Copy(DataLoader.DataPath + "/AchievementData.xml", DataLoader.DataPath + "/AchievementData_backup.xml", true);
        }
        catch
        {
            Debug.Log("Failed to create a backup copy of the achievements.");
        }
    }

    protected void LoadSavedData(bool backup = false)
    {
        m_achievementData.Clear();

        string dataFile = backup ? "AchievementData_backup.xml" : "AchievementData.xml";
        Debug.Log("Loading achievement data: " + dataFile + " (" + backup + ")");

        try
        {
            // A missing file is not an error; the list just stays empty.
            if (File.Exists(DataLoader.DataPath + "/" + dataFile))
            {
                using (StreamReader sr = new StreamReader(DataLoader.DataPath + "/" + dataFile))
                {
                    XmlDocument xmlData = new XmlDocument();
					string data = Encryptor.Decrypt(sr.ReadToEnd());

                    xmlData.LoadXml(data);
                    XmlNodeList achievementNodes = xmlData.SelectSingleNode("/achievements").ChildNodes;

                    foreach (XmlNode achievementNode in achievementNodes)
                    {
                        AchievementDataHolder ad = new AchievementDataHolder();
                        ad.id       = achievementNode.Attributes["id"].InnerText;
                        ad.progress = float.Parse(achievementNode.Attributes["progress"].InnerText);
                        ad.synced   = bool.Parse(achievementNode.Attributes["synced"].InnerText);

                        m_achievementData.Add(ad);
                        Debug.Log("Loading achievement: " + ad.id + ", " + ad.progress + ",  " + ad.synced);

                        // Unsynced records are queued for resending after the next successful
                        // sign-in.
                        if (!ad.synced)
                            m_achievementPendingList.Add(ad);
                    }

                    // A backup that parsed is copied over the main file to restore it.
                    if (backup)
                        File.Copy(DataLoader.DataPath + "/AchievementData_backup.xml", DataLoader.DataPath + "/AchievementData.xml", true);
                }
            }
        }
        catch
        {
            // The fallback order is main file, then backup, then the platform's data through
            // LoadAchievementData; the Google Play override only asks when signed in.
            if (backup)
            {
                LoadAchievementData();
                Debug.Log("Backup corrupted, generating new data.");
            }
            else
            {
                LoadSavedData(true);
                Debug.Log("File corrupted, trying to load backup.");
            }
        }
    }
    #endregion
}
