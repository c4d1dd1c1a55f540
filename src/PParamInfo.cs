/*
 * Flattens user and role parameters into string-to-string maps for the platform layer.
 * PUserInfo.ToString places its own map under the user key and one map per PRoleInfo in a list
 * under the role key. It then encodes the whole table to JSON with MiniJSON.
 */
using System.Collections;
using System.Collections.Generic;

public abstract class PParamInfo
{
    /// <summary>
    /// Returns null unless a subclass overrides it, so callers working through the base type must
    /// handle null.
    /// </summary>
    public virtual Dictionary<string, string> GetMapJson()
    {
        return null;
    }
}

public class PUserInfo : PParamInfo
{
    public string UserName = string.Empty;
    public string AccountID = string.Empty;
    public string PID = string.Empty;
    public string PUID = string.Empty;
    public string ServerID = string.Empty;
    public string ServerName = string.Empty;
    public string MainRoleInfo = string.Empty;
    public string RoleId = string.Empty;
    public string RoleName = string.Empty;
    public string RoleLevel = string.Empty;
    public string PaymentString = string.Empty;
    public string Money = string.Empty;
    public string Group = string.Empty;
    public string VipLevel = string.Empty;
    public string IsFirstCreatRole = string.Empty;

    /// <summary>
    /// Only ToString reads this list, and it must not be null because its Count is read directly.
    /// </summary>
    public List<PRoleInfo> RoleInfoList = new List<PRoleInfo>();

    public override Dictionary<string, string> GetMapJson()
    {
        // Keys are fixed and distinct, so Add never throws. All keys are lowercase except
        // isFirstCreatRole, whose casing the receiver must match exactly.
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("accountid", AccountID);
        map.Add("username", UserName);
        map.Add("pid", PID);
        map.Add("puid", PUID);
        map.Add("serverid", ServerID);
        map.Add("servername", ServerName);
        map.Add("roleid", RoleId);
        map.Add("rolename", RoleName);
        map.Add("rolelevel", RoleLevel);
        map.Add("paymentstring", PaymentString);
        map.Add("money", Money);
        map.Add("group", Group);
        map.Add("viplevel", VipLevel);
        map.Add("isFirstCreatRole", IsFirstCreatRole);
        return map;
    }

    public override string ToString()
    {
        Hashtable hashTable = new Hashtable();
        ArrayList roleArray = new ArrayList();
        // Roles keep their list order in the array. An empty list yields an empty role array, and
        // a null entry would throw when GetMapJson is called on it.
        for (int i = 0; i < RoleInfoList.Count; i++)
        {
            PRoleInfo roleInfo = RoleInfoList[i];
            roleArray.Add(roleInfo.GetMapJson());
        }
        // Both entries go into a Hashtable, so their key order in the encoded text is not fixed.
        hashTable.Add("user", GetMapJson());
        hashTable.Add("role", roleArray);
        return MiniJSON.jsonEncode(hashTable);
    }
}

public class PRoleInfo : PParamInfo
{
    public string RoleID = string.Empty;
    public string RoleName = string.Empty;
    public string RoleLevel = string.Empty;

    public override Dictionary<string, string> GetMapJson()
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        map.Add("roleid", RoleID);
        map.Add("rolename", RoleName);
        map.Add("rolelevel", RoleLevel);
        return map;
    }
}
