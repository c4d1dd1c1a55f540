/*
 * Resolves a game file's full path from a file type and a relative path, preferring the storage
 * directory and falling back to a folder beside the application data. Write modes skip the lookup
 * and return the storage path directly. GetWWWLoadPath wraps the resolved path as a file URL, and
 * CreateFilePath makes the parent directory before a write.
 */
using System.IO;

public static class GameFileUtil
{
    public const string FileProto = "file://";

    /// <summary>
    /// 从不同的位置查找
    /// </summary>
    public static string GetFilePath(GameFileType fileType, string subFilePath, GameFileUseType useType = GameFileUseType.Read)
    {
        string subDir = fileType.ToString();
        if (fileType == GameFileType.Config)
        {
            // Only Config uses a lowercased folder, e.g. "config"; other types keep the enum name
            // exactly.
            subDir = subDir.ToLower();
        }
        string localPath = string.Format("{0}/{1}/{2}", PCommonLogic.GetStorageDir(), subDir, subFilePath);

        switch (useType)
        {
            case GameFileUseType.CreatePathWrite:
                CreateFilePath(localPath);
                return localPath;
            case GameFileUseType.Write:
                return localPath;
        }

        // Read lookups try storage first, so a file there shadows the same relative path beside
        // the data folder.
        if (File.Exists(localPath))
        {
            return localPath;
        }

        string streamPath = string.Format("{0}/../{1}/{2}", UnityEngine.Application.dataPath, subDir, subFilePath);

        if (File.Exists(streamPath))
        {
            return streamPath;
        }

        // NoLogRead lets callers probe for an optional file without a warning; every read mode
        // returns null when neither location has the file.
        if (useType != GameFileUseType.NoLogRead)
        {
            Logger.LogWarning(string.Format("Can't find file both in [{0}] and [{1}]", localPath, streamPath));
        }

        return null;
    }

    public static string GetWWWLoadPath(GameFileType fileType, string subFilePath, GameFileUseType useType = GameFileUseType.Read)
    {
        string path = GetFilePath(fileType, subFilePath, useType);

        if (string.IsNullOrEmpty(path))
            return null;

        return FileProto + path;
    }

    /// <summary>
    /// 根据路径创建文件路径，不清楚文件是否存在
    /// </summary>
    /// <returns>创建是否成功</returns>
    public static bool CreateFilePath(string filePath)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            Logger.LogWarning("Empty parameter 'path'.");
            return false;
        }

        // A bare name such as "a.ini" has no directory part, so the method returns false.
        string dir = Path.GetDirectoryName(filePath);
        if (string.IsNullOrEmpty(dir))
        {
            Logger.LogWarning("Empty directory.");
            return false;
        }

        if (!Directory.Exists(dir))
        {
            try
            {
                Directory.CreateDirectory(dir);
            }
            catch (System.Exception e)
            {
                Logger.LogException(e);
            }
        }

        return true;
    }
}
