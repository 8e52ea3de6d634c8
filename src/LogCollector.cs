using UnityEngine;
using System.IO;
using System.Text;
using System;
using UnityEngine.UI;

/// <summary>
/// Collects every Unity log message of this session and keeps up to five earlier sessions as
/// numbered text files in persistentDataPath/Logs.
/// </summary>
public class LogCollector : MonoBehaviour {

    public static LogCollector Instance;

    private StringBuilder log;
    private string time;
    private readonly string FOLDERNAME = "/Logs/";
    private readonly string SEPARATOR = "==========";
    private readonly string DATETIMEFORMAT = "dd-MM-yyyy h:mm";
    private readonly string SESSIONENDEDON = "SESSION ENDED ON ";
    private readonly string TEXTEXTENSION = ".txt";
    private readonly string LOGNAME = "Log ";
    private string applicationDataPath = string.Empty;
    private bool doNotCreateLogFirstTime = true;

    void Awake()
    {
        // The last instance created becomes the shared one.
        Instance = this;

        PrepareStringBuilderForLogging();

        ChooseApplicationDataPath();

        CreateLogFolder();

        StartLoggingCallbacks();
    }

    void PrepareStringBuilderForLogging()
    {
        time = DateTime.Now.ToString(DATETIMEFORMAT);

        log = new StringBuilder();
        log.Append(SEPARATOR + "SESSION STARTED ON " + time + SEPARATOR + Environment.NewLine);
    }

    void ChooseApplicationDataPath()
    {
        applicationDataPath = Application.persistentDataPath;
    }

    void CreateLogFolder()
    {
        if (!Directory.Exists(applicationDataPath + FOLDERNAME))
            Directory.CreateDirectory(applicationDataPath + FOLDERNAME);
    }

    void StartLoggingCallbacks()
    {
        Application.logMessageReceived += HandleLog;
    }

    /// <summary>
    /// Exceptions get their message on its own line without the type prefix; every entry is
    /// followed by its stack trace.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType logType)
    {
        //this condition is needed because stackTrace has only exception in Trace.
        //But Exception message is logged on logging, too.
        if(logType != LogType.Exception)
            log.AppendFormat("{0}: {1}", logType.ToString(), logString);
        else
            log.AppendLine(logString);
        
        log.AppendLine(stackTrace);
    }

    public byte[] CalculateBytes()
    {
        // ASCII turns non-ASCII characters into question marks.
        return Encoding.ASCII.GetBytes(BuildLog());
    }

    /// <summary>
    /// Recreates the folder right after deleting it so later writes and reads still find it.
    /// </summary>
    public void DeleteLogFolder()
    {
        Directory.Delete(applicationDataPath + FOLDERNAME, true);

        CreateLogFolder();
    }

    /// <summary>
    /// Joins saved session files in number order, then appends the current session with its end
    /// marker.
    /// </summary>
    string BuildLog()
    {
        string[] logsPaths = Directory.GetFiles(applicationDataPath + FOLDERNAME, "*" + TEXTEXTENSION);
        Array.Sort(logsPaths, CompareLogNumbers);
        int logsCount = logsPaths.Length;
        StringBuilder logsBuild = new StringBuilder();

        if (logsCount > 0)
        {
            for(int i = 0; i < logsCount; i++)
            {
                logsBuild.Append(File.ReadAllText(logsPaths[i]));
            }

            //InsertSessionEnded inserts session ended in a copy of the current log
            StringBuilder endedLog = InsertSessionEnded(log);
            //After we inserted session ended to the copy, we need to append it to the rest of the logs
            logsBuild.Append(endedLog.ToString());

            return logsBuild.ToString();
        }
        else
        {
            //if there is no other logs, log is only current session log
            StringBuilder endedLog = InsertSessionEnded(log);

            return endedLog.ToString();
        }
    }

    StringBuilder InsertSessionEnded(StringBuilder stringBuilder)
    {
        time = DateTime.Now.ToString(DATETIMEFORMAT);
        // Inserts into a copy, so the current log keeps no marker, before the last character, which
        // is the trailing newline of the last entry; with an empty builder this index would be
        // negative.
        StringBuilder endedLog = new StringBuilder(stringBuilder.ToString());
        endedLog.Insert(log.Length - 1, SEPARATOR + SESSIONENDEDON + time + SEPARATOR);
        return endedLog;
    }

    /// <summary>
    /// The first call is skipped, resuming writes nothing, and pauses caused by an interstitial or
    /// reward video do not write a file.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus && !GeneralSettings.interstitialShown && !GeneralSettings.isRewardVideoClicked && !doNotCreateLogFirstTime)
        {
            string[] logsPaths = Directory.GetFiles(applicationDataPath + FOLDERNAME, "*" + TEXTEXTENSION);
            Array.Sort(logsPaths, CompareLogNumbers);
            int logNumber = GetLogNumber(logsPaths);
            WriteLogText(logNumber, logsPaths);
        }

        if(doNotCreateLogFirstTime)
            doNotCreateLogFirstTime = false;
    }

    /// <summary>
    /// Takes the number from the last file name, as in "Log 07.txt" giving 7; names must keep the
    /// "Log N.txt" form or int.Parse throws.
    /// </summary>
    int GetLogNumber(string[] logsPaths)
    {
        int logsLength = logsPaths.Length;
        int logNumber;

        if (logsLength > 0)
            logNumber = int.Parse(Path.GetFileName(logsPaths[logsLength - 1]).Split(' ')[1].Replace(TEXTEXTENSION, string.Empty));
        else
            logNumber = 0;

        return logNumber;
    }

    void WriteLogText(int logNumber, string[] logsPaths)
    {
        int logsLength = logsPaths.Length;
        string zero = "0";

        // Pads with a zero below 10 so names sort in order, as "Log 09" then "Log 10".
        if (logNumber >= 9)
            zero = string.Empty;

        //InsertSessionEnded inserts session ended in a copy of the current log
        StringBuilder endedLog = InsertSessionEnded(log);

        // At five or more files the oldest in number order is deleted before writing the new one.
        if (logsLength < 5)
            File.WriteAllText(applicationDataPath + FOLDERNAME + LOGNAME + zero + (logNumber + 1) + TEXTEXTENSION, endedLog.ToString());
        else
        {
            File.Delete(logsPaths[0]);
            File.WriteAllText(applicationDataPath + FOLDERNAME + LOGNAME + zero + (logNumber + 1) + TEXTEXTENSION, endedLog.ToString());
        }
    }

    /// <summary>
    /// Orders "Log N.txt" paths by N whatever order the directory lists them in: numbers are padded
    /// to two digits, so a longer name holds a larger number.
    /// </summary>
    int CompareLogNumbers(string firstPath, string secondPath)
    {
        if (firstPath.Length != secondPath.Length)
            return firstPath.Length.CompareTo(secondPath.Length);

        return string.CompareOrdinal(firstPath, secondPath);
    }
}
