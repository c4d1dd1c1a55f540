/*
 * Defines serializable build configuration: texture and audio rules, per-platform texture formats,
 * and a BuildInfo component that gathers the assets a build uses. BuildInfo keeps FileFilters of
 * substring patterns. GetUsedAsset narrows a full asset list to AllUsedAssets, then
 * DistributeToCategory groups those by each filter's AssetType into a private dictionary that
 * GetFilterAsset reads. AssetFormatConfig picks a texture rule by folder substring, and
 * TextureConfig then resolves that rule's format for one platform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssetSettingTools
{
    /// <summary>
    /// Asset打包格式配置
    /// </summary>
    [Serializable]
    public class AssetFormatConfig
    {
        public List<TextureConfig> TextureFormats = new List<TextureConfig>();

        public List<AudioConfig> AudioFormats = new List<AudioConfig>();

        /// <summary>
        /// 得到Asset的配置文件
        /// </summary>
        /// <param name="assetType">Asset类型</param>
        /// <param name="platform">平台类型</param>
        /// <returns>配置文件</returns>
        public BaseConfig GetAssetConfig(AssetType assetType, PlatformType platform)
        {
            // Only the Audio case yields a config, namely the first entry of AudioFormats.
            // Texture, any other type, or an empty audio list returns null, and platform does not
            // change the result.
            BaseConfig config = null;
            switch (assetType)
            {
                case AssetType.Texture:
                    break;
                case AssetType.Audio:
                    if (AudioFormats.Count > 0)
                    {
                        config = AudioFormats[0];
                    }
                    break;
            }
            return config;
        }

        /// <summary>
        /// 得到TextureAsset类型
        /// </summary>
        /// <param name="assetPath"></param>
        /// <returns></returns>
        public TextureConfig GetTextureAssetType(string assetPath)
        {
            // Scans TextureFormats in order and returns the first config whose AssetFolderPath
            // occurs anywhere in the path, so earlier entries win when folders overlap. With "UI"
            // listed before "UI/Icons", the path "Assets/UI/Icons/a.png" matches "UI". A null or
            // empty path, or no match, gives null.
            if (!string.IsNullOrEmpty(assetPath))
            {
                foreach (var each in TextureFormats)
                {
                    if (assetPath.Contains(each.AssetFolderPath))
                    {
                        return each;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 资源的配置文件
    /// </summary>
    [Serializable]
    public class BaseConfig
    {
        public string Tag;
    }

    /// <summary>
    /// 贴图的配置文件
    /// </summary>
    [Serializable]
    public class TextureConfig : BaseConfig
    {
        /// <summary>
        /// 贴图类型
        /// </summary>
        public TextureAssetType AssetType;
        /// <summary>
        /// 贴图所属文件夹
        /// </summary>
        public string AssetFolderPath;
        /// <summary>
        /// 每个平台的Texture格式配置
        /// </summary>
        public List<TextureAssetFormat> AssetFormats = new List<TextureAssetFormat>();

        /// <summary>
        /// 是不是要求Width和Height必须是POT
        /// </summary>
        public bool IsPOT;

        /// <summary>
        /// 是不是存在Alpha通道
        /// </summary>
        public bool HasAlpha;

        /// <summary>
        /// 最大宽度
        /// </summary>
        public int MaxWidth;

        /// <summary>
        /// 最大高度
        /// </summary>
        public int MaxHight;


        /// <summary>
        /// 获得当前平台配置
        /// </summary>
        /// <param name="platform">平台</param>
        /// <returns>Texture配置信息</returns>
        public TextureAssetFormat GetCurPlatformFormat(PlatformType platform)
        {
            // List.Find returns the first format whose platform equals the argument, or null when
            // no format is set up for that platform.
            return AssetFormats.Find(m => m.platform.Equals(platform));
        }
    }

    /// <summary>
    /// Texture格式信息
    /// </summary>
    [Serializable]
    public class TextureAssetFormat
    {
        /// <summary>
        /// 平台
        /// </summary>
        public PlatformType platform;
        /// <summary>
        /// POT图格式
        /// </summary>
        public TextureFormatType POTFormat;
        /// <summary>
        /// 带Alpha通道的POT图格式
        /// </summary>
        public TextureFormatType APOTFormat;
        /// <summary>
        /// NPOT图格式
        /// </summary>
        public TextureFormatType NPOTFormat;
        /// <summary>
        /// 带Alpha通道的NPOT图格式
        /// </summary>
        public TextureFormatType ANPOTFormat;
        /// <summary>
        /// 大图格式
        /// </summary>
        public TextureFormatType HighFormat;
    }

    /// <summary>
    /// 音频的配置文件
    /// </summary>
    [Serializable]
    public class AudioConfig : BaseConfig
    { 
        /// <summary>
        /// 是否开启3D音效
        /// </summary>
        public bool Open3D;
    }

    /// <summary>
    /// Component holding one build's metadata, filtered assets, categories and texture warning
    /// lists. categoryDic is only filled by DistributeToCategory, called directly or through
    /// GetUsedAsset, so GetFilterAsset returns null until that has run.
    /// </summary>
    [Serializable]
    public class BuildInfo : MonoBehaviour
    {
        /// <summary>
        /// 游戏名
        /// </summary>
        public string ProductName = string.Empty;
        
        /// <summary>
        /// 打包时间
        /// </summary>
        public DateTime BuildTime;

        /// <summary>
        /// 打包目标
        /// </summary>
        public string BuildTarget = string.Empty;
        
        /// <summary>
        /// 工程资源根目录
        /// </summary>
        public string ProjectAssetsPath = string.Empty;

        /// <summary>
        /// AB包的根目录
        /// </summary>
        public string BuildFilePath = string.Empty;

        /// <summary>
        /// 用到的全部资源
        /// </summary>
        public List<string> AllUsedAssets = new List<string>();

        /// <summary>
        /// 包含哪些类型文件
        /// </summary>
        public List<FileFilter> FileFilters = new List<FileFilter>();
        
        /// <summary>
        /// 贴图，音频等的配置信息
        /// </summary>
        public AssetFormatConfig AssetFormat = new AssetFormatConfig();

        /// <summary>
        /// 非POT图警告清单
        /// </summary>
        public List<string> NPOTAssets = new List<string>();

        /// <summary>
        /// 分辨率超过配置警告清单
        /// </summary>
        public List<string> GreaterThanConfigs = new List<string>();

        /// <summary>
        /// 贴图没必要存储Alpha(实际上该贴图没用Alpha)警告清单
        /// </summary>
        public List<string> NotUsedAlphas = new List<string>();

        /// <summary>
        /// 分类字典
        /// </summary>
        Dictionary<AssetType, List<string>> categoryDic = new Dictionary<AssetType, List<string>>();

        /// <summary>
        /// Empties only the three warning lists; used assets, filters and categories are left as
        /// they are.
        /// </summary>
        public void ClearWarningLists()
        {
            NPOTAssets.Clear();
            GreaterThanConfigs.Clear();
            NotUsedAlphas.Clear();
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's edits change the category. A type with no
        /// filter, or a call made before categorizing, yields null.
        /// </summary>
        public List<string> GetFilterAsset(AssetType type)
        {
            if (categoryDic.ContainsKey(type))
            {
                return categoryDic[type];
            }
            return null;
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        /// <param name="assetPath"></param>
        public void AddAsset(string assetPath)
        {
            // Appends with no duplicate check and no filter test; a later GetUsedAsset call clears
            // and rebuilds the list.
            AllUsedAssets.Add(assetPath);
        }

        /// <summary>
        /// 添加打包类型
        /// </summary>
        /// <param name="filter"></param>
        public void AddFileFilter(FileFilter filter)
        {
            // Recreates the list if serialization or a caller left it null, so Add cannot meet a
            // null reference.
            if (FileFilters == null)
            {
                FileFilters = new List<FileFilter>();
            }
            FileFilters.Add(filter);
        }

        /// <summary>
        /// 从资源列表中找出使用的资源
        /// </summary>
        /// <param name="allAssets"></param>
        public void GetUsedAsset(List<string> allAssets)
        {
            // Clearing first makes the result depend only on allAssets and drops anything added
            // earlier through AddAsset.
            AllUsedAssets.Clear();
            foreach (var each in allAssets)
            {
                if (IsUsedAsset(each))
                {
                    AllUsedAssets.Add(each);
                }
            }
            //分类
            DistributeToCategory();
        }

        /// <summary>
        /// 分类
        /// </summary>
        public void DistributeToCategory()
        {
            // Rebuilds from scratch: each FileFilter gets a new list of the used assets that
            // contain its patterns. Dictionary.Add throws if two filters share a FileType. An
            // asset matching two patterns of one filter is added once per pattern, so the patterns
            // ".png" and "UI" both add "UI/a.png".
            categoryDic.Clear();
            foreach (var each in FileFilters)
            {
                List<string> assetList = new List<string>();
                foreach (var allAsset in AllUsedAssets)
                {
                    foreach (var filter in each.FilterLists)
                    {
                        if (allAsset.Contains(filter))
                        {
                            assetList.Add(allAsset);
                        }
                    }
                }
                categoryDic.Add(each.FileType, assetList);
            }


        }

        /// <summary>
        /// 判断资源是否在目录下
        /// </summary>
        /// <param name="assetPath"></param>
        /// <returns></returns>
        private bool IsUsedAsset(string assetPath)
        {
            // True when any pattern of any filter occurs as a substring of the path. The loops
            // visit every pattern either way, and with no filters nothing counts as used.
            bool result = false;
            foreach (var each in FileFilters)
            {
                foreach (var eachFile in each.FilterLists)
                {
                    if (assetPath.Contains(eachFile))
                    {
                        result = true;
                        continue;
                    }
                }
            }

            return result;
        }
    }

    [Serializable]
    public class FileFilter
    {
        public string Tag;
        public AssetType FileType;
        public List<string> FilterLists = new List<string>();

        /// <summary>
        /// Parameterless constructor for serialization; FilterLists keeps its empty default.
        /// </summary>
        public FileFilter()
        { }

        /// <summary>
        /// Stores the caller's list reference in place of the default, so later changes to that
        /// list show here. A null list leaves FilterLists null, and IsUsedAsset and
        /// DistributeToCategory then throw when they iterate it.
        /// </summary>
        public FileFilter(AssetType type, List<string> fileFilters)
        {
            this.FileType = type;
            FilterLists = fileFilters;
        }
    }
}
