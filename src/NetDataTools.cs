/*
 * Builds the on-disk paths for cached net data files and deletes the whole cache folder.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Protocols;

public static class NetDataTools
{
    public static string GetFilePath(string saveFileName)
    {
        string filePath = GameFileUtil.GetFilePath(GameFileType.NetDatas ,string.Empty , GameFileUseType.CreatePathWrite);
        if (!string.IsNullOrEmpty(filePath))
        {
            // Worked example: "Package" becomes the base path followed by "Package.xml".
            filePath = filePath + saveFileName + ".xml";
        }
        else
        {
            Logger.LogError("Save path is null !");
            // If the base path is empty, it is logged and passed back unchanged.
            return filePath;
        }
        return filePath;
    }

    public static void DeleteLocalDatas()
    {
        // The folder is named after GameFileType.NetDatas under persistentDataPath and is deleted
        // together with everything inside it.
        string filePath =   Application.persistentDataPath +"/"+ GameFileType.NetDatas.ToString();
        if (Directory.Exists(filePath))
        {
            Directory.Delete(filePath, true);
        }
    }
}
