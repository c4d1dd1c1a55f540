namespace Protocols
{
    public enum VipGiftBagType
    {
        /// <summary>
        /// Numbering starts at 1, so default(VipGiftBagType) is 0 and names no gift kind.
        /// </summary>
        DaysGiftBag = 1,//天礼包类型
        GradeGiftBag = 2,//等级礼包类型
        WeeksGiftBag = 3,//周礼包类型
    }
}
