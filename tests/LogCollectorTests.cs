using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class LogCollectorTests
{
    static string LogFolder()
    {
        return Application.persistentDataPath + "/Logs/";
    }

    static LogCollector Collector()
    {
        Play.Open("Menu");
        LogCollector collector = Play.Add<LogCollector>("LogCollector");
        collector.gameObject.SetActive(true);
        // Start, and the first pause message, which writes nothing.
        Engine.Step(0.1f);
        return collector;
    }

    [Fact]
    public void PausesWriteAtMostFiveLogsAndNoneWhileAnInterstitialIsShown()
    {
        Collector();
        Assert.Empty(Directory.GetFiles(LogFolder()));

        Engine.Pause(true);
        Assert.Equal(new[] { LogFolder() + "Log 01.txt" }, Directory.GetFiles(LogFolder()));

        GeneralSettings.interstitialShown = true;
        Engine.Pause(false);
        GeneralSettings.interstitialShown = false;
        Assert.Single(Directory.GetFiles(LogFolder()));

        for (int pause = 0; pause < 6; pause++)
            Engine.Pause(pause % 2 == 0);
        Assert.InRange(Directory.GetFiles(LogFolder()).Length, 1, 5);
    }

    [Fact]
    public void BytesHoldEarlierLogsAndThisSessionUntilTheFolderIsDeleted()
    {
        Play.Open("Menu");
        Directory.CreateDirectory(LogFolder());
        File.WriteAllText(LogFolder() + "Log 01.txt", "an earlier session\n");
        LogCollector collector = Play.Add<LogCollector>("LogCollector");
        collector.gameObject.SetActive(true);
        Debug.Log("this session");

        string log = Encoding.ASCII.GetString(collector.CalculateBytes());
        Assert.StartsWith("an earlier session\n==========SESSION STARTED ON ", log);
        Assert.Contains("Log: this session", log);
        Assert.Matches("==========SESSION ENDED ON [^\n]*==========\n$", log);

        collector.DeleteLogFolder();
        Assert.Empty(Directory.GetFiles(LogFolder()));
        Assert.DoesNotContain("an earlier session", Encoding.ASCII.GetString(collector.CalculateBytes()));
    }
}
