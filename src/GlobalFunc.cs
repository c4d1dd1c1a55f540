using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Protocols;
using UnityEngine;

/// <summary>
/// Helpers shared by the whole client: argument and field checks, callbacks, table string
/// parsing, token and bag checks, and small transform/UI utilities.
/// </summary>
public static class GlobalFunc
{
    #region Checks and callbacks

    /// <summary>
    /// False (with an error naming tag and the position) when one of fields is null or a destroyed
    /// Unity object.
    /// </summary>
    public static bool CheckField(string tag, params object[] fields)
    {
        if (fields == null)
        {
            Logger.LogError("[{0}] field is null.", tag);
            return false;
        }
        for (int i = 0; i < fields.Length; ++i)
        {
            UnityEngine.Object unityObj = fields[i] as UnityEngine.Object;
            if (fields[i] == null || (!ReferenceEquals(unityObj, null) && unityObj == null))
            {
                Logger.LogError("[{0}] field {1} is null.", tag, i);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The element at index when it is a T, else T's default.
    /// </summary>
    public static T ArgsParse<T>(int index, object[] args)
    {
        if (args == null || index < 0 || index >= args.Length || !(args[index] is T))
        {
            return default(T);
        }
        return (T)args[index];
    }

    /// <summary>
    /// Whether the screen was opened from an item's source link (its args carry the source).
    /// </summary>
    public static bool IsEnterBySource(object[] args)
    {
        return ArgsParse<ItemSourceInfo>(0, args) != null;
    }

    public static void InvokeCallback(this Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }

    public static void InvokeCallback<T>(this Action<T> callback, T arg)
    {
        if (callback != null)
        {
            callback(arg);
        }
    }

    public static void InvokeDelegate(Action handler)
    {
        InvokeCallback(handler);
    }

    public static void InvokeDelegate<T>(Action<T> handler, T arg)
    {
        InvokeCallback(handler, arg);
    }

    public static void InvokeDelegate<T1, T2>(Action<T1, T2> handler, T1 arg1, T2 arg2)
    {
        if (handler != null)
        {
            handler(arg1, arg2);
        }
    }

    public static T ListFirstOrDefalut<T>(List<T> list)
    {
        return list == null || list.Count == 0 ? default(T) : list[0];
    }

    #endregion

    #region Tips

    /// <summary>
    /// A small tip for a server error: the GameConstDB text keyed by the error's name.
    /// </summary>
    public static void ShowNetworkError(Error.ErrorID error)
    {
        if (error == Error.ErrorID.Success)
        {
            return;
        }
        Logger.LogWarning("Server error {0}", error);
        StaticSmallTips(error.ToString());
    }

    /// <summary>
    /// A small tip with the GameConstDB text of key.
    /// </summary>
    public static void StaticSmallTips(string key)
    {
        TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey(key));
    }

    #endregion

    #region Tokens

    /// <summary>
    /// How much of a token the role holds (its attribute); items and unknown kinds give 0.
    /// </summary>
    public static int GetTokenCount(RewardType type)
    {
        string attrKey = GetTokenAttrKey(type);
        if (attrKey == null || GameMainController.Instance == null || GameMainController.Instance.MainActorAttr == null)
        {
            return 0;
        }
        return GameMainController.Instance.MainActorAttr.GetAttr<int>(attrKey);
    }

    public static bool CheckTokenBalance(RewardType type, int cost)
    {
        return GetTokenCount(type) >= cost;
    }

    /// <summary>
    /// CheckTokenBalance that also tells the player (DoTokenNotEnough) when it fails.
    /// </summary>
    public static bool CheckIsTokenEnough(RewardType type, int cost)
    {
        if (CheckTokenBalance(type, cost))
        {
            return true;
        }
        DoTokenNotEnough(type);
        return false;
    }

    /// <summary>
    /// Too few diamonds offers the recharge panel (a plain tip while recharge is shielded); too
    /// little gold or stamina opens the buy-with-diamonds tip; anything else is a small tip.
    /// </summary>
    public static void DoTokenNotEnough(RewardType type)
    {
        switch (type)
        {
            case RewardType.Diamond:
                if (SystemShield.CheckMoudleIsShield(GameMoudle.Recharge))
                {
                    StaticSmallTips("DiamondNotEnough");
                }
                else
                {
                    TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("NotEnoughDiamondsBuy"),
                        () => { UIPayCtrl.ShowPayInfoPanel(null); }, null);
                }
                break;
            case RewardType.Gold:
            case RewardType.Stamina:
                TipsManager.Instance.ShowBugGoldTips(type);
                break;
            default:
                TipsManager.Instance.ShowSmallTips(TokenNotEnoughDes(type));
                break;
        }
    }

    public static string TokenNotEnoughDes(RewardType type)
    {
        switch (type)
        {
            case RewardType.Diamond:
                return GameConstDB.Instance.GetConstByKey("NotEnoughDiamond");
            case RewardType.Gold:
                return GameConstDB.Instance.GetConstByKey("NotEnoughGold");
            case RewardType.Stamina:
                return GameConstDB.Instance.GetConstByKey("NotEnoughStamina");
            case RewardType.PKPoint:
                return GameConstDB.Instance.GetConstByKey("NotEnoughPkPoint");
            default:
                return GameConstDB.Instance.GetConstByKey("TokenNotEnough");
        }
    }

    /// <summary>
    /// The token's display name (PKPoint is keyed "PKToken", the rest by their own name).
    /// </summary>
    public static string GetShowText(RewardType type)
    {
        return GameConstDB.Instance.GetConstByKey(type == RewardType.PKPoint ? "PKToken" : type.ToString());
    }

    private static string GetTokenAttrKey(RewardType type)
    {
        switch (type)
        {
            case RewardType.Item:
                return null;
            case RewardType.Exp:
                return "Experience";
            case RewardType.PKPoint:
                return "PkPoint";
            case RewardType.FourClove:
                return "TreasureBoxToken";
            case RewardType.FourCloveFragment:
                return "TreasureBoxTokenFragment";
            case RewardType.Crown:
                return "TreasureCrown";
            case RewardType.Grade:
                return "Level";
            default:
                return type.ToString();
        }
    }

    public static RewardItem CreateRewardItem(RewardType type, int value, int count)
    {
        RewardItem item = new RewardItem();
        item.type = type;
        item.value = value;
        item.count = count;
        return item;
    }

    /// <summary>
    /// Both lists in one; rewards of the same kind and value are merged by adding their counts.
    /// </summary>
    public static List<RewardItem> CombineReward(List<RewardItem> first, List<RewardItem> second)
    {
        List<RewardItem> result = new List<RewardItem>();
        foreach (List<RewardItem> list in new List<RewardItem>[] { first, second })
        {
            if (list == null)
            {
                continue;
            }
            foreach (RewardItem item in list)
            {
                RewardItem same = result.Find(r => r.type == item.type && r.value == item.value);
                if (same != null)
                {
                    same.count += item.count;
                }
                else
                {
                    result.Add(CreateRewardItem(item.type, item.value, item.count));
                }
            }
        }
        return result;
    }

    #endregion

    #region Bag and clothes

    private static PackageNetData Package
    {
        get { return GameMainController.Instance != null ? GameMainController.Instance.GetPackageNetData : null; }
    }

    public static bool OwnItem(int itemId)
    {
        PackageNetData package = Package;
        return package != null && package.OwnedItem(itemId);
    }

    public static bool IsNewItem(int itemId)
    {
        PackageNetData package = Package;
        return package != null && package.IsNewItem(itemId);
    }

    /// <summary>
    /// The item is no longer (or not yet) in the bag.
    /// </summary>
    public static bool ItemIsLost(int itemId)
    {
        return !OwnItem(itemId);
    }

    private static bool HasMaterials(List<MaterialEntry> materials)
    {
        if (materials == null)
        {
            return true;
        }
        foreach (MaterialEntry entry in materials)
        {
            Item item = Package != null ? Package.GetItemById(entry.ItemId) : null;
            if (item == null || item.Count < entry.Count)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The drawing paper is owned and the gold and materials suffice.
    /// </summary>
    public static bool CheckCanMake(MakeData data)
    {
        return OwnItem(data.DrawingPaperId) && CheckTokenBalance(RewardType.Gold, data.ConsumeGold) && HasMaterials(data.Materials);
    }

    /// <summary>
    /// Sort priority of a dye recipe: 2 when it can be dyed now (dye, one of the materials and
    /// gold), 1 when a material is owned, else 0.
    /// </summary>
    public static int CheckDyePRI(ColorationData data)
    {
        bool hasMaterial = OwnItem(data.Material1Id) || OwnItem(data.Material2Id);
        if (!hasMaterial)
        {
            return 0;
        }
        Item dye = Package != null ? Package.GetItemById(data.ProductDyeId) : null;
        bool hasDye = data.DyeCount <= 0 || (dye != null && dye.Count >= data.DyeCount);
        return hasDye && CheckTokenBalance(RewardType.Gold, data.CostGold) ? 2 : 1;
    }

    /// <summary>
    /// Sort priority of an evolution: 2 when a lower level is owned and gold and materials
    /// suffice, 1 when only a lower level is owned, else 0.
    /// </summary>
    public static int CheckEvolutionPRI(EvolutionData data)
    {
        if (!OwnItem(data.EvolveItem1) && !OwnItem(data.EvolveItem2))
        {
            return 0;
        }
        return CheckTokenBalance(RewardType.Gold, data.CostGold) && HasMaterials(data.Materials) ? 2 : 1;
    }

    public static FittingItemInfo GetFittingInfo(ItemData itemData)
    {
        return itemData == null ? null : new FittingItemInfo(itemData.id);
    }

    /// <summary>
    /// Item ids to an outfit by slot; unknown ids are skipped, a later id wins its slot.
    /// </summary>
    public static Dictionary<ItemType, FittingItemInfo> TranslateToDressDic(List<int> itemIds)
    {
        Dictionary<ItemType, FittingItemInfo> dic = new Dictionary<ItemType, FittingItemInfo>();
        if (itemIds == null)
        {
            return dic;
        }
        foreach (int id in itemIds)
        {
            FittingItemInfo info = GetFittingInfo(ItemDB.Instance.GetItemById(id));
            if (info != null)
            {
                dic[info.type] = info;
            }
        }
        return dic;
    }

    /// <summary>
    /// Fills the slots left empty (for example by lost items) with the default clothes; a dress
    /// keeps coat and pants empty.
    /// </summary>
    public static Dictionary<ItemType, FittingItemInfo> LostItemAddDefaultCloths(Dictionary<ItemType, FittingItemInfo> cloths)
    {
        bool hasDress = cloths.ContainsKey(ItemType.Dress) && cloths[ItemType.Dress] != null;
        foreach (DefaultDressData data in SingletonVirtualDataBase<DefaultEquipDB>.Instance.DefaultCloths)
        {
            FittingItemInfo info;
            if (cloths.TryGetValue(data.Type, out info) && info != null)
            {
                continue;
            }
            if (hasDress && (data.Type == ItemType.Coat || data.Type == ItemType.Pants))
            {
                continue;
            }
            cloths[data.Type] = new FittingItemInfo(data.ItemId);
        }
        return cloths;
    }

    #endregion

    #region Strings and numbers

    /// <summary>
    /// Splits a table cell ("1;2;3") into values; enums parse by name or number.
    /// </summary>
    public static T[] GetDatasFromSemicolonStr<T>(this string str, StringSplitOptions options = StringSplitOptions.RemoveEmptyEntries, char separator = ';')
    {
        if (string.IsNullOrEmpty(str))
        {
            return new T[0];
        }
        string[] parts = str.Split(new char[] { separator }, options);
        T[] datas = new T[parts.Length];
        for (int i = 0; i < parts.Length; ++i)
        {
            string part = parts[i].Trim();
            if (typeof(T).IsEnum)
            {
                datas[i] = (T)Enum.Parse(typeof(T), part);
            }
            else
            {
                datas[i] = (T)Convert.ChangeType(part, typeof(T), CultureInfo.InvariantCulture);
            }
        }
        return datas;
    }

    /// <summary>
    /// Two digits for clock fields: 5 gives "05".
    /// </summary>
    public static string TimeConversion(int value)
    {
        return value.ToString("00");
    }

    private const string ChineseDigits = "零一二三四五六七八九";

    /// <summary>
    /// A number below 100 in Chinese numerals (10 is 十, 21 is 二十一); larger ones stay digits.
    /// </summary>
    public static string GetChinesNumber(int value)
    {
        if (value < 0 || value >= 100)
        {
            return value.ToString();
        }
        if (value < 10)
        {
            return ChineseDigits[value].ToString();
        }
        string tens = value / 10 == 1 ? string.Empty : ChineseDigits[value / 10].ToString();
        string ones = value % 10 == 0 ? string.Empty : ChineseDigits[value % 10].ToString();
        return tens + "十" + ones;
    }

    public static int CountChinese(string str)
    {
        int count = 0;
        foreach (char c in str)
        {
            if (c >= 0x4e00 && c <= 0x9fa5)
            {
                ++count;
            }
        }
        return count;
    }

    public static string GetChineseStyle(EItemNomarlStyle style)
    {
        return GameConstDB.Instance.GetConstByKey(style.ToString());
    }

    public static bool IsOneDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    /// <summary>
    /// Where value lies between from and to, projected on that segment and clamped to 0..1.
    /// </summary>
    public static float InverseLerp(Vector3 from, Vector3 to, Vector3 value)
    {
        Vector3 segment = to - from;
        float lengthSqr = segment.sqrMagnitude;
        if (lengthSqr <= 0f)
        {
            return 0f;
        }
        return Mathf.Clamp01(Vector3.Dot(value - from, segment) / lengthSqr);
    }

    /// <summary>
    /// json["node"]["key"] as text, or null.
    /// </summary>
    public static string GetJsonValue(string json, string node, string key)
    {
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        Hashtable root = MiniJSON.jsonDecode(json) as Hashtable;
        Hashtable values = root != null ? root[node] as Hashtable : null;
        object value = values != null ? values[key] : null;
        return value != null ? value.ToString() : null;
    }

    public static GameMoudle GetGameMoudleBySourcePath(SourcePath path)
    {
        switch (path)
        {
            case SourcePath.Mall:
                return GameMoudle.Mall;
            case SourcePath.TreasureBoxMall:
                return GameMoudle.MysteryMall;
            case SourcePath.MatchMall:
            case SourcePath.Match:
                return GameMoudle.Match;
            case SourcePath.SelectionCompetition:
                return GameMoudle.Election;
            case SourcePath.TreasureBox:
                return GameMoudle.TreasureBox;
            case SourcePath.Evolution:
                return GameMoudle.Evolution;
            case SourcePath.ClothManufacture:
                return GameMoudle.Make;
            case SourcePath.ClothColouration:
                return GameMoudle.Colouration;
            case SourcePath.Achievement:
                return GameMoudle.Achievement;
            case SourcePath.Sociaty:
                return GameMoudle.Guild;
            case SourcePath.VIPLevel:
            case SourcePath.VIPDay:
            case SourcePath.VIPWeek:
                return GameMoudle.Vip;
            case SourcePath.FirstRecharge:
            case SourcePath.AddRecharge:
                return GameMoudle.Recharge;
            default:
                return GameMoudle.MoudleNull;
        }
    }

    #endregion

    #region Objects and UI

    public static void ResetTransform(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    public static void HideGameObject(Component comp)
    {
        if (comp != null)
        {
            comp.gameObject.SetActive(false);
        }
    }

    public static void SetLayerRecursion(GameObject go, string layerName)
    {
        int layer = LayerMask.NameToLayer(layerName);
        if (go == null || layer < 0)
        {
            return;
        }
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayerRecursion(child.gameObject, layerName);
        }
    }

    /// <summary>
    /// A pulsing scale tween on go (created if missing); the caller switches it on and off.
    /// </summary>
    public static TweenScale ShowScaleEffect(GameObject go)
    {
        TweenScale tween = go.GetComponent<TweenScale>();
        if (tween == null)
        {
            tween = go.AddComponent<TweenScale>();
        }
        tween.from = Vector3.one;
        tween.to = Vector3.one * 1.1f;
        tween.style = UITweener.Style.PingPong;
        tween.duration = 0.5f;
        return tween;
    }

    /// <summary>
    /// Shows level stars (all of them in the best sprite when level goes past the star count).
    /// </summary>
    public static void ShowStar(int level, UIGrid grid, UISprite[] stars, string normalSprite, string bestSprite)
    {
        string sprite = level > stars.Length ? bestSprite : normalSprite;
        for (int i = 0; i < stars.Length; ++i)
        {
            stars[i].gameObject.SetActive(i < level);
            stars[i].spriteName = sprite;
        }
    }

    /// <summary>
    /// An inactive object from cache, or a new copy of prefab added to it; returned active.
    /// </summary>
    public static GameObject GetCachedItem(GameObject prefab, List<GameObject> cache)
    {
        GameObject item = cache.Find(go => go != null && !go.activeSelf);
        if (item == null)
        {
            item = UnityEngine.Object.Instantiate(prefab);
            cache.Add(item);
        }
        item.SetActive(true);
        return item;
    }

    public static RankUpController GetRankUpCtrl(Transform parent)
    {
        RankUpController ctrl = ResourceMgr.LoadAsset<RankUpController>(AssetManage.AssetType.Prefab, "RankUp");
        if (ctrl != null)
        {
            ctrl.transform.parent = parent;
            ResetTransform(ctrl.transform);
        }
        return ctrl;
    }

    /// <summary>
    /// A camera over uiCamera that draws only the "Effect" layer inside the panel's area, so
    /// particle effects show above the panel's widgets.
    /// </summary>
    public static Camera GetNewEffectCamera(Camera uiCamera, UIPanel panel)
    {
        if (uiCamera == null || panel == null)
        {
            return null;
        }
        GameObject go = new GameObject("EffectCamera");
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = uiCamera.orthographic;
        camera.orthographicSize = uiCamera.orthographicSize;
        camera.depth = uiCamera.depth + 1;
        camera.clearFlags = CameraClearFlags.Depth;
        camera.cullingMask = 1 << LayerMask.NameToLayer("Effect");
        go.transform.position = uiCamera.transform.position;
        go.transform.rotation = uiCamera.transform.rotation;
        Vector3[] corners = panel.worldCorners;
        Vector3 min = uiCamera.WorldToViewportPoint(corners[0]);
        Vector3 max = uiCamera.WorldToViewportPoint(corners[2]);
        camera.rect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        return camera;
    }

    #endregion
}
