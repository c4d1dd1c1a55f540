/*
 * Defines the boyfriend character table and how each row maps to CSV columns. BoyFriendInfoDB
 * supplies header labels and delegates per-row reading to ProcessData, which builds one
 * BoyFriendInfo from a starting column. BoyFriendInfo reads its fixed fields in order, then hands
 * the shared column index by ref to its transform and BoyFriendMotion so they can consume
 * variable-length tails. Export writes the same layout back, and the database ends each row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoyFriendArchive
{
    public int ArchiveId;

    public string ArchiveName;

    public string[] ArchiveInfos;

    /// <summary>
    /// Layout is id, name, a count, then that many strings; a row with count 2 spans five columns.
    /// Because col is taken by value, the caller's index does not move.
    /// </summary>
    public void ImportData(CSVReader reader, int col)
    {
        ArchiveId = reader.GetInt(col++);
        ArchiveName = reader.GetString(col++);
        int arrayLen = reader.GetInt(col++);
        ArchiveInfos = new string[arrayLen];
        for (int i = 0; i < arrayLen; i++)
        {
            ArchiveInfos[i] = reader.GetString(col++);
        }
    }

    /// <summary>
    /// Writes the same layout ImportData reads but does not call EndRow, so the caller decides
    /// where the row ends.
    /// </summary>
    public void ExportData(CSVReader reader)
    {
        reader.AddColumn(ArchiveId);
        reader.AddColumn(ArchiveName, true);
        int count = ArchiveInfos.Length;
        reader.AddColumn(count);
        for (int i = 0; i < count; i++)
        {
            reader.AddColumn(ArchiveInfos[i], true);
        }
    }
}

public class BoyFriendInfoDB : AbsDatabase
{
    public List<BoyFriendInfo> BoyFriendInfos = new List<BoyFriendInfo>();

    /// <summary>
    /// Returns the first match by Id, or logs an error and returns null.
    /// </summary>
    public BoyFriendInfo GetBoyFriendInfoById(int id)
    {
        BoyFriendInfo info = BoyFriendInfos.Find(info1 => info1.Id == id);
        if (info == null)
        {
            Logger.LogError("Can't find BoyFriendInfo by Id=" + id);
        }
        return info;
    }

    /// <summary>
    /// The 27 entries line up one-to-one with the columns BoyFriendInfo.ExportData writes, with
    /// "..." standing for the repeated body/face pairs.
    /// </summary>
    public override string[] Comments
    {
        get
        {
            return new[] 
            {
                "#男友id",
                "解锁关卡",
                "男友姓名",
                "国家",
                "男友简介",
                "攻略难度",
                "造型图名称",
                "头像名称",
                "男友解锁头像名称",
                "打工头像名",
                "请求帮助提示文字",
                "打工结算提示文字",
                "喜欢反馈",
                "普通反馈",
                "位置x;y;z",
                "旋转x;y;z",
                "缩放x;y;z",
                "x轴向比例",
                "男友装备",
                "动作间隔时间",
                "动画控制器的名字",
                "动作数量",
                "身体动作1",
                "脸部动作1",
                "...",
                "身体动作n",
                "脸部动作n"
            };
        }
    }

    /// <summary>
    /// Same column order as Comments, here as field names.
    /// </summary>
    public override string[] Names
    {
        get
        {
            return new[] 
            {
                "Id",
                "UnlockRequirement",
                "Name",
                "Country",
                "BoyFriendIntro",
                "ConquerLevel",
                "PictureName",
                "PortraitName",
                "UnlockPicName",
                "JobPicName",
                "AskHelpTipe",
                "IncomeSettlementTips",
                "FeedbackLike",
                "FeedbackRegular",
                "Pos（x;y;z）",
                "Rotation（x;y;z）",
                "Scale（x;y;z）",
                "xAxialRatio",
                "Equips",
                "MotionInterval",
                "AniCtrlName",
                "MotionCount",
                "Body1",
                "Face1",
                "...",
                "BodyN",
                "FaceN"
            };
        }
    }

    // All Public Method
    public override void ExportData(CSVReader reader)
    {
        if (reader != null)
        {
            base.ExportData(reader);
            foreach (BoyFriendInfo info in BoyFriendInfos)
            {
                info.ExportData(reader);
                // BoyFriendInfo.ExportData never ends its own row, so the row is closed here after
                // each entry.
                reader.EndRow();
            }
        }
        else
        {
            Logger.LogError("Parameter 'reader' is null.");
        }
    }

    public override void ImportData(CSVReader reader)
    {
        if (reader != null)
        {
            // Cleared before the base import so that reloading does not duplicate entries.
            BoyFriendInfos.Clear();
            base.ImportData(reader);
        }
        else
        {
            Logger.LogError("Parameter 'reader' is null.");
        }
    }

    /// <summary>
    /// Builds one BoyFriendInfo from the current row, beginning at col, and appends it to
    /// BoyFriendInfos.
    /// </summary>
    protected override void ProcessData(CSVReader reader, int col)
    {
        BoyFriendInfo info = new BoyFriendInfo();
        info.ImportData(reader, col);
        BoyFriendInfos.Add(info);
    }
}

/// <summary>
/// 保存男友动作数据
/// </summary>
[Serializable]
public class BoyFriendMotion
{
    public float MotionInterval;
    public string AniCtrlName;
    public List<AnimData> AnimDatas = new List<AnimData>();
    
    /// <summary>
    /// col is passed by ref because the animation list has variable length: with count 3, this call
    /// consumes 3 + 2×3 = 9 columns and leaves col just past them. Entries are appended to
    /// AnimDatas, so a fresh BoyFriendMotion is expected.
    /// </summary>
    public void ImportData(CSVReader reader, ref int col)
    {
        MotionInterval = reader.GetFloat(col++);
        AniCtrlName = reader.GetString(col++);
        int count = reader.GetInt(col++);//动画数
        AnimData data = null;
        for (int i = 0; i < count; i++)
        {
            data = new AnimData();
            data.BodyAnimName = reader.GetString(col++);
            data.FaceAnimName = reader.GetString(col++);
            AnimDatas.Add(data);
        }
    }    
}

[Serializable]
public class BoyFriendInfo
{
    public int Id;
    public string UnlockRequirement;
    public string Name;
    public string Country;
    public string BoyFriendIntro;
    /// <summary>
    /// Range only limits the inspector slider; ImportData does not check it.
    /// </summary>
    [Range(1, 10)]
    public Byte ConquerLevel;
    public string PictureName;
    public string PortraitName;
    public string UnlockPicName;
    public string JobPicName;
    public string AskHelpTipe;
    public string IncomeSettlementTips;
    public string FeedbackLike;
    public string FeedBackRegular;

    public SerializeTransform TransPos = new SerializeTransform();

    [Range(0.0f, 1.0f)]
    public float XAxialRatio;

    public string[] Equips;

    public BoyFriendMotion Motion = new BoyFriendMotion();

    // All Public Method
    public string GetUnlockLevel()
    {
        int UnlockRequirementValue = 0;
        if (int.TryParse(UnlockRequirement, out UnlockRequirementValue))
        {
            int[] nums = null;
            if (UnlockRequirement.Length == 6)
            {
                nums = new int[2];
                nums[0] = UnlockRequirementValue / 1000;
                nums[1] = UnlockRequirementValue - nums[0] * 1000 - 100;
                nums[0] -= 99;
            }
            else if (UnlockRequirement.Length == 8)
            {
                nums = new int[3];
                nums[0] = (UnlockRequirementValue / 100000);
                nums[1] = (UnlockRequirementValue - nums[0] * 100000) / 100;
                nums[2] = UnlockRequirementValue % 100;
                nums[0] -= 99;
                nums[1] -= 100;
            }
            if (nums != null)
            {
                string[] tmpStrs = new string[nums.Length];
                for (int j = 0; j < nums.Length; j++)
                {
                    tmpStrs[j] = nums[j].ToString();
                }
                return string.Join("-", tmpStrs);
            }
        }
        return null;
    }

    /// <summary>
    /// Locked adds "-grey", Unlock returns the bare name, and every other state adds "-ying".
    /// </summary>
    public string GetPortraitName(EObjectLockState lockState)
    {
        switch (lockState)
        {
            case EObjectLockState.Locked:
                {
                    return PortraitName + "-grey";
                }
            case EObjectLockState.Unlock:
                {
                    return PortraitName;
                }
            default:
                {
                    return PortraitName + "-ying";
                }
        }
    }

    /// <summary>
    /// Same scheme as GetPortraitName, but every state other than Locked and Unlock adds "-shadow".
    /// </summary>
    public string GetPicName(EObjectLockState lockState)
    {
        switch (lockState)
        {
            case EObjectLockState.Locked:
                {
                    return PictureName + "-grey";
                }
            case EObjectLockState.Unlock:
                {
                    return PictureName;
                }
            default:
                {
                    return PictureName + "-shadow";
                }
        }
    }

    #region  Export

    /// <summary>
    /// col is a local copy here, but TransPos and Motion take it by ref so each continues where the
    /// previous one stopped.
    /// </summary>
    public void ImportData(CSVReader reader, int col)
    {
        Id = reader.GetInt(col++);
        UnlockRequirement = reader.GetString(col++);
        Name = reader.GetString(col++);
        Country = reader.GetString(col++);
        BoyFriendIntro = reader.GetString(col++);
        // Byte.Parse throws on text that is not a whole number from 0 to 255, which stops the
        // import of this row.
        ConquerLevel = Byte.Parse(reader.GetString(col++));
        PictureName = reader.GetString(col++);
        PortraitName = reader.GetString(col++);
        UnlockPicName = reader.GetString(col++);
        JobPicName = reader.GetString(col++);
        AskHelpTipe = reader.GetString(col++);
        IncomeSettlementTips = reader.GetString(col++);
        FeedbackLike = reader.GetString(col++);
        FeedBackRegular = reader.GetString(col++);

        TransPos.ImportData(reader, ref col);

        XAxialRatio = reader.GetFloat(col++);

        string equipStr = reader.GetString(col++);
        // Split on an empty cell yields one empty string, not an empty array; ExportData joins
        // with the same ';' separator so the value round-trips.
        Equips = equipStr.Split(';');
        Motion.ImportData(reader, ref col);
    }

    /// <summary>
    /// Motion is written last, in the same layout that BoyFriendMotion.ImportData reads.
    /// </summary>
    public void ExportData(CSVReader reader)
    {
        reader.AddColumn(Id);
        reader.AddColumn(UnlockRequirement, true);
        reader.AddColumn(Name, true);
        reader.AddColumn(Country, true);
        reader.AddColumn(BoyFriendIntro, true);
        // Written as text so that ImportData's Byte.Parse reads it back.
        reader.AddColumn(ConquerLevel.ToString(), true);
        reader.AddColumn(PictureName, true);
        reader.AddColumn(PortraitName, true);
        reader.AddColumn(UnlockPicName, true);
        reader.AddColumn(JobPicName, true);
        reader.AddColumn(AskHelpTipe, true);
        reader.AddColumn(IncomeSettlementTips, true);
        reader.AddColumn(FeedbackLike, true);
        reader.AddColumn(FeedBackRegular, true);
        TransPos.ExportData(reader);
        reader.AddColumn(XAxialRatio);
        reader.AddColumn(string.Join(";", new List<string>(Equips).ToArray()), true);
        reader.AddColumn(Motion.MotionInterval);
        reader.AddColumn(Motion.AniCtrlName, true);
        reader.AddColumn(Motion.AnimDatas.Count);
        foreach (AnimData data in Motion.AnimDatas)
        {
            reader.AddColumn(data.BodyAnimName, true);
            reader.AddColumn(data.FaceAnimName, true);
        }
    }
    #endregion
}
