/*
 * Guild definitions: an order of levels, a chapter item's costs in three tokens plus its unlock
 * condition, and the building that a stone donation targets.
 */
namespace Otome.SocialDatas
{
    public enum LevelType
    {
        Before = 0,
        Common = 1,
        Next = 2,
    }

    /// <summary>
    /// As a struct, each copy carries its own costs; all fields default to 0.
    /// </summary>
    public struct SociatyChapterExItemData
    {
        public int ItemId;
        public int Token1Cost;
        public int Token2Cost;
        public int Token3Cost;
        public int UnlockCondition;
    }

    public enum SociatyDonateStoneType
    {
        MallBuilding = 0,
        GoddessBuilding = 1,
    }
}
