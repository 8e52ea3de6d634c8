/*
 * Checks that pausing writes this session's log to numbered files under the persistent data
 * folder. It also checks that at most five files are kept and that nothing is written while an
 * interstitial is shown. Finally, CalculateBytes must join the earlier files in number order,
 * followed by the current session between start and end markers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class LogCollectorTests
{
    static string LogFolder()
    {
        // The trailing slash lets a file name be appended directly.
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
        // The first real pause writes the first file, numbered with two digits.
        Assert.Equal(new[] { LogFolder() + "Log 01.txt" }, Directory.GetFiles(LogFolder()));
        Engine.Pause(false);
        Assert.Single(Directory.GetFiles(LogFolder()));

        GeneralSettings.interstitialShown = true;
        Engine.Pause(true);
        Engine.Pause(false);
        GeneralSettings.interstitialShown = false;
        Assert.Single(Directory.GetFiles(LogFolder()));

        // The ten calls alternate true and false, which makes five pauses. They write files 02 to
        // 06 and delete 01, so five files remain.
        for (int pause = 0; pause < 10; pause++)
            Engine.Pause(pause % 2 == 0);
        Assert.Equal(new[] { "Log 02.txt", "Log 03.txt", "Log 04.txt", "Log 05.txt", "Log 06.txt" }, Names());
    }

    [Fact]
    public void NumbersPast99KeepTheirOrderWhateverTheListing()
    {
        LogCollector collector = Collector();

        // Files 96 to 100 are written in shuffled order. The next pause writes 101 and deletes the
        // lowest number, 96.
        foreach (int number in new[] { 100, 96, 98, 97, 99 })
            File.WriteAllText(LogFolder() + "Log " + number + ".txt", number + "\n");
        Engine.Pause(true);

        Assert.Equal(new[] { "Log 100.txt", "Log 101.txt", "Log 97.txt", "Log 98.txt", "Log 99.txt" }, Names());
        // The bytes join the files by number (97, 98, 99, 100), not in the ordinal order that puts
        // "Log 100" before "Log 97".
        Assert.StartsWith("97\n98\n99\n100\n==========SESSION STARTED ON ", Encoding.ASCII.GetString(collector.CalculateBytes()));
    }

    static string[] Names()
    {
        string[] names = Directory.GetFiles(LogFolder()).Select(Path.GetFileName).ToArray();
        // The file listing order is not specified, so names are sorted ordinally for a stable
        // comparison.
        Array.Sort(names, StringComparer.Ordinal);
        return names;
    }

    [Fact]
    public void BytesHoldEarlierLogsAndThisSessionUntilTheFolderIsDeleted()
    {
        Play.Open("Menu");
        Directory.CreateDirectory(LogFolder());
        File.WriteAllText(LogFolder() + "Log 01.txt", "an earlier session\n");
        LogCollector collector = Play.Add<LogCollector>("LogCollector");
        collector.gameObject.SetActive(true);
        // No frame is stepped. The logged line must still appear in this session's part of the
        // bytes.
        Debug.Log("this session");

        string log = Encoding.ASCII.GetString(collector.CalculateBytes());
        Assert.StartsWith("an earlier session\n==========SESSION STARTED ON ", log);
        Assert.Contains("Log: this session", log);
        Assert.Matches("==========SESSION ENDED ON [^\n]*==========\n$", log);

        // After the folder is deleted, the bytes hold only the current session.
        collector.DeleteLogFolder();
        Assert.Empty(Directory.GetFiles(LogFolder()));
        Assert.DoesNotContain("an earlier session", Encoding.ASCII.GetString(collector.CalculateBytes()));
    }
}
