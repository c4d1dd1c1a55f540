/*
 * Turns a clicked manufacture system name into the scene it leads to, exposed through EnterSystem,
 * and reports the click to the server as a statistic.
 */
using UnityEngine;
using Protocols;

public class UIHallManufacture : MonoBehaviour {

    /// <summary>
    /// 切换系统
    /// </summary>
    public GameScene EnterSystem { get; private set; }

    /// <summary>
    /// 制作系统点击
    /// </summary>
    /// <param name="sysName"></param>
    public void OnManufactureSystemClik(string sysName)
    {
        // Null or empty names are ignored, and "Compound" and "Benison" only show the StayTuned
        // tip without sending anything.
        if (!string.IsNullOrEmpty(sysName))
        {
            if (sysName == "Compound" || sysName == "Benison")
            {
                TipsManager.Instance.ShowSmallTips(GameConstDB.Instance.GetConstByKey("StayTuned"));
            }
            else
            {
                NetworkLogic.SendProto(new ManufactureInfoReq(), false);
                // Enum.Parse here is case-sensitive and throws for a name that is not a
                // ManufactureType member; by then ManufactureInfoReq has already been sent.
                ManufactureType type = (ManufactureType)System.Enum.Parse(typeof(ManufactureType), sysName);
                AllStatisticsReq req = new AllStatisticsReq();
                switch (type)
                {
                    case ManufactureType.Evolution:
                        EnterSystem = GameScene.Evolution;
                        req.request = AllStatistics.ClickEvolve;
                        break;
                    case ManufactureType.Manufacture:
                        EnterSystem = GameScene.ClothManufacture;
                        req.request = AllStatistics.ClickMake;
                        break;
                    case ManufactureType.Coloration:
                        EnterSystem = GameScene.ClothColouration;
                        req.request = AllStatistics.ClickDye;
                        break;
                    // Any other parsed type sets EnterSystem to None, and the statistics request
                    // is still sent with its request field untouched.
                    default:
                        {
                            EnterSystem = GameScene.None;
                            break;
                        }
                }
                NetworkLogic.SendProto(req, false);
            }
        }
    }
}
