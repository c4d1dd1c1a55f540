/*
 * Keeps one data object for each NetDataType, loaded from an XML file at start and refreshed from
 * the server on request. Start registers the set, using fresh instances where nothing loads, and
 * when Enable is set and the interval is nonzero it starts a repeating timer that calls SaveData
 * on every entry. SendNetDataRequest sends the held version with the type name as its tag and
 * stores a callback. OnGetVersionData matches the reply's tag back to the type, refills the object
 * when the version differs, and then runs that callback. All static entry points go through the
 * instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocols;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class NetDataManager : NetworkBehaviour
{
    /// <summary>
    /// Static members other than Reset and SaveAllNetDatas' caller dereference this without a
    /// check, so Awake must have run before they are used.
    /// </summary>
    private static NetDataManager instance;
    public bool Enable;
    /// <summary>
    /// Minutes between periodic saves; 0 turns the timer off.
    /// </summary>
    public int SaveCacheDataInterval = 1;

    private Dictionary<NetDataType, NetDataBase> mNetDatas = new Dictionary<NetDataType, NetDataBase>();
    /// <summary>
    /// Holds at most one callback per type; a later request for the same type replaces the earlier
    /// one.
    /// </summary>
    private Dictionary<NetDataType, Action> netDataCallbacks = new Dictionary<NetDataType, Action>();


    /// <summary>
    /// Rebuilds every entry from disk, so in-memory changes that were not saved are replaced.
    /// </summary>
    public static void Reset()
    {
        if (null == instance) { return; }
        instance.RegistNetDatas();
    }
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RegistNetDatas();
        // Runs after registration so the timer never fires over an empty dictionary.
        OpenCacheNetData();
    }

    void OpenCacheNetData()
    {
        if(!Enable)
        {
            return;
        }
        if (SaveCacheDataInterval == 0)
        {
            return;
        }
        // Worked example: the default 1 gives a first save after 60 seconds and then one every 60
        // seconds; 5 gives 300 seconds.
        float nb = SaveCacheDataInterval * 60f;//分钟转化为秒
        // Drops any earlier schedule so that calling this again does not stack a second repeating
        // timer.
        CancelInvoke("SaveAllNetDatas");
        InvokeRepeating("SaveAllNetDatas", nb, nb);
    }

    void RegistNetDatas()
    {
        // Clearing first lets Reset call this again without Add throwing on duplicate keys.
        mNetDatas.Clear();

        foreach (NetDataType type in Enum.GetValues(typeof(NetDataType)))
        {
            mNetDatas.Add(type, CreateObject(type));
        }

        AddNetworkHandler(ProtoID.CMD_GET_VERSIONDATA_RSP, OnGetVersionData);
    }

    private NetDataBase CreateObject(NetDataType type)
    {
        // When disabled, the cache folder is deleted before each load, so DeserializeObject finds
        // no file and every type starts as a new instance.
        if (!Enable)
        {
            NetDataTools.DeleteLocalDatas();
        }
        NetDataBase dataBase = null;
        // An enum value with no case here returns null, and that null is what gets stored for it.
        switch (type)
        {
            case NetDataType.PKRank:
                dataBase = DeserializeObject<PKRankNetData>(type);
                if (dataBase == null)
                {
                    dataBase = new PKRankNetData();
                }
                break;
            case NetDataType.Match:
                dataBase = DeserializeObject<MatchRankNetData>(type);
                if (dataBase == null)
                {
                    dataBase = new MatchRankNetData();
                }
                break;
            case NetDataType.BoyFriend:
                dataBase = DeserializeObject<BoyFriendNetworkDB>(type);
                if (dataBase == null)
                {
                    dataBase = new BoyFriendNetworkDB();
                }
                break;
            case NetDataType.Package:
                dataBase = DeserializeObject<PackageNetData>(type);
                if (dataBase == null)
                {
                    dataBase = new PackageNetData();
                }
                break;
        }
        return dataBase;
    }

    public static void AddNetData(NetDataType type)
    {
        // Does nothing if the type is already present, so an existing object is never replaced.
        if (!instance.mNetDatas.ContainsKey(type))
            instance.mNetDatas.Add(type, instance.CreateObject(type));
    }

    /// <summary>
    /// 反序列化对象
    /// </summary>
    /// <param name='type'>
    /// Type.
    /// </param>
    private T DeserializeObject<T>(NetDataType type) where T : NetDataBase
    {
        // The file name is the enum name, so Match is read from the folder path plus "Match.xml".
        string saveFileName = type.ToString();
        object obj = null;
        string savePath = NetDataTools.GetFilePath(saveFileName);

        if (File.Exists(savePath))
        {
            try
            {

                using (StreamReader reader = new StreamReader(savePath))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // With no resolver, the reader fetches no external resources referenced by the
                    // XML.
                    settings.XmlResolver = null;
                    using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                    {
                        XmlSerializer formatter = new XmlSerializer(typeof(T));
                        obj = formatter.Deserialize(xmlReader);
                    }
                }
            }
            catch (Exception ex)
            {
                // A read or parse failure is logged and yields null, and CreateObject then falls
                // back to a new instance.
                Logger.LogException(ex);
            }
        }
        // A missing file leaves obj null, and an object of another type also becomes null through
        // the as cast.
        return obj as T;
    }

    public static T GetNetDatas<T>(NetDataType type) where T : NetDataBase
    {
        // Gives null both when the type is absent and when the stored object is not a T.
        return GetNetDatas(type) as T;
    }

    public static NetDataBase GetNetDatas(NetDataType type)
    {
        NetDataBase data = null;
        instance.mNetDatas.TryGetValue(type, out data);
        return data;
    }

    public static void RemoveNetData<T>(NetDataType type)
    {
        if (instance.mNetDatas.ContainsKey(type))
        {
            instance.mNetDatas.Remove(type);
        }
    }

    public static void SaveAllNetDatas()
    {
        foreach (KeyValuePair<NetDataType, NetDataBase> net in instance.mNetDatas)
        {
            net.Value.SaveData(net.Key);
        }
        Logger.Log("Net data saved !");
    }

    /// <summary>
    /// The reply arrives later through OnGetVersionData; onResponse is only stored here and is not
    /// called.
    /// </summary>
    public static void SendNetDataRequest(NetDataType dataType, Action onResponse)
    {
        NetDataBase data = GetNetDatas(dataType);
        if (data != null)
        {
            GetVersionDataReq proto = new GetVersionDataReq();
            // The tag is the enum name, which OnGetVersionData parses back into the type.
            proto.tag = dataType.ToString();
            proto.version = data.Version;
            NetworkLogic.SendProto(proto, false);
            if (!instance.netDataCallbacks.ContainsKey(dataType))
            {
                instance.netDataCallbacks.Add(dataType, onResponse);
            }
            else
            {
                instance.netDataCallbacks[dataType] = onResponse;
            }
        }
        else
        {
            Logger.LogError("Net data is null .");
        }
    }

    private void OnGetVersionData(Protocol proto)
    {
        GetVersionDataRsp rsp = proto.GetBody() as GetVersionDataRsp;
        if (rsp != null)
        {
            NetDataType type = (NetDataType)Enum.Parse(typeof(NetDataType), rsp.tag);
            NetDataBase data = GetNetDatas(type);
            // The object is refilled only when the reply's version differs from the held one, but
            // the callback below runs in both cases.
            if (data != null && data.CheckIsNewVersion(rsp.version))
            {
                data.SerializerNetData(rsp.data, type);
            }
            Action action = null;
            // The callback is left in the table after it runs, so a later reply for the same type
            // calls it again.
            if (netDataCallbacks.TryGetValue(type, out action) && action != null)
            {
                action();
            }
        }
    }
}
