/*
 * Holds the iOS recharge rules for this device: the device id fetched from the native SDK, a
 * device-wide switch, per-product states fed in from network data, and a check that combines them
 * to decide whether a product may be bought.
 */
using UnityEngine;
using System.Collections.Generic;

public class PPayBlacklistLogic
{

	public static string IosChannelID
	{
		get
		{
			return iosChannelID;
		}
	}

	private static string iosChannelID;

	public static void IOSGetChannelID()
	{
		Logger.Log("[Ios] start get channel id");
        iosChannelID = PIOSInterface.IOSStringCallStaticMethod("com.ixlefen.mmau2.SDKManager", "getDeviceId");
		Logger.Log(string.Format("[Ios] iosChannelID is {0}", iosChannelID));
	}

    static bool enableDeviceRecharge;
    static Dictionary<int, bool> rechargeStates;
    
    public static void IOSSerializeNetData(bool enable, Dictionary<int,bool> states)
    {
        enableDeviceRecharge = enable;
        // A null states map keeps the previous rules instead of clearing them.
        if (states != null)
        {
            rechargeStates = states;
        }

        Logger.Log("[Ios] Current device enableDeviceRecharge is {0}", enableDeviceRecharge);
        if (rechargeStates != null)
        {
            foreach (var item in rechargeStates)
            {
                Logger.Log("[Ios] Current device rechargeStates {0} is {1}", item.Key, item.Value);
            }
        }
    }

    /// <summary>
    /// Example: with recharge enabled and states {5: false}, product 5 is refused and product 6,
    /// which has no rule, is allowed; while the switch is false, including before any data arrives,
    /// every product is refused.
    /// </summary>
    public static bool IOSChackRecharge(int productId)
    {
        if (!enableDeviceRecharge)
        {
            return false;
        }
        //null代表没有规则，都可充
        if (rechargeStates == null)
        {
            return true;
        }

        //这个充值id找到了规则，返回是否可充
        if(rechargeStates.ContainsKey(productId))
        {
            return rechargeStates[productId];
        }
        //这个充值id没有找到对应的规则，默认可充
        else
        {
            return true;
        }
    }
}
