/*
 * Holds resource folder names and file locations as constants and static strings. Several are
 * built by joining other fields or Application.dataPath, which is read when the class's static
 * fields are initialized.
 */
using UnityEngine;

#pragma warning disable 0169

/// <summary>
/// Game config.
/// </summary>
public class GameConfig
{
    public const string MaterialDir = "Materials/";
    public const string DefaultSkin = MaterialDir + "Skin/default.skn";
    public const string ScenarioDir = "Scenarios/";
    #region Path

    //弹出对话框   例如： Dialog_Version
    public static string Path_Dialog = "Dialogs/Dialog_";
    //路径-预设件 
    public static string Path_Prefabs = "Prefabs/";
    //控制器动画路径  AnimatorController   animator.runtimeAnimatorController = Resources.Load(GameConfig.Path_AniController + this.resLock + "/" + name) as AnimatorOverrideController
    public static string Path_AniController = "AnimatorController/";
    //路径-贴图
    public static string Path_Texture = "Texture/";
    //路径-角色装饰部位模型
    public static string Path_Avatar = "Avatar/";
    #endregion

    ////////////////////////////
    // Local File path Define //
    ////////////////////////////
    //目标Server.ini地址JAVA文件
    public static string o_ripathSeverIp = "jar:file://" + Application.dataPath + "!/assets/Config/Server.ini";

    public const string ActivityDatas = "ActivityDatas/";

    
    public static string s_AudioDir = "Audio/";
    /// <summary>
    /// Static initializers run in textual order, so s_AudioDir must stay declared above the three
    /// paths built from it, e.g. s_BGMDir becomes "Audio/BGM/".
    /// </summary>
    public static string s_BGMDir = s_AudioDir + @"BGM/";
    public static string s_SoundDir = s_AudioDir + @"Sound/";
    public static string s_VoiceDir = s_AudioDir + @"Voice/";
    public static string s_TextureDir = "Texture/";

    /// <summary>
    /// Points one folder above the data folder, e.g. &lt;dataPath&gt;/../SimplePack/.
    /// </summary>
    public static string s_SimplePackPath = Application.dataPath + "/../SimplePack/";
}
