/*
 * Drives the guild map screen. It lists chapters in a switchable grid, lays out the current
 * chapter's level markers with path pots between them, and shows the remaining daily pass count,
 * the goddess reward bonus and a wish cool-down. InitChapterView stores the chapter list and fills
 * the chapter grid. ShowLevelsView then takes one chapter and rebuilds its background, pots, award
 * buttons and level markers. Both go through InitView, which builds the two grid descriptors once
 * and wires each item's clicks to the public handler delegates set by the owner. Pots are pooled
 * in levelPathPots, and background textures are tracked in assetCache and unloaded on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocols;
using Otome.SocialDatas;
using System.Linq;
using System;
using AssetManage;

/// <summary>
/// SociatyMapView类, 公会进入对应界面的视图.
/// </summary>
public class SociatyMapView : MonoBehaviour {

	//注册章节列表信息
	public UIScrollView chapterScrollView;
	public UIGrid chapterGrid;
	public UISociatyChapterItem chapterItemPrefab;
	/// <summary>
	/// Built once in InitView; binds chapter data to chapterItemPrefab instances inside
	/// chapterGrid, reusing the objects kept in chapterItems.
	/// </summary>
	private GridShowInfo<UISociatyChapterItem, SocialChapterData> chapterGirdInfo;

	//注册关卡列表信息
	public UIScrollView levelsScrollView;
	public UISociatyLevelItem levelItemPreafb;
	/// <summary>
	/// Built once in InitView; binds the current chapter's LevelPosData entries to level markers,
	/// reusing the objects kept in levelItems.
	/// </summary>
	private BasicShowInfo<UISociatyLevelItem, LevelPosData> levelItemInfo;

	//记录当前选中的关卡列表
	private UISociatyLevelItem curSelectLevelItem;
	/// <summary>
	/// Scrolls the level view so a given marker is brought into view; used by SetLevelItem2Center.
	/// </summary>
	public UIShowTarget centerOnTarget;

	//注册背景信息
	public UITexture bgSpriteTexture;
	public UILabel titleName;
	public UILabel timesRemainLab;
	public GameObject maxHighLight;

	//离开界面处理
	public Action<int,int> LevelClickHander;
	/// <summary>
	/// Gets the clicked chapter id; returning true also hides the chapter switch panel.
	/// </summary>
	public Func<int,bool> ChapterClickHandler;
	public Action DailyRankHandler;
	public Action ChapterAwardHandler;
	public Action CompleteLevelAwardHandler;
	public Action CompleteChapterAwardHandler;
	public Action BackHandler;
	//注册女神信息
	public Transform playerInfoAnchor;
	public GameObject GoddessBenefitPart;
	public UILabel GoddessBenefitLab;
	public UILabel coolDownTime;
	/// <summary>
	/// Chapter whose levels are on screen, set by ShowLevelsView; level markers read its Id while
	/// they are bound, so it must be set before the level list is drawn.
	/// </summary>
	private SocialChapterData curChapterData;
	private List<SocialChapterData> curChapterDatas;
	public UIGrid awardbuttonGrid;
	public GameObject chapterAwardBtn;
	public GameObject levelAwardBtn;
	public GameObject chapterSwitchObject;
	//缓存Items
	private List<UISociatyChapterItem> chapterItems = new List<UISociatyChapterItem>();
	private List<UISociatyLevelItem> levelItems = new List<UISociatyLevelItem>();
	//冷却相关的控制信息
	private bool isShowCoolDown;
	/// <summary>
	/// Remaining wish time, seeded by InitGoddessInfo and counted down in FixedUpdate.
	/// </summary>
	private TimeSpan druationTimes;

	//道路之石部分
	public GameObject potPrefab;
	public Transform levelPathTemporyPar;
	/// <summary>
	/// Pool of path pot objects shared by all level markers through GetPotMethod.
	/// </summary>
	private List<GameObject> levelPathPots = new List<GameObject>();

   //资源缓存
   AssetNameCache assetCache = new AssetNameCache();


   /// <summary>
   /// Centres and selects the marker for levelId, falling back to the first marker when none
   /// matches; with no markers nothing happens. Unlike SetSelected it does not clear the highlight
   /// of the previously selected marker.
   /// </summary>
   public void SetLevelItem2Center(int levelId){
	   UISociatyLevelItem levelItem = levelItems.Find(m=>m.levelId == levelId);
	   if(levelItem == null) levelItem = levelItems.Count > 0 ? levelItems[0]:null;
	   if(levelItem != null){
		   centerOnTarget.ShowUiElement(levelItem.transform);
		   curSelectLevelItem = levelItem;
		   // Keeps the scroll view inside its content bounds after centring.
		   levelsScrollView.RestrictWithinBounds(false);
		   curSelectLevelItem.SetSelectedState(true);
	   }
   }

   /// <summary>
   /// Clears the old highlight, then highlights the marker with LevelId; if none matches,
   /// curSelectLevelItem becomes null and nothing stays highlighted.
   /// </summary>
   public void SetSelected(int LevelId){
	   if(curSelectLevelItem!=null){
		   curSelectLevelItem.SetSelectedState(false);
	   }
	   curSelectLevelItem = levelItems.Find(m=>m.levelId == LevelId);
	   if(curSelectLevelItem!=null){
		   curSelectLevelItem.SetSelectedState(true);
	   }
   }
   /// <summary>
   /// Shows the maxHighLight effect on the maxLevelId marker only when mapId is the chapter on
   /// screen and that marker is active; in every other case the effect is hidden. With no chapter
   /// shown yet it returns with the effect untouched.
   /// </summary>
   public void SetMaxLevelEffectPos(int mapId,int maxLevelId){
	   bool isShow = false;
	   if(curChapterData == null)return;
       if (mapId == curChapterData.Id)
       {
		   var maxObject=levelItems.Find(m => m.levelId == maxLevelId);
           if (maxObject != null&&maxObject.gameObject.activeSelf)
           {
			   isShow=true;
               // Reparenting under the marker makes the effect follow it; the scale and offset are
               // local values relative to the marker.
               maxHighLight.transform.parent = maxObject.transform;
               maxHighLight.transform.localScale = new Vector3(640, 640, 640);
               maxHighLight.transform.localPosition = new Vector3(6.76f, -28.82f, 0);
               
           }
       } 
       maxHighLight.SetActive(isShow);
   }
   //章节信息的显示
   public void InitChapterView(List<SocialChapterData> chapterDatas) {
	   // InitView must run before ShowScrollGrid so the grid descriptor exists; the switch panel
	   // starts hidden.
	   curChapterDatas = chapterDatas;
	   InitView();
	   chapterSwitchObject.SetActive(false);
	   UI_CommonLogic.ShowScrollGrid(chapterGirdInfo,chapterDatas);
	   InitGoddessInfo();
   }

   public void UpdatePlayTimesLab(){
	   var data = NetDataMgr.GetNetData<SociatyMapOnLineData>();
	   // Negative remaining counts are clamped, so remaining -1 with a limit of 5 passes 0 and 5
	   // to the DailyLimitDes format.
	   timesRemainLab.text = string.Format(GameConstDB.Instance.GetConstByKey("DailyLimitDes"), Mathf.Max(0,data.RemainPassLevelTimes), data.DailyPassLevelTimeLimit);
   }
   //关卡信息的显示
   public void ShowLevelsView(SocialChapterData chapterData){
	   // Order matters: InitView builds the descriptors, and InitPotsVisible parks every pooled
	   // pot before UpdateMapView binds markers that take pots from the pool again.
	   curChapterData = chapterData;
       InitView();
       SetChapterBgInfo(chapterData);
	   InitPotsVisible();
	   UpdateDrawBtnInfoState();
	   UpdatePlayTimesLab();
	   UpdateMapView();
   }

   /// <summary>
   /// Returns the id of the first Common entry in localLevelDatas, skipping chapter link entries,
   /// and 0 if there is none; curChapterData must already be set.
   /// </summary>
   public int GetMapFirstLevelId(){
	   //章节开启后,必定存在第一关,所以确保不会返回0.
	   foreach(var item in curChapterData.localLevelDatas){
		   if(item.levelType == LevelType.Common){
			   return item.Id;
		   }
	   }
	   return 0;
   }
   /// <summary>
   /// Redraws whichever lists have data; either one is skipped while its source is still null.
   /// </summary>
   public void UpdateMapView(){
		if(curChapterData!=null){
			UI_CommonLogic.ShowBasicListItem(levelItemInfo, curChapterData.localLevelDatas);
		}
	   if(curChapterDatas != null){
		   UI_CommonLogic.ShowScrollGrid(chapterGirdInfo,curChapterDatas);
	   }
   }
   private void InitView(){
       // Each descriptor is created only once, so the callbacks and the player info panel are set
       // up a single time per view.
       if (chapterGirdInfo == null)
       {
		   chapterGirdInfo = new GridShowInfo<UISociatyChapterItem,SocialChapterData>(chapterItemPrefab,chapterGrid,chapterItems);
		   chapterGirdInfo.InitCallback = (ChapterCtrl, data) => {
               // The handler fields are read each time an item is bound, so they must be assigned
               // before the lists are shown; HideChapterSwitch runs only when ChapterClickHandler
               // accepts the click.
               ChapterCtrl.RegClickAction(ChapterClickHandler,HideChapterSwitch);
			   ChapterCtrl.InitInfo(data);
		   };
		   UIPlayerInfoCtrl.ShowPlayerInfo(playerInfoAnchor);
       }
       if (levelItemInfo == null)
       {
		   levelItemInfo = new BasicShowInfo<UISociatyLevelItem, LevelPosData>(levelItemPreafb,levelItems);
		   levelItemInfo.InitCallback = (ctrl, data) =>
		   {
			   // Markers sit directly under the scroll view and are reset before InitInfo places
			   // them.
			   ctrl.transform.parent = levelsScrollView.transform;
               GlobalFunc.ResetTransform(ctrl.transform);
               ctrl.RegClickAction(LevelClickHander,GetPotMethod);
               // Common entries are playable levels and combine position, server state and table
               // data; other entries are previous or next chapter links.
               if (data.levelType == LevelType.Common)
               {
				   var levelDatas = NetDataMgr.GetNetData<SociatyMapOnLineData>();
				   Protocols.GuildLevel netLevelData = levelDatas.GetGuildLevelData(curChapterData.Id,data.Id);
				   //本地数据可能会变动,比如含义不在开启范围内,但是网络数据可能会缓存
				   var levelData = SingletonVirtualDataBase<SociatyLevelDB>.Instance.GetLevelDataById(data.Id);
				   ctrl.InitLevelInfo(data,netLevelData,levelData);
               }
               else
               {
                   ctrl.InitChapterInfo(data);
               }
		   };
       }

   }
   /// <summary>
   /// Shows the reward bonus of the goddess building's current level, or 0 when the table has no
   /// row, and seeds the cool-down from WishEndTime minus the server time; the label starts at
   /// zeros until UpdateCoolDownInfo runs.
   /// </summary>
   private void InitGoddessInfo(){
       var sociatyData = NetDataMgr.GetNetData<SociatyNetDatas>();
       BuildingInfo goddessBuild = sociatyData.GoddessBuildingInfo;
       GoddessBuildingData buildData = SingletonVirtualDataBase<SociatyGoddessBuildingDB>.Instance.GetGoddessBuildingDataById(goddessBuild.level);
       int additionInfo = buildData != null ? buildData.RewardAddition : 0;
       GoddessBenefitLab.text = string.Format(GameConstDB.Instance.GetConstByKey("SociatyGoddessBenefitInfo"), additionInfo);
       TimeSpan timeSpan = sociatyData.WishEndTime - SyncTime.CurServerTime;
	   isShowCoolDown = timeSpan.TotalSeconds > 0;
	   druationTimes = timeSpan;
       coolDownTime.text = string.Format(GameConstDB.Instance.GetConstByKey("SociatyGodCoolDownDes"), 0, 0, 0);
   }

   /// <summary>
   /// Counts druationTimes down by the frame delta and shows days, hours and minutes; for example,
   /// 90061 seconds left shows 1, 1, 1. The positive check uses the value before subtracting, so
   /// the label is hidden on the call after the time runs out, and later calls return at once.
   /// </summary>
   void UpdateCoolDownInfo(){
	   if(isShowCoolDown == false)return;
	   double seconds = druationTimes.TotalSeconds;
	   isShowCoolDown = druationTimes.TotalSeconds > 0;
	   seconds -= Time.deltaTime;
	   if(isShowCoolDown && coolDownTime.gameObject.activeSelf==false)
		   coolDownTime.gameObject.SetActive(true);
	   if(isShowCoolDown==false)
		   coolDownTime.gameObject.SetActive(false);
	   druationTimes = TimeSpan.FromSeconds(seconds);
	   coolDownTime.text = string.Format(GameConstDB.Instance.GetConstByKey("SociatyGodCoolDownDes"), druationTimes.Days, druationTimes.Hours, druationTimes.Minutes);
   }

   void FixedUpdate(){
	   UpdateCoolDownInfo();
   }

   public void OnToGoddessClick(){
	   Messenger<MsgSociaty>.Broadcast(MsgSociaty.ShowGoddess);
   }
   void SetChapterBgInfo(SocialChapterData chapterData) {
	   // The texture name is cached right after loading so OnDestroy can release it.
	   bgSpriteTexture.mainTexture = ResourceMgr.LoadAsset<Texture2D>(AssetManage.AssetType.Texture, chapterData.BgsName);
	   assetCache.Cache(AssetManage.AssetType.Texture, chapterData.BgsName);
       titleName.text = chapterData.Name;
   }
   //离开缓存
   void InitPotsVisible() {
       for (int i = 0; i < levelPathPots.Count; i++)
       {
           levelPathPots[i].gameObject.SetActive(false);
           levelPathPots[i].transform.parent = levelPathTemporyPar; 
       }
   }
   /// <summary>
   /// Shows each award button according to its server draw flag, then repositions the grid so
   /// hidden buttons leave no gap.
   /// </summary>
   public void UpdateDrawBtnInfoState(){
       var sociatyData = NetDataMgr.GetNetData<SociatyMapOnLineData>();
	   chapterAwardBtn.SetActive(sociatyData.ChapterDrawState);
	   levelAwardBtn.SetActive(sociatyData.LevelDrawState);
	   awardbuttonGrid.Reposition();
   }
   /// <summary>
   /// Gives a level marker a pot from levelPathPots through GlobalFunc.GetCachedItem, using
   /// potPrefab.
   /// </summary>
   GameObject GetPotMethod() {
       return GlobalFunc.GetCachedItem(potPrefab, levelPathPots);
   }
   //章节切换
   void ShowChapterSwitch(){
	   TweenControlTips.ShowTweenControl(chapterSwitchObject);
       // The chapter grid is repositioned when the panel opens so its items are laid out.
       chapterGrid.Reposition();
   }
   void HideChapterSwitch(){
	   TweenControlTips.HideTweenControl(chapterSwitchObject);
   }

   //返回按钮
   public void OnBackClick() {
       GlobalFunc.InvokeDelegate(BackHandler);
   }
   public void OnChapterSwitchClick() {
	   ShowChapterSwitch();
   }
   public void OnHideChapterSwichClick(){
	   HideChapterSwitch();
   }
   public void OnCompleteAwardClick(){
       GlobalFunc.InvokeCallback(CompleteLevelAwardHandler);
   }
   public void OnCompleteChapterAwardClick(){
       GlobalFunc.InvokeCallback(CompleteChapterAwardHandler);
   }
   public void OnChapterAwardClick(){
       GlobalFunc.InvokeCallback(ChapterAwardHandler);
   }
   public void OnDailyRankClick(){
       GlobalFunc.InvokeCallback(DailyRankHandler);
   }
   /// <summary>
   /// Releases every texture cached by SetChapterBgInfo.
   /// </summary>
   void OnDestroy(){
       assetCache.UnloadAll();
   }
}
