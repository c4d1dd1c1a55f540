namespace OtomeVipData
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// VIP grades, one row per grade in rising order; NeedExp is the total VIP exp a grade needs.
    /// </summary>
    public class VipInfoDB : SingletonVirtualDataBase<VipInfoDB>
    {
        [SerializeField]
        [DbField(DbFieldType.List)]
        List<VipPrivilegeData> VipDatas = new List<VipPrivilegeData>();

        public int MinGrade
        {
            get { return VipDatas.Count > 0 ? VipDatas[0].VipGrade : 0; }
        }

        public int MaxGrade
        {
            get { return VipDatas.Count > 0 ? VipDatas[VipDatas.Count - 1].VipGrade : 0; }
        }

        protected override void ImportFinished()
        {
            VipDatas.Sort((a, b) => a.VipGrade - b.VipGrade);
        }

        /// <summary>
        /// Null for a grade the table doesn't hold.
        /// </summary>
        public VipPrivilegeData GetVipPrivilegeData(int vipGrade)
        {
            return VipDatas.Find(m => m.VipGrade == vipGrade);
        }

        public VipPrivilegeData GetNowVipPrivilegeData()
        {
            return GetVipPrivilegeData(GameMainController.Instance.MainActorAttr.VIPGrade);
        }

        /// <summary>
        /// The lowest grade whose friend limit is above limit, or null.
        /// </summary>
        public VipPrivilegeData GetNextFriendLimitBreakout(int limit)
        {
            return VipDatas.Find(m => m.FriendLimitCount > limit);
        }

        /// <summary>
        /// The lowest grade that meets the condition, or null.
        /// </summary>
        public VipPrivilegeData GetTargetConditionVipData(Predicate<VipPrivilegeData> condition)
        {
            return VipDatas.Find(condition);
        }

        public int GetGradeTotalExp(int vipGrade)
        {
            VipPrivilegeData data = GetVipPrivilegeData(vipGrade);
            return data != null ? data.NeedExp : 0;
        }

        /// <summary>
        /// totalExp is the exp the grade needs (past the top grade: the top grade's), nowExp the
        /// player's VIP exp.
        /// </summary>
        public void GetVipUpgradeInfo(int vipGrade, out int totalExp, out int nowExp)
        {
            totalExp = GetGradeTotalExp(Mathf.Min(vipGrade, MaxGrade));
            nowExp = GameMainController.Instance.MainActorAttr.VIPExp;
        }
    }

    [Serializable]
    public class VipPrivilegeData
    {
        public int VipGrade;
        public int NeedExp;
        public int AddBuyGoldTimes;
        public int AddBuyStaminaTimes;
        public int AddBuyPkTimes;
        public int AddBuyPrincessLevelEnterTimes;
        public int FriendLimitCount;
        public bool IsCanQuickPassLevel;
        public bool IsCanQuickPassSociatyMapLevel;
        /// <summary>
        /// One line per privilege.
        /// </summary>
        public List<string> Privileges = new List<string>();

        public string PrivilegeDes()
        {
            return string.Join("\n", Privileges.ToArray());
        }
    }
}
