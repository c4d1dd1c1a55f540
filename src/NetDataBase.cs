/*
 * Base for a cached network data set that holds a server version string and is refilled from a
 * VersionProto.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using Protocols;

public abstract class NetDataBase
{
    public string Version;

    public void SerializerNetData(VersionProto netInfo, NetDataType dataType)
    {
        SerializerNetData(netInfo);
        SaveData(dataType);
    }

    public abstract void SerializerNetData(VersionProto info);

    public void SaveData(NetDataType type)
    {
    }

    public bool CheckIsNewVersion(string version)
    {
        // A null version counts as "0", so a server version "3" reads as new and a server version
        // "0" does not.
        if (Version == null)
        {
            Version = "0";
        }
        return !Version.Equals(version);
    }
}
