/*
 * Keeps the remote configuration as a RemoteConfig model in OGDatastore and replaces it with one
 * downloaded from the server. Config fetches the model from the datastore on every access, so once
 * a download is stored every reader sees the new values. Init has to set the sku and host first,
 * because without a host DownloadLiveConfigIfNeeded never starts a download. A successful download
 * saves both the config and its time in OGRemoteDb to disk, and that time gates the next refresh.
 * The delegate then learns whether the version number rose.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds the kept RemoteConfig (local defaults until a download) and fetches the live one from
/// &lt;serverHost&gt;/&lt;sku&gt;.xml once every Config.OGRemoteConfigRefreshRateInHours.
/// </summary>
public class OGRemote : Singleton<OGRemote>, IOGRemote
{
    public delegate void OnRemoteConfigRefreshedDelegate(bool isNewVersion);

    private bool m_logEnabled = false;
    /// <summary>
    /// True while a download coroutine runs, so a second call cannot start an overlapping request.
    /// </summary>
    private bool m_isDownloading = false;
    private string m_sku = string.Empty;
    private string m_serverHost = string.Empty;
    private OnRemoteConfigRefreshedDelegate m_onRemoteConfigRefreshedDelegate;

    public bool LogEnabled
    {
        get { return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    public RemoteConfig Config
    {
        get { return Singleton<OGDatastore>.Instance.GetModel<RemoteConfig>(); }
    }

    public OnRemoteConfigRefreshedDelegate onRemoteConfigRefreshedDelegate
    {
        get { return m_onRemoteConfigRefreshedDelegate; }
        set { m_onRemoteConfigRefreshedDelegate = value; }
    }

    public void Init(string sku, string serverHost)
    {
        m_sku = sku;
        m_serverHost = serverHost;
        if (m_logEnabled)
        {
            Debug.Log("[OGRemote] Init: config version " + Config.ConfigVersion + " from " + Config.ConfigSource);
        }
    }

    /// <summary>
    /// Starts a download when none was ever made or the refresh rate has passed since the last one.
    /// Returns whether it started one.
    /// </summary>
    public bool DownloadLiveConfigIfNeeded()
    {
        if (m_isDownloading || string.IsNullOrEmpty(m_serverHost))
        {
            return false;
        }
        OGRemoteDb db = Singleton<OGDatastore>.Instance.GetModel<OGRemoteDb>();
        if (db.lastDownloadTime != 0)
        {
            // Ticks count 100 nanoseconds: 720,000,000,000 ticks since the stored time give 20
            // hours, which with a refresh rate of 24 keeps the stored config and returns false.
            TimeSpan sinceLastDownload = new TimeSpan(DateTime.UtcNow.Ticks - db.lastDownloadTime);
            if (sinceLastDownload.TotalHours < Config.OGRemoteConfigRefreshRateInHours)
            {
                if (m_logEnabled)
                {
                    Debug.Log("[OGRemote] Config is fresh, downloaded " + sinceLastDownload.TotalHours.ToString("0.0") + " hours ago");
                }
                return false;
            }
        }
        StartCoroutine(DownloadLiveConfig());
        return true;
    }

    IEnumerator DownloadLiveConfig()
    {
        m_isDownloading = true;
        string url = m_serverHost + "/" + m_sku + ".xml";
        WWW www = new WWW(url);
        yield return www;
        // Cleared before the result is checked, so an error or bad XML below leaves no download
        // marked as running.
        m_isDownloading = false;

        // On failure the last download time is not updated, so the next DownloadLiveConfigIfNeeded
        // call tries again at once.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("[OGRemote] Cannot download " + url + ": " + www.error);
            yield break;
        }
        RemoteConfig newConfig = ParseConfig(www.text);
        if (newConfig == null)
        {
            yield break;
        }

        // Read before SetModel, since afterwards Config returns the new model.
        int oldVersion = Config.ConfigVersion;
        newConfig.ConfigSource = "remote";
        Singleton<OGDatastore>.Instance.SetModel<RemoteConfig>(newConfig);
        Singleton<OGDatastore>.Instance.SaveModelToDisk<RemoteConfig>();

        OGRemoteDb db = Singleton<OGDatastore>.Instance.GetModel<OGRemoteDb>();
        db.lastDownloadTime = DateTime.UtcNow.Ticks;
        Singleton<OGDatastore>.Instance.SaveModelToDisk<OGRemoteDb>();

        if (m_logEnabled)
        {
            Debug.Log("[OGRemote] Config version " + newConfig.ConfigVersion + " downloaded from " + url);
        }
        if (m_onRemoteConfigRefreshedDelegate != null)
        {
            // A config whose version is not higher still replaces the stored one; only this flag
            // tells the two cases apart.
            m_onRemoteConfigRefreshedDelegate(newConfig.ConfigVersion > oldVersion);
        }
    }

    private RemoteConfig ParseConfig(string xml)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(RemoteConfig));
            using (StringReader reader = new StringReader(xml))
            {
                // Malformed XML makes Deserialize throw; the catch turns that into null, the one
                // failure value DownloadLiveConfig checks.
                return serializer.Deserialize(reader) as RemoteConfig;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("[OGRemote] Bad config: " + e.Message);
            return null;
        }
    }
}

/// <summary>
/// Stored model of OGRemote: when the live config was last downloaded (UTC ticks, 0 = never).
/// </summary>
public class OGRemoteDb
{
    public long lastDownloadTime;
}
