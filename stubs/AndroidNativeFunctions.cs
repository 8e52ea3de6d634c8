// Stand-in for the Android plug-in: the app's information comes from the stand-in's Application.
using UnityEngine;

public static class AndroidNativeFunctions
{
    public class AppInfo
    {
        public string packageName;
    }

    public static AppInfo GetAppInfo()
    {
        AppInfo appInfo = new AppInfo();
        appInfo.packageName = Application.identifier;
        return appInfo;
    }
}
