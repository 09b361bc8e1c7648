using System;
using UnityEngine;

/// <summary>
/// Counts the days the app is active and its app time: seconds in the foreground over all launches,
/// kept in OGStatsDb.
/// </summary>
public class OGStats : Singleton<OGStats>
{
    public delegate void OnEverySecondDelegate(int appTimeInSeconds);
    public delegate void OnEveryMinuteDelegate(int appTimeInMinutes);

    /// <summary>
    /// Frame times are floats, so a second is counted when the sum comes this close to it.
    /// </summary>
    private const double SecondTolerance = 0.0001;

    private bool m_logEnabled = false;
    private bool m_isInit = false;
    private bool m_isPaused = false;
    private double m_partOfSecond = 0;
    private OGStatsDb m_db;
    private OnEveryMinuteDelegate m_onEveryMinuteDelegate;

    public bool LogEnabled
    {
        get { return m_logEnabled; }
        set { m_logEnabled = value; }
    }

    public OGStatsDb db
    {
        get
        {
            if (m_db == null)
            {
                m_db = Singleton<OGDatastore>.Instance.GetModel<OGStatsDb>();
            }
            return m_db;
        }
    }

    public int AppTimeInSeconds
    {
        get { return db.appTimeInSeconds; }
    }

    public int AppTimeInMinutes
    {
        get { return db.appTimeInSeconds / 60; }
    }

    public OnEveryMinuteDelegate onEveryMinuteDelegate
    {
        get { return m_onEveryMinuteDelegate; }
        set { m_onEveryMinuteDelegate = value; }
    }

    /// <summary>
    /// A calendar day counts once, on the first launch that day. App time runs from here on.
    /// </summary>
    public void Init()
    {
        DateTime today = DateTime.Now.Date;
        if (db.lastActiveDate.Date != today)
        {
            db.numOfDaysActive++;
            db.lastActiveDate = today;
        }
        Singleton<OGDatastore>.Instance.SaveModelToDisk<OGStatsDb>();
        m_isInit = true;
        if (m_logEnabled)
        {
            Debug.Log("[OGStats] Days active: " + db.numOfDaysActive + ", app time: " + db.appTimeInSeconds + "s");
        }
    }

    void Update()
    {
        if (!m_isInit || m_isPaused)
        {
            return;
        }
        m_partOfSecond += Time.unscaledDeltaTime;
        while (m_partOfSecond >= 1 - SecondTolerance)
        {
            m_partOfSecond -= 1;
            db.appTimeInSeconds++;
            if (db.appTimeInSeconds % 60 == 0)
            {
                Singleton<OGDatastore>.Instance.SaveModelToDisk<OGStatsDb>();
                if (m_onEveryMinuteDelegate != null)
                {
                    m_onEveryMinuteDelegate(AppTimeInMinutes);
                }
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        m_isPaused = pauseStatus;
        if (pauseStatus && m_isInit)
        {
            Singleton<OGDatastore>.Instance.SaveModelToDisk<OGStatsDb>();
        }
    }
}
