/*
 * Persists, for each string identifier, when something was last shown and how many times, through
 * the OGDatastore model store. The Db property loads the model on first use and raises its stored
 * schema version one step at a time up to AppDbSchemaVersion, saving after each step. GetData
 * creates and saves a missing entry, so it always returns an entry, and SaveData uses it to record
 * a showing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
namespace com.rentelor.OGUtil.Db
{
    public class OGShowTimingDb
    {
        public int dbSchemaVersion = 0;
        [XmlIgnore]
        public int AppDbSchemaVersion = 1;
        public List<ShowTimingData> dataList = new List<ShowTimingData>();

        #region xml db handling

        static OGShowTimingDb s_db = null;
        static OGShowTimingDb Db
        {
            get
            {
                //init_only_if_needed
                if (s_db == null)
                {
                    s_db = Singleton<OGDatastore>.Instance.GetModel<OGShowTimingDb>();
                }
                //upgrade_db_if_needed
                while (s_db.dbSchemaVersion < s_db.AppDbSchemaVersion)
                {
                    switch (s_db.dbSchemaVersion)
                    {
                        // Version 0 needs no change: the increment after the switch makes it 1.
                        case 0:
                            break;
                    }
                    s_db.dbSchemaVersion++;
                    Singleton<OGDatastore>.Instance.SaveModelToDisk<OGShowTimingDb>();
                }
                return s_db;
            }
        }
        public static ShowTimingData GetData(string identifier)
        {
            ShowTimingData data = null;
            foreach (var x in Db.dataList)
            {
                if (x.identifier == identifier)
                {
                    data = x;
                    break;
                }
            }
            if (data == null)
            {
                data = new ShowTimingData();
                data.identifier = identifier;
                Db.dataList.Add(data);
                Singleton<OGDatastore>.Instance.SaveModelToDisk<OGShowTimingDb>();
            }
            return data;
        }
        /// <summary>
        /// Each call adds one to showCount: a new identifier saved twice ends with showCount 2 and
        /// the second lastShowTime.
        /// </summary>
        public static void SaveData(string identifier, int lastShowTime)
        {
            ShowTimingData data = GetData(identifier);
            data.lastShowTime = lastShowTime;
            data.showCount++;
            Singleton<OGDatastore>.Instance.SaveModelToDisk<OGShowTimingDb>();
        }
        #endregion
    }

    public class ShowTimingData
    {
        public string identifier = System.String.Empty;
        public int lastShowTime = 0;
        public int showCount = 0;
    }
}
