/// <summary>
/// Kinds of file that AssetsController.CheckAsset takes; only scenes exist.
/// </summary>
public static class Enums
{
    public enum TypeOfFilesForDownload
    {
        SCENE
    }
}
