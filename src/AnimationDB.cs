/*
 * Collects animation clip names from an AnimClip folder on disk and groups them for lookup through
 * the AnimationDB singleton. InitAnimationData picks the folder, strips the prefix and extension
 * from each file name, then SortAnimationData splits the names into face and body lists keyed by
 * AnimType.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class AnimationDB : SingletonMonoBehaviour<AnimationDB> {

    string folderName = "AnimClip";
    string fileStart = "AnimClip_";
    string FaceAnimStart = "exp";
	
    public Dictionary<AnimType, List<string>> AllTypeAnimationDic
    {
        get { return m_AllTypeAnimationDic;}
    }

    List<string> AnimationDatas = new List<string>();
    Dictionary<AnimType, List<string>> m_AllTypeAnimationDic = new Dictionary<AnimType, List<string>>();
    public void InitAnimationData()
    {
        // Looks first under the persistent data path, and falls back to the same subfolder beside
        // the parent of the data folder when that one is missing.
        var filePath = string.Format("{0}/{1}/{2}", Application.persistentDataPath, GameFileType.AssetBundles, folderName);
        
        if(!Directory.Exists(filePath))
        {
            filePath = string.Format("{0}/{1}/{2}", Application.dataPath + "/..", GameFileType.AssetBundles, folderName);
        }

        if (!Directory.Exists(filePath))
        {
            // With neither folder present, nothing is read and the name lists keep whatever they
            // already held.
            return;
        }
        
        var fileStrs = Directory.GetFiles(filePath);

        AnimationDatas.Clear();

        for (int i = 0; i < fileStrs.Length; ++i)
        {
            var fileName = string.Empty;
            fileName = Path.GetFileNameWithoutExtension(fileStrs[i]);
            // Cuts off the first fileStart.Length characters, so AnimClip_exp_smile.anim becomes
            // AnimClip_exp_smile and then exp_smile.
            var animFileName = fileName.Substring(fileStart.Length);
            AnimationDatas.Add(animFileName);
        }
        SortAnimationData();
    }

    void SortAnimationData()
    {
        for (int i = 0; i < AnimationDatas.Count; ++i )
        {
            // Names beginning with exp go to FaceAnim and all others go to BodyAnim. Each list is
            // created the first time its type is seen, so a type with no files has no key in the
            // dictionary.
            if (AnimationDatas[i].StartsWith(FaceAnimStart))
            {
                if (!m_AllTypeAnimationDic.ContainsKey(AnimType.FaceAnim))
                {
                    m_AllTypeAnimationDic.Add(AnimType.FaceAnim, new List<string>());
                }
                m_AllTypeAnimationDic[AnimType.FaceAnim].Add(AnimationDatas[i]);
            }
            else
            {
                if (!m_AllTypeAnimationDic.ContainsKey(AnimType.BodyAnim))
                {
                    m_AllTypeAnimationDic.Add(AnimType.BodyAnim, new List<string>());
                }
                m_AllTypeAnimationDic[AnimType.BodyAnim].Add(AnimationDatas[i]);
            }
        }
    }
}
