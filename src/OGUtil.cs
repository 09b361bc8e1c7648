using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using com.rentelor.OGUtil.Db;

public static class OGUtil
{
    /// <summary>
    /// PadZero(30, 5) gives "00030".
    /// </summary>
    public static string PadZero(int number, int length)
    {
        return number.ToString(CultureInfo.InvariantCulture).PadLeft(length, '0');
    }

    /// <summary>
    /// "{1.0,1.1}" gives [1.0, 1.1]; "{}" gives an empty array. Entries that are not numbers are
    /// logged and left out.
    /// </summary>
    public static double[] ConvertStringtoDoubleArray(string text)
    {
        List<double> list = new List<double>();
        if (string.IsNullOrEmpty(text))
        {
            return list.ToArray();
        }
        string[] items = text.Trim().TrimStart('{').TrimEnd('}').Split(',');
        foreach (string item in items)
        {
            string trimmed = item.Trim();
            if (trimmed.Length == 0)
            {
                continue;
            }
            double number;
            if (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                list.Add(number);
            }
            else
            {
                Debug.LogError("[OGUtil] Not a number: \"" + trimmed + "\" in " + text);
            }
        }
        return list.ToArray();
    }

    public static void SendStatusToBackdoor(string text)
    {
        OG.Backdoor.SetStatus(text);
    }

    /// <summary>
    /// Timing string "{a,b,...}" in seconds of app time: the first show needs app time &gt;= a, show
    /// n needs the n-th number since the last show; -1 repeats the number before it for every later
    /// show. Does not record the show: callers call OGShowTimingDb.SaveData.
    /// </summary>
    public static bool IsShowTimingOk(string identifier, string showTimingString)
    {
        double[] timings = ConvertStringtoDoubleArray(showTimingString);
        ShowTimingData data = OGShowTimingDb.GetData(identifier);
        double gap;
        if (!GetTimingForShow(timings, data.showCount, out gap))
        {
            return false;
        }
        int appTime = OG.Stats.AppTimeInSeconds;
        if (data.showCount == 0)
        {
            return appTime >= gap;
        }
        return appTime - data.lastShowTime >= gap;
    }

    /// <summary>
    /// False when the list has no number for this show: past its end without -1, or "{}".
    /// </summary>
    private static bool GetTimingForShow(double[] timings, int showCount, out double gap)
    {
        gap = 0;
        for (int i = 0; i < timings.Length; i++)
        {
            if (timings[i] == -1)
            {
                if (i == 0)
                {
                    return false;
                }
                gap = timings[i - 1];
                return true;
            }
            if (i == showCount)
            {
                gap = timings[i];
                return true;
            }
        }
        return false;
    }
}
