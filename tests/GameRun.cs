using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Starts the example program with its own data, web and Parse folders, feeds it typed commands
/// and returns what it printed.
/// </summary>
public class GameRun
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "tiles99-" + Guid.NewGuid().ToString("N"));
    public string Account = string.Empty;
    public bool NoVideo;
    public string Locale = string.Empty;
    public string ParseDir;

    public string DataDir { get { return Path.Combine(Dir, "data"); } }
    public string WebDir { get { return Path.Combine(Dir, "web"); } }

    public GameRun()
    {
        Directory.CreateDirectory(DataDir);
        ParseDir = Path.Combine(Dir, "parse");
    }

    public void SetAccount(string json)
    {
        Account = Path.Combine(Dir, "account.json");
        File.WriteAllText(Account, json);
    }

    /// <summary>
    /// Writes a saved model into the data folder as the datastore keeps it.
    /// </summary>
    public void SaveModel<T>(T model)
    {
        using (FileStream stream = File.Create(Path.Combine(DataDir, typeof(T).Name + ".xml")))
        {
            new XmlSerializer(typeof(T)).Serialize(stream, model);
        }
    }

    public T LoadModel<T>()
    {
        using (FileStream stream = File.OpenRead(Path.Combine(DataDir, typeof(T).Name + ".xml")))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }

    /// <summary>
    /// A saved player at a level, past the hint tutorial.
    /// </summary>
    public static GameDb SavedGame(int level, int highscore)
    {
        return new GameDb { isVirginDb = false, gameDbSchemaVersion = 1, lastScore = level, highscore = highscore, lastHighscore = highscore,
            hasPlayHintAnimation = true, levelBestTimeInSecond = new List<float>(), levelBestNumOfStep = new List<int>() };
    }

    /// <summary>
    /// Serves the live config as the config server would.
    /// </summary>
    public void ServeConfig(RemoteConfig config)
    {
        StringWriter writer = new StringWriter();
        new XmlSerializer(typeof(RemoteConfig)).Serialize(writer, config);
        WriteWeb("config-server.example/tiles99.xml", writer.ToString());
    }

    /// <summary>
    /// The screens that `show` printed, in order.
    /// </summary>
    public static string[] Screens(string output)
    {
        return output.Split("== screen ==").Skip(1).Select(x => x.Substring(0, x.IndexOf("== end =="))).ToArray();
    }

    public void WriteWeb(string hostAndPath, string text)
    {
        string path = Path.Combine(WebDir, hostAndPath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
    }

    /// <summary>
    /// Runs the game (or, with sample, the sample built with ENABLE_SAMPLE_PROJECT, or without it
    /// when sampleFlag is false) and returns its output.
    /// </summary>
    public string Run(string commands, bool sample = false, bool sampleFlag = true)
    {
        string configuration = sample && sampleFlag ? "Sample" : Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        string host = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../host/bin", configuration, "net10.0/Host.dll"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + host + "\"" + (sample ? " --sample" : ""));
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.WorkingDirectory = Dir;
        info.Environment["OG_DATA_DIR"] = DataDir;
        info.Environment["OG_WEB_DIR"] = WebDir;
        info.Environment["OG_PARSE_DIR"] = ParseDir;
        info.Environment["OG_FB_ACCOUNT"] = Account;
        info.Environment["OG_NO_VIDEO"] = NoVideo ? "1" : "";
        if (Locale.Length > 0)
        {
            info.Environment["LC_ALL"] = Locale;
        }
        using (Process process = Process.Start(info))
        {
            process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return output;
        }
    }
}
