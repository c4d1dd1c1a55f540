/*
 * Plays a scripted dialogue scene. It loads a level's scenario table, builds each part's 3D scene
 * and characters, and then plays the part passage by passage, showing portraits, text and voice
 * and running each passage's commands. InitAsync loads the data and calls StartPart; StartPart
 * sets the part and runs InitPart and InitEnv; Update then starts the first passage once setup is
 * flagged done and no loading screen is reported. Each frame, CheckCommandsDone prunes finished
 * commands and, once talk is finished, either enables the click or arms a delay, after which
 * UpdateTimer calls StartNextPassage to move on to the next passage or part. One timer serves both
 * Wait commands and that delay, and ExitScenario tears the scene down and returns to the map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Otome;
using Protocols;
using AssetManage;
using RoleCreation;
using System;

/// <summary>
/// Awake publishes this object as the static Instance and keeps it alive across scene loads;
/// ClearGameObjects destroys it when a non-date scenario exits.
/// </summary>
public class ScenarioController : UiLogicBase {
	private const string SCENARIO_STATE_NAME = "Command";
	private const string SCENARIO_PART_TIME = "Part";
	private const string SCENARIO_PASSAGE_TIME = "Passage";
	private const string HEROINE_TARGET = "girl";
	private const string ANIMATOR_STATE = "Animator";
	public const string effectCameraTemp = "EffectCamera";
	/// <summary>
	/// Update adds Time.deltaTime to both clocks on every frame that does not start a passage.
	/// StartInit and PlayPrepare zero both clocks, and StartPassage zeroes PassageTime.
	/// </summary>
	public float PartTime;
	public float PassageTime;
	/// <summary>
	/// False while InitEnv rebuilds the scene, set true again by StartInit and PlayPrepare, and
	/// cleared by ExitScenario.
	/// </summary>
	public bool IsPlaying = false;
    public static ScenarioController Instance;
    /// <summary>
    /// When set, InitAsync plays testScenarioDB straight through InitPart, CreateCharacters spawns
    /// a default heroine, and ExitScenario returns before the leave request and map switch.
    /// UpdateScenarioContent clears the flag.
    /// </summary>
    public bool IsDebugMode = false;
    /// <summary>
    /// In date mode, SwitchToTag only completes the InsertBranch command, and ExitScenario returns
    /// after resetting state and outfit, without destroying objects or leaving the level.
    /// </summary>
    public bool IsDateMode;
    public ScenarioDB testScenarioDB;
    public ScenarioConfig config;	
    private string roleA = string.Empty;
    private string roleB = string.Empty;
    /// <summary>
    /// ClearPrevScene resets this to -1, so every part setup starts without a branch answer.
    /// </summary>
    public int BranchAnswerID = -1;
    [SerializeField]
    private int partId;
    [SerializeField]
    private int passageId;
    [SerializeField]
    private int m_Leveid;
	/// <summary>
	/// Seconds UpdateTimer waits before advancing from a finished passage; WaitForHideDialog uses
	/// the same delay. showTextDaley is handed to UpdateDialog for the text display.
	/// </summary>
	public float showNextDelay = 2.0f;
	public float showTextDaley = 2.0f;
	public Color HeroineWordsColor;
	public Color CommonWordsColor;
	public Color AsideWordsColor;
	public Color CoupleColor;
	public int normalfontSize = 30;
	public int stressfontSize = 35;
	public int boldfontSpace = 5;
	/// <summary>
	/// Default text for the choices dialog. ShowChoicesDialog replaces it with the
	/// ChanllengeAcceptWords game constant whenever that lookup is not null.
	/// </summary>
	private string ChanllengeAcceptWords = "ȷ��������������";

	/// <summary>
	/// The setter pushes the part and passage to the barrage display. Code that writes partId
	/// directly, such as Skip, ReBuildScene and ExitScenario, does not send this notice.
	/// </summary>
	public int PartId {
		get { return partId;}
		set {
			partId = value;
			ScenarioInfoNtf();
		}
	}

	public int PassageId {
		get { return passageId;}
		set {
			passageId = value;
			ScenarioInfoNtf();
		}
	}

    public int LevelID
    {
        get { return m_Leveid; }
        set { m_Leveid = value; }
    }
    private OtomeLevel otomeLevelData;

	private List<GameObject> characters = new List<GameObject>();
	private List<GameObject> extraModels = new List<GameObject>();

    //reg some event at scenario
    public Func<int, bool> PartFinished;
    public Func<int, bool> PassageFinished;
    public Action InitPartFinished;
    /// <summary>
    /// While true, UpdateTimer finishes its delay without calling StartNextPassage. StartPassage,
    /// StartInit and InitPart reset it.
    /// </summary>
    private bool m_IsBlockContinue;

    /// <summary>
    /// Does nothing until Awake has cached mUICtrl, so the id setters are safe to call before then.
    /// </summary>
    private void ScenarioInfoNtf() {
        if (mUICtrl != null) {
            mUICtrl.BarrageShow.SetScenarioInfo(partId, passageId);
        }
	}

    public UI_BarrageShow BarrageShow
    {
        get
        {
            if (mUICtrl != null)
            {
                return mUICtrl.BarrageShow;
            }
            else
            {
                Logger.LogError("can't find uictrl");
                return null;
            }
        }
    }
	
	// 需要同时播放的Command
	private List<CommandBase> executeCommands = new List<CommandBase>();
	/// <summary>
	/// Commands flagged isContinue outlive their passage and keep building up here until
	/// BreakCommands(true) breaks and clears them.
	/// </summary>
	private List<CommandBase> continuedCommands = new List<CommandBase>();

	private CameraController mainCamera;
	private UI_ScenarioController mUICtrl;
	/// <summary>
	/// Lazily fetches the component for callers that run before Awake has cached it.
	/// </summary>
	public UI_ScenarioController UICtrl {
		get {
			if (mUICtrl == null)
				mUICtrl = GetComponent<UI_ScenarioController>();
			return mUICtrl;
		}
	}

    private ScenarioDB m_ScenarioDb;
	private DialogPart currentPart;
	/// <summary>
	/// The last choices command received; GetLevelData exposes it to the UI.
	/// </summary>
	private CommandShowChoicesDialog mlevelData;
    /// <summary>
    /// Cleared by LoadScenarioData when the level or its CSV cannot be loaded; InitScenarioSystem
    /// and InitAsync then stop before StartPart.
    /// </summary>
    private bool isCanEnterScenario;
    /// <summary>
    /// Starts true, so CheckCommandsDone keeps clicks disabled and skips command tracking until
    /// StartInit or PlayPrepare clears it; InitEnv sets it again for every rebuild.
    /// </summary>
    private bool isIniting = true;
	/// <summary>
	/// Shared by two modes: it counts down for Wait commands (StartTimer) and counts up to
	/// showNextDelay while isDelaying. Both reset it to 0.
	/// </summary>
	private float timer;
	/// <summary>
	/// True while executeCommands may still hold running commands; CheckCommandsDone clears it once
	/// the list empties, and SetCommandDone acts only while it is set.
	/// </summary>
	private bool isExecute = false;
	private bool isStartTimer = false;
	/// <summary>
	/// Arms the auto-advance in UpdateTimer. Set by CheckCommandsDone for auto passages and by
	/// BreakCommands when nothing is running.
	/// </summary>
	private bool isDelaying = false;
	/// <summary>
	/// Set by StartInit and PlayPrepare; Update consumes it to start the current passage exactly
	/// once.
	/// </summary>
	private bool isPartInitDone = false;

	private GameObject mainPlayer;
	private SerializeTransform m_MainPlayerTrans;
	private SerializeTransform m_MainCameraTrans;
	private Animator mainPlayerBodyAnimator;
	/// <summary>
	/// Set from outside through IsTalkFinish; CheckCommandsDone waits for it before allowing the
	/// click or the auto-advance.
	/// </summary>
	private bool isTalkFinish = false;
	public GameObject Block;
	public GameObject ClickNotify;

	private AssetNameCache assetCache = new AssetNameCache();
    bool ClickOK;
	/// <summary>
	/// Uses the cached mUICtrl rather than the lazy UICtrl property.
	/// </summary>
	public void ShowBranchDialog(CommandInsertBrance data) {
		mUICtrl.ShowBranchDialog(data);
	}

	/// <summary>
	/// Capture type 0 names the file after the level, any other value after the area. For example,
	/// LevelID 12 and id 3 give "Scenario_12_3.png", while type 1 with id 3 gives
	/// "BoyfriendData_Areaid_3.png". The capture comes from the child named CaptureScreenShot and
	/// uses Camera.main.
	/// </summary>
	public void TakeCaptureScreenShot(int mCaptureType ,int mBoyfriendID) {
        string filename;
        if (mCaptureType == 0)
            filename = "Scenario_" + LevelID + "_"+ mBoyfriendID;
        else
            filename = "BoyfriendData_Areaid_" + mBoyfriendID;
		var grob = transform.FindChild("CaptureScreenShot");
		var ctrl = grob.GetComponent<CaptureScreenController>();
		ctrl.TakeCapScreenShot(Camera.main, filename + ".png");
	}

	/// <summary>
	/// Jumps to a tag named by a branch. A part tag restarts setup through StartPart. A passage tag
	/// only jumps when it lies in the current part. Either way the running commands are dropped
	/// first.
	/// </summary>
	public void SwitchToTag(string tag, bool isBranch) {
		// Reactivates the object, which SwitchToDress deactivates.
		gameObject.SetActive(true);
		// one scenario happend on different part
		if (IsDateMode) {
			SetCommandDone(CommandType.InsertBranch);
			return;
		}
		// Part tags resolve to a part id, and -1 means the lookup failed.
		if (ScenarioDB.Instance.IsPartTag(tag)) {
			int partId = ScenarioDB.Instance.GetIdByTag(tag);
			if(partId > -1) {
				executeCommands.Clear();
				StartPart(partId);
				Logger.Log(string.Format("Start tag {0} at part {1} ", tag, partId));
			}
			else
				Logger.LogError("Id error with tag is " + tag);
		} else {
			int passageId = -1;
			// IsInSamePart writes the passage index into passageId through ref, and -1 means it
			// was not found.
			if(ScenarioDB.Instance.IsInSamePart(currentPart, tag, ref passageId)) {
				if(passageId > -1) {
					executeCommands.Clear();
					PassageId = passageId;
					StartPassage();
					Logger.Log(string.Format("Start tag {0} at passage {1} ", tag, passageId));
				}
				else
					Logger.LogError("Id error with tag is " + tag);
			} else {
				Logger.LogError(string.Format("Can not switch to the passage {0} where in other part !", tag));
			}
		}
	}

	/// <summary>
	/// Looks up the level, downloads its scenario CSV through WWW and parses it. On any failure it
	/// clears isCanEnterScenario and shows a tip whose confirm callback is ExitScenario.
	/// </summary>
	private IEnumerator LoadScenarioData(int levelId)
	{
        LevelData levelData = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);

        isCanEnterScenario = true;
        string errorDes = string.Empty;

        if (levelData == null)
        {
            isCanEnterScenario = false;
            errorDes = string.Format(GameConstDB.Instance.GetConstByKey("CantnotfindLevelData"), levelId);
            TipsManager.Instance.ShowTips(TipsType.Sure, errorDes, ExitScenario, null, true);
        }

        if (isCanEnterScenario)
        {
            string content = null;
            string scenarioPath = ScenarioUtils.GetScenarioCsvPath(EScenarioType.Map, true, levelData.ChapterId, levelData.LevelId, levelData.BranchLevelId);
            if (!string.IsNullOrEmpty(scenarioPath))
            {
                // The request is polled once per frame until done; disposing it at the end of the
                // using block releases it.
                using (WWW www = new WWW(scenarioPath))
                {
                    while (!www.isDone)
                    {
                        yield return null;
                    }
                    // A download error keeps content unset, so only the error tip is shown.
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        Logger.LogError(www.error);
                        isCanEnterScenario = false;
                        errorDes = string.Format(GameConstDB.Instance.GetConstByKey("CantfindCsvFile"), levelData.ChapterId, m_Leveid);
                    }

                    if (isCanEnterScenario)
                    {
                        content = www.text;
                    }
                }
            }

            if (isCanEnterScenario)
            {
                UpdateScenarioContent(content);
            }
            else
            {
                TipsManager.Instance.ShowTips(TipsType.Sure, errorDes, ExitScenario, null, true);
            }
        }
	}

	/// <summary>
	/// Builds a scenario database from CSV text and rewinds to part 0, passage 0; the id setters
	/// also refresh the barrage display. The database object is destroyed in OnDestroy and
	/// ClearGameObjects.
	/// </summary>
	public void UpdateScenarioContent(string newContent) {
		m_ScenarioDb = ScenarioUtils.GenScenerioDb(newContent, false);
		IsDebugMode = false;
		PartId = 0;
		PassageId = 0;
	}

	private void InitScenarioDebug() {
		if (testScenarioDB) {
			var newdb = Instantiate(testScenarioDB) as ScenarioDB;
			SpecialObjManager.DontDestroyOnLoad(newdb.gameObject);
		}
		else {
			Logger.LogError("please drag a scenariodata to the ScenarioController");
		}
	}

	/// <summary>
	/// Non-debug setup: it records the level, sends the enter request, publishes the current
	/// scenario info, loads the CSV, labels the UI, switches game state and outfit, and finally
	/// registers the main player.
	/// </summary>
	private IEnumerator InitScenarioSystem(int mapId, int levelId) {
        isCanEnterScenario = true;
	    m_Leveid = levelId;
        // The enter response is tracked together with the subtitle response by StopWaitRspLoading.
        EnterLevelReq();

            GameMainController.Instance.CurScenarioInfo = new ScenarioInfo
            {
                IsPlaying = true,
                MapId = mapId,
                ScenarioId = levelId,
            };
	        // Nested iterators are pumped by hand, one step per yielded frame, so their steps run
	        // inside InitAsync's own enumeration; any value they yield other than null is
	        // discarded.
	        var itor = LoadScenarioData(levelId);
	        while (itor.MoveNext()) {
		        yield return null;
	        }
            // A failed load has already shown its tip, so setup stops here.
            if (!isCanEnterScenario)
                yield break;
            LevelData leveldata = SingletonVirtualDataBase<LevelDB>.Instance.GetLevelById(levelId);
            if (mUICtrl.ScenarioDesLabel != null)
            {
                mUICtrl.ScenarioDesLabel.text = string.Format("{0}  {1}", SingletonVirtualDataBase<LevelDB>.Instance.GetLevelShortDes(m_Leveid), leveldata.LevelName);
            }
	        GameMainController.Instance.CurGameState = GameState.Scenario;
	        GameMainController.Instance.MainActor.SetDressUpMode(PlayerEquipMode.Scenario);
	        itor = GameMainController.Instance.MainActor.DressOrigialCloths(null);
	        while (itor.MoveNext()) {
		        yield return null;
	        }
	        InitFields();
	}
	
	/// <summary>
	/// Adds the main player to characters. ClearPrevScene never removes index 0, so the main player
	/// survives part changes.
	/// </summary>
	public void InitFields() {
		if (!GlobalFunc.CheckField("InitFields", GameMainController.Instance))
			return;
		mainPlayer = GameMainController.Instance.MainPlayer;
		mainPlayerBodyAnimator = mainPlayer.GetComponent<MotionController>().mBodyAnim;
		characters.Add(mainPlayer);
	}
	
	/// <summary>
	/// Sets the static Instance, caches the UI controller and marks the object as persistent across
	/// scene loads.
	/// </summary>
	void Awake() {
		Instance = this;
		mUICtrl = GetComponent<UI_ScenarioController>();
		SpecialObjManager.DontDestroyOnLoad(gameObject);
	}
	/// <summary>
	/// Ensures the main camera has a CameraController; MainCamera exposes it. With no main camera
	/// the field keeps its old value.
	/// </summary>
	private void AddCameraController() {
		if (Camera.main == null)
			return;
		GameObject go = Camera.main.gameObject;
		mainCamera = go.GetComponent<CameraController>();
		if (mainCamera == null)
			mainCamera = go.AddComponent<CameraController>();
	}
	/// <summary>
	/// The loop runs max from Count-1 down while max &gt; 0, so it removes every character except
	/// index 0. For example, 4 entries lose indices 3, 2 and 1. Extra models from CreateModel are
	/// destroyed.
	/// </summary>
	public void ClearPrevScene() {
		BranchAnswerID = -1;
		for (int i = 0, max = characters.Count - 1; i < max; max --) {
			RoleCreation.RoleManager.Instance.RemoveRole(characters[max].name);
			characters.RemoveAt(max);
		}
		foreach (var go in extraModels)
			Destroy(go);
		extraModels.Clear();
	}

	/// <summary>
	/// Places or spawns the heroine and then creates every character listed in the current part,
	/// stepping all loaders in parallel.
	/// </summary>
	public IEnumerator CreateCharacters() {
		List<IEnumerator> createlist = new List<IEnumerator>();
		if (!IsDebugMode) {
			// Outside debug mode the existing main player is only moved to (0, 0, -1).
			mainPlayer.transform.position = new Vector3(0f, 0f, -1f);
		}
		else if (characters.Count == 0) {
			// 默认主角
			CharacterData cd = new CharacterData();
			cd.Name = HEROINE_TARGET;
			cd.scale = 1;
			cd.type = CharacterType.Player;
			cd.position = currentPart.mainRolePosition;
			cd.rotate = currentPart.mainRoleRotate;
			var itor = CreateModel(cd, true);
			while (itor.MoveNext()) {
				yield return null;
			}
		}
		// Only the iterators are created here; the first MoveNext happens in the loop below.
		for (int i = 0; i < currentPart.Character.Count; i ++) {
			CharacterData cd = currentPart.Character[i];
			var itor = CreateModel(cd);
			createlist.Add(itor);
		}
		// Round robin: each frame advances every unfinished loader once and drops those that
		// report completion.
		while (createlist.Count != 0) {
			yield return null;
			for (int i = 0; i < createlist.Count; i ++) {
				if (!createlist[i].MoveNext()) {
					createlist.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// Resets the passage clock, applies the click rule, plays the voice, and updates portraits and
	/// text before running the commands, so commands see the passage already displayed.
	/// </summary>
	private void StartPassage() {
		PassageTime = 0;

		DialogPassage passage = currentPart.GetPassageById(passageId);
		// Passages marked isBreak accept clicks at once; otherwise CheckCommandsDone enables them
		// later.
		UICtrl.EnableClick(passage.isBreak);
		ClickNotify.SetActive(false);

		// Voice
		if (!string.IsNullOrEmpty(passage.Voice))
			AudioController.Instance.PlayVoice(passage.Voice);
	
		// ShowImage
		ShowImage(passage);
		// ShowDialog
		ShowDialog(passage);
		// Execute Command
		ExecuteCommands(passage.Command);
        // reset block continue
        m_IsBlockContinue = false;
	}

	/// <summary>
	/// Accepts 0 to Count-1 of the current part. Any other value is logged and ignored.
	/// </summary>
	public void StartPassage(int targetPassage) {
		if(targetPassage < currentPart.Passage.Count && targetPassage >= 0) {
			PassageId = targetPassage;
			StartPassage();
		}
		else
			Logger.LogError("Invalid PassageId = " + targetPassage);
	}

	/// <summary>
	/// Outside debug mode, a speaker matches either the configured main actress name or the
	/// player's role name; debug mode has no player role, so only the constant is checked.
	/// </summary>
	private bool IsMainActress(string name) {
        bool IsMainActress = false;
        if (!Instance.IsDebugMode)
        {
            IsMainActress = name == GameConstDB.Instance.GetConstByKey("MainActressName")
			       || name == GameMainController.Instance.MainActor.RoleAttribute.Name;
        }
        else
        {
            IsMainActress = name == GameConstDB.Instance.GetConstByKey("MainActressName");
        }

        return IsMainActress;
    }
	
	/// <summary>
	/// Linear search of config.Characters, returning the first entry with that name, or null when
	/// there is none or config is missing.
	/// </summary>
	private ScenarioCharacter GetRoleImage(string name) {
		if (config != null) {
			foreach (var sc in config.Characters) {
				if (sc.CharacName == name)
					return sc;
			}
        }
        else
            Logger.LogWarning("[Scenario] ScenarioController.config is null");
		return null;
	}

	/// <summary>
	/// Each side's slots are hidden only when the speaker name changes, but a speaker is shown
	/// again on every passage so the expression is applied. Atlases whose name contains "Pet" use
	/// the pet slot on that side.
	/// </summary>
	private void ShowImage(DialogPassage dp) {
		if (roleA != dp.roleA) {
			UICtrl.HideRoleImage(ScenarioCharac2DPos.Left);
            UICtrl.HideRoleImage(ScenarioCharac2DPos.LeftPet);
			roleA = dp.roleA;
		}
		if (!string.IsNullOrEmpty(dp.roleA)) {
			var roleImage = GetRoleImage(dp.roleA);
            if(roleImage != null)
                UICtrl.ShowRoleImage(roleImage, dp.ExpA, roleImage.AtlasName.Contains("Pet") ? ScenarioCharac2DPos.LeftPet : ScenarioCharac2DPos.Left);
		}
		if (roleB != dp.roleB) {
			UICtrl.HideRoleImage(ScenarioCharac2DPos.Right);
            UICtrl.HideRoleImage(ScenarioCharac2DPos.RightPet);
			roleB = dp.roleB;
		}
		if (!string.IsNullOrEmpty(dp.roleB)) {
			var roleImage = GetRoleImage(dp.roleB);
            if (roleImage != null)
                UICtrl.ShowRoleImage(roleImage, dp.ExpB, roleImage.AtlasName.Contains("Pet") ? ScenarioCharac2DPos.RightPet : ScenarioCharac2DPos.Right);
		}
	}

	/// <summary>
	/// Chooses the text colour: the heroine's colour when the speaker equals RoleName, the common
	/// colour for others, and the aside colour when the speaker is empty, which wins over both.
	/// </summary>
	private void ShowDialog(DialogPassage dp) {
        bool hasDialog = !string.IsNullOrEmpty(dp.speaker) || !string.IsNullOrEmpty(dp.content);

        // Occurrences of CharName in the text are replaced with the player's RoleName.
        if (hasDialog && dp.content.Contains(GameMainController.Instance.CharName))
            dp.content = dp.content.Replace(GameMainController.Instance.CharName, GameMainController.RoleName);

		Color dialogColor;
		//player's words
		if (dp.speaker != GameMainController.RoleName) {
			dialogColor = CommonWordsColor;
		} else
			dialogColor = HeroineWordsColor;
		//narration's words
		bool isNarration = string.IsNullOrEmpty(dp.speaker);
		if(isNarration)
			dialogColor = AsideWordsColor;

        UICtrl.UpeateDialog(dp, hasDialog, dialogColor, false, showTextDaley);
        UICtrl.ShowAuto(dp.isAuto);
	}


	/// <summary>
	/// Trimmed content wrapped in parentheses, such as "(sighs)", is treated as not spoken and
	/// leaves the face unchanged. Otherwise the named character switches to the Talk face.
	/// </summary>
	private void AddTalkAnimation(string name,string content) {
		content = content.Trim ();
		if (content.StartsWith ("(") && content.EndsWith (")"))
			return;
		if(!string.IsNullOrEmpty(name)) {
			GameObject character = GetCharacterByName(name);
			if(character) {
				CharacterBehaviorController info = character.GetComponent<CharacterBehaviorController>();
				if(info != null) {
					info.ChangeFaceState(FaceState.Talk);
				} else {
					Logger.LogError("Can't find component CharacterBehaviorController in GameObject : " + name);
				}
			}
		}
	}

    /// <summary>
    /// Starts every command of a passage in list order. Non-continued commands are tracked in
    /// executeCommands for completion, and continued ones in continuedCommands.
    /// </summary>
    public void ExecuteCommands(List<CommandBase> commands)
    {
        isExecute = true;
        executeCommands.Clear();
        CommandBase command = null;
        for (int i = 0; i < commands.Count; ++i)
        {
            command = null;
            try
            {
                // Runs on a new instance created by type, with Copy and ResumeSerializeData
                // applied, so State and Execute act on that instance rather than on the entry in
                // the passage list.
                command = CommandBase.CreateCommandByType(commands[i].type);
                command.Copy(commands[i]);
                command.ResumeSerializeData();
                if (command != null)
                {
                    if (!command.isContinue)
                    {
                        executeCommands.Add(command);
                        command.State = CommandState.Run;
                    }
                    else
                    {
                        continuedCommands.Add(command);
                        command.State = CommandState.Run;
                    }
                    command.Execute();
                    Logger.Log(string.Format("[CMD] [{1}-{2}] {0} ", command.type, partId, passageId));
                }
            }
            catch (Exception e)
            {
                if (command != null)
                {
                    command.State = CommandState.Done;
                }
                Logger.LogException(e);
            }
        }
    }

    /// <summary>
    /// Stops the passage's unfinished commands. If none are running, it arms the delay so
    /// UpdateTimer advances after showNextDelay. Passing true also breaks running continued
    /// commands and forgets all of them.
    /// </summary>
    public void BreakCommands(bool breakContinued = false)
    {
        if (executeCommands.Count == 0)
        {
            isDelaying = true;
        }
        else
        {
            for (int i = 0; i < executeCommands.Count; ++i)
            {
                var tmp = executeCommands[i];
                if (tmp.State != CommandState.Done)
                {
                    tmp.Break();
                }
            }
        }

        if (breakContinued)
        {
            Logger.Log(string.Format("Breaking Continued Command {0}", continuedCommands.Count));
            foreach (var c in continuedCommands)
            {
                if (c != null && c.State == CommandState.Run)
                {
                    c.Break();
                }
            }
            continuedCommands.Clear();
        }
    }

    /// <summary>
    /// Pets map to Entirety, and every other character type maps to Assemble.
    /// </summary>
    private RoleType GetRoleTypeByCharacterType(CharacterType type)
    {
        if (type == CharacterType.Pet)
        {
            return RoleType.Entirety;
        }
        else
        {
            return RoleType.Assemble;
        }
    }

    /// <summary>
    /// Spawns a character unless one with that name exists, in which case the existing one is
    /// cloned under the same name on the Player layer. Either result is posed and appended to
    /// characters.
    /// </summary>
    public IEnumerator CreateModel(Otome.CharacterData acterData, bool isMainPlayer = false) {
		GameObject character = characters.Find(m => m.name == acterData.Name);
		if (character == null) {
			RoleLoader loader = null;
            // Pet and CommonNpc leave loader null, so character stays null and nothing is added.
            if (acterData.type == CharacterType.Pet ||
                acterData.type == CharacterType.CommonNpc
                )
            {
            }
            else
            {
				RoleCreation.CharacterOrder order = new RoleCreation.CharacterOrder();
                order.actorType = acterData.type;
                order.RoleType = RoleType.Assemble;
				order.RoleName = acterData.Name;
				order.TranslateCloths(acterData.equips);
                order.Sex = SexType.Female;
				loader = RoleCreation.RoleManager.Instance.CreateRole(order);
			}
			if (loader != null) {
				while (loader.MoveNext())
					yield return null;
				character = loader.GetRole.Body;
				// In debug mode the heroine's role becomes MainActor, since no player was set up
				// by InitScenarioSystem.
				if (IsDebugMode && isMainPlayer)
					GameMainController.Instance.MainActor = loader.GetRole as RoleCreation.Actor;
			}
		}
		else {
			character = Instantiate(character) as GameObject;
			character.name = acterData.Name;
			character.transform.parent = null;
			GlobalFunc.SetLayerRecursion(character, EGameLayer.Player.ToString());
		}
		if (null != character) {
			character.transform.position = acterData.position;
			character.transform.rotation = Quaternion.Euler(acterData.rotate);
			characters.Add(character);
		}
	}
    
	private Dictionary<ItemType, int> GetClothsDic(List<string> equips) {
		Dictionary<ItemType, int> dic = new Dictionary<ItemType, int>();
		return dic;
	}

	/// <summary>
	/// A time scale of 0 makes Time.deltaTime 0, so Update's clocks, the Wait countdown, the
	/// auto-advance delay and WaitForSeconds all freeze until unpaused.
	/// </summary>
	public void ScenarioPause(bool pause) {
		Time.timeScale = pause ? 0 : 1;
	}

    /// <summary>
    /// The first frame with setup done and no loading screen starts the current passage and skips
    /// the clock update. After that, the clocks advance, timers run and commands are checked every
    /// frame.
    /// </summary>
    void Update()
    {
        if (isPartInitDone && !LoadingManager.Instance.IsLoading())
        {
            isPartInitDone = false;
            StartPassage();
        }
        else
        {
            PartTime += Time.deltaTime;
            PassageTime += Time.deltaTime;
        }

        UpdateTimer();
        CheckCommandsDone();
    }

    /// <summary>
    /// Returns every character showing the Talk face to Normal; others are left alone.
    /// </summary>
    public void StopTalkAnimation()
    {
        for (int i = 0; i < characters.Count; ++i)
        {
            GameObject character = characters[i];
            var behavior = character.GetComponent<CharacterBehaviorController>();
            if (null != behavior && behavior.faceState == FaceState.Talk)
            {
                behavior.faceState = FaceState.Normal;
            }
        }
    }

    /// <summary>
    /// Skipped while initing, with clicks held off. Otherwise it prunes Done commands and, once
    /// none remain and talk has finished, either arms the auto-advance delay or enables the click,
    /// depending on the passage's isAuto flag.
    /// </summary>
    private void CheckCommandsDone()
    {
        if (isIniting)
        {
            UICtrl.EnableClick(false);
            return;
        }
		
        if (isExecute)
        {
            for (int i = 0; i < executeCommands.Count; ++i)
            {
                CommandBase tmpCommand = executeCommands[i];
                if (tmpCommand.State == CommandState.Done)
                {
                    executeCommands.Remove(tmpCommand);
                }
            }
            if (executeCommands.Count == 0)
            {
                executeCommands.Clear();
                isExecute = false;
            }
        }
        if (!isExecute && isTalkFinish)
        {
            // Guards against a passageId past the part's last passage.
            if (passageId < currentPart.Passage.Count)
            {
                DialogPassage passage = currentPart.GetPassageById(passageId);
                if (passage.isAuto)
                {
					isDelaying = true;
				}
				else
                	UICtrl.EnableClick(true);
            }
        }
    }

    /// <summary>
    /// Moves within the part when possible, otherwise to the next part. For example, with 5
    /// passages, passage 3 goes to 4, and passage 4 calls StartPart(PartId + 1), which exits after
    /// the last part.
    /// </summary>
    public void StartNextPassage()
    {
        if (passageId + 1 < currentPart.Passage.Count)
        {
            StartPassage(passageId + 1);
        }
        else
        {
			StartPart(PartId + 1);
        }
    }
    
    /// <summary>
    /// Returns true when advancing is allowed. PartFinished is the left operand, so on a part's
    /// last passage it runs even when PassageFinished returned false; both must return true to
    /// continue. A false result also blocks UpdateTimer's advance.
    /// </summary>
    public bool CallFinishEvent()
    {
        bool result = true;
        if (PassageFinished != null)
        {
            result = PassageFinished(PassageId);
        }
        if (passageId + 1 >= currentPart.Passage.Count && PartFinished != null)
        {
            result = PartFinished(PartId) && result;
        }

        m_IsBlockContinue = !result;

        return result;
    }
    
    /// <summary>
    /// 技能测试器 - 向Server发送skip信号
    /// </summary>
    public void SkipScenarioLevel()
    {
        SkipScenario req = new SkipScenario();
        req.level = m_Leveid;
        NetworkLogic.SendProto(req, false);
    }

    protected override GameScene CurLogicScene { get { return GameScene.Scenario; } }

	/// <summary>
	/// Counting down: when the timer reaches 0, one running Wait command completes. Counting up:
	/// after showNextDelay seconds, talk is reset and the next passage starts unless blocked. For
	/// example, with 2 seconds at 60 fps the advance comes after about 120 frames.
	/// </summary>
	private void UpdateTimer() {
		if (isStartTimer) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				timer = 0;
				isStartTimer = false;
				SetCommandDone(CommandType.Wait);
			}
		}
		if (isDelaying) {
            timer += Time.deltaTime;
            if (timer >= showNextDelay)
            {
                timer = 0;
                isDelaying = false;
                isTalkFinish = false;
                if (!m_IsBlockContinue)
                {
                    StartNextPassage();
                }
            }
        }
	}

	/// <summary>
	/// Starts the countdown for a Wait command; it overwrites any delay count in progress, since
	/// both share timer.
	/// </summary>
	public void StartTimer(float time) {
		timer = time;
		isStartTimer = true;
	}

	/// <summary>
	/// Ends the countdown at once and completes a running Wait command.
	/// </summary>
	public void BreakTimer() {
		timer = 0;
		isStartTimer = false;
		SetCommandDone(CommandType.Wait);
	}

	public List<GameObject> Characters {
		get { return characters;}
	}

	/// <summary>
	/// Returns the first character with that name, logging an error and returning null when none
	/// matches.
	/// </summary>
	public GameObject GetCharacterByName(string name) {
		GameObject character = characters.Find(m => m.name == name);
		if (character == null)
			Logger.LogError("Character dones't found , name = " + name);
		return character;
	}

	/// <summary>
	/// Completes only the first running command of that type, and only while isExecute is set. For
	/// example, two running Wait commands need two calls.
	/// </summary>
	public void SetCommandDone(CommandType type) {
		if (isExecute) {
			for (int i = 0; i < executeCommands.Count; ++i) {
				CommandBase tmp = executeCommands[i];
				if (type == tmp.type && tmp.State == CommandState.Run) {
					tmp.State = CommandState.Done;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Clones the config under this object, then branches by scene and mode. The boyfriend scene
	/// only registers the player, debug mode plays the test database, and normal play loads the
	/// level from initDatas (map id at index 0, level id at index 1) and starts part 0.
	/// </summary>
	public override IEnumerator InitAsync(object[] initDatas) {
        config = Instantiate(config) as ScenarioConfig;
        if (null != config)
        {
            config.transform.parent = transform;
        }

		GameScene curScene = SceneManager.CurScene;
		if (curScene == GameScene.BoyFriend)
		{
			InitFields();
			yield break;
		}

		var isDebugMode = IsDebugMode;
		if (isDebugMode) {
			InitScenarioDebug();
			Logger.Log("start part : " + partId + "passageId :" + passageId);
			StartCoroutine(InitPart());
		} else {
            int mapId = GlobalFunc.ArgsParse<int>(0, initDatas);            // 地图Id
            int levelId = GlobalFunc.ArgsParse<int>(1, initDatas);          // 关卡Id
            IEnumerator itor = InitScenarioSystem(mapId, levelId);
			while (itor.MoveNext()) {
				yield return null;
			}

            if (isCanEnterScenario)
            {
                StartPart(0);
            }

		}
	}

	/// <summary>
	/// Unloads assets cached through assetCache, including the effect camera prefab.
	/// </summary>
	public override void FinilizeSync() {
		assetCache.UnloadAll();
	}

    protected override void RegNetworkHandlers()
    {
        AddNetworkHandler(ProtoID.CMD_SUBTITLE_FETCH_RSP, new NetworkEventHandler(OnSubtitleFetchRsp));
        AddNetworkHandler(ProtoID.CMD_ENTER_LEVEL_RSP, new NetworkEventHandler(OnEnterLevelReq));
    }

    /// <summary>
    /// Clears both response flags before sending, so loading is hidden only after both new
    /// responses arrive. The request carries GameMainController's CurrentLevelID.
    /// </summary>
    public void EnterLevelReq()
    {
        m_CanHideLoading = false;
        m_CheckEnterFinished = false;
        m_CheckBarrageFinished = false;
        Protocols.EnterLevelReq req = new Protocols.EnterLevelReq();
        req.levelId = GameMainController.Instance.CurrentLevelID;
        NetworkLogic.SendProto(req, false);
        InitScenarioData();
    }

    private bool m_CheckEnterFinished;
    private bool m_CheckBarrageFinished;
    /// <summary>
    /// Counts as finished even on a null body or error code. On success it loads the level's
    /// progress and sets up the scenario buttons from the first-time flag, and a level missing from
    /// the network data gets an empty OtomeLevel.
    /// </summary>
    private void OnEnterLevelReq(Protocol protol)
    {
        EnterLevelRsp trueResponse = protol.GetBody() as EnterLevelRsp;
        m_CheckEnterFinished = true;
        if (trueResponse != null)
        {
            if (trueResponse.errCode == 0)
            {
                otomeLevelData = GlobalNetworkDB.Instance.GetOtomeLevelData(m_Leveid);
                if (otomeLevelData != null)
                {
                    GradeController.ProgressState = otomeLevelData.Progress;
                    mUICtrl.InitScenarioBtnPart(!otomeLevelData.IsFirstTimeScenario);
                }
                else
                {
                    otomeLevelData = new OtomeLevel();
                    Logger.LogError(string.Format("Cant find levelId {0} in otomeMapData ", m_Leveid));
                }
            }
        }
        // process for wait rsp
        StopWaitRspLoading();
    }

    /// <summary>
    /// Stores the fetched subtitles, marks barrage mode and starts the barrage display; the
    /// finished flag is set even when the body is null.
    /// </summary>
    private void OnSubtitleFetchRsp(Protocol proto)
    {
        SubtitleFetchRsp rsp = (SubtitleFetchRsp)proto.GetBody();
        m_CheckBarrageFinished = true;
        if (rsp != null)
        {
            GlobalNetworkDB.Instance.SerializeSubtitleDatas(rsp.Subtitles);
            IfInBarrageStatus = true;
            BarrageShow.StartPlayBarrage();
        }

        // process for wait rsp
        StopWaitRspLoading();
    }

    /// <summary>
    /// Acts only once both the enter and the subtitle responses have arrived. It hides the loading
    /// screen if IsStartFinished is true, and otherwise only sets m_CanHideLoading.
    /// </summary>
    private void StopWaitRspLoading()
    {
        if (m_CheckBarrageFinished && m_CheckEnterFinished)
        {
            if (IsStartFinished)
            {
                LoadingManager.Instance.Hide(LoadingType.General, true);
            }
            else
            {
                m_CanHideLoading = true;
            }
        }
    }

    /// <summary>
    /// Marks the level-reward activity for display on the map when the reward cannot be drawn for
    /// this level and difficulty; it does nothing when that activity is absent.
    /// </summary>
    private void InitScenarioData()
    {
        ActivityNetData activityNetData = NetDataMgr.GetNetData<ActivityNetData>();
        ActivityLevelRewardDetailData detailData = activityNetData.GetActivityDetailDataByType<ActivityLevelRewardDetailData>(Protocols.ActivityType.LevelReward);
        if (detailData == null)
            return;
        bool cannotDraw = detailData.CheckIsCannotDraw(LevelID, GameMainController.Instance.CurScenarioDifficulty);
        detailData.IsNeedShowInMap = cannotDraw;
    }

	/// <summary>
	/// A negative id is logged and ignored, and an id past the last part ends the scenario.
	/// Otherwise it rewinds to passage 0, marks the part ready and rebuilds the scene in a
	/// coroutine.
	/// </summary>
	public void StartPart(int id) {
        if (id < 0)
        {
            Logger.LogError("Invalid PartId = " + id);
        }
        else if (id >= ScenarioDB.Instance.Part.Count)
        {
            ExitScenario();
            Logger.Log("Scenario Over!");
        }
        else
        {
            PartId = id;
		    PassageId = 0;
		    if(SceneManager.CurScene == GameScene.Scenario && id != 0) {
		    }
		    Logger.Log("start part : " + partId);		
		    StartInit();
		    StartCoroutine(InitPart());
        }
	}

	/// <summary>
	/// backgroundIndex is 1-based. For example, 3 shows config.Backgrounds[2], and an empty name
	/// hides the background. An index of 0 or beyond the list leaves the current background
	/// unchanged.
	/// </summary>
	private void ShowBackground() {
        if (config != null)
        {
            int index = currentPart.backgroundIndex - 1;
            if (index < config.Backgrounds.Count && index >= 0)
            {
                string bgName = config.Backgrounds[index];
                if (!string.IsNullOrEmpty(bgName))
                {
                    BackgroundManager.Show(bgName);
                }
                else
                    BackgroundManager.Hide();
            }
        }
        else
            Logger.LogWarning("[Scenario] ScenarioController.config is null");
	}

	/// <summary>
	/// Switches currentPart and clears the portrait names, so ShowImage treats both speakers as
	/// new.
	/// </summary>
	private void StartInit() {
		currentPart = ScenarioDB.Instance.GetPartById(partId);
		isIniting = false;
        m_IsBlockContinue = false;
        IsPlaying = true;
		isPartInitDone = true;
		PartTime = 0;
		PassageTime = 0;
		roleA = string.Empty;
		roleB = string.Empty;
    }

	/// <summary>
	/// Clears all four portrait slots, shows loading while InitEnv rebuilds the scene, then
	/// prepares playback and fires InitPartFinished.
	/// </summary>
	public IEnumerator InitPart() {
        m_IsBlockContinue = false;
		UICtrl.HideRoleImage(ScenarioCharac2DPos.Left);
        UICtrl.HideRoleImage(ScenarioCharac2DPos.LeftPet);
        UICtrl.HideRoleImage(ScenarioCharac2DPos.Right);
        UICtrl.HideRoleImage(ScenarioCharac2DPos.RightPet);
		roleA = string.Empty;
		roleB = string.Empty;
		LoadingManager.Instance.Show(LoadingType.General, LoadingPos.General);
        var itor = InitEnv();
		while (itor.MoveNext()) {
			yield return null;
		}
		PlayPrepare();
		LoadingManager.Instance.Hide(LoadingType.General, true);
        if (InitPartFinished != null)
        {
            InitPartFinished();
        }
	}
	
	/// <summary>
	/// Requires ScenarioDB and LoadingManager. It marks the controller as initing, clears the
	/// previous part's characters and models, loads the part's scene asset, applies the background,
	/// mutes the tagged main camera's AudioListener and spawns the characters.
	/// </summary>
	IEnumerator InitEnv() {
		if (!GlobalFunc.CheckField("InitEnv", ScenarioDB.Instance, LoadingManager.Instance))
			yield break;
		Logger.Log("Initing Scenario Env");
		isIniting = true;
        IsPlaying = false;
		IEnumerator itor = null;
		ClearPrevScene();
		currentPart = ScenarioDB.Instance.GetPartById(partId);
		string sceneName = currentPart.sceneName;
		if (!string.IsNullOrEmpty(sceneName)) {
			itor = ResourceMgr.LoadAssetAsync<UnityEngine.Object>(ResourcesType.Scene, sceneName, null);
			while (itor.MoveNext())
				yield return null;
		}

		ShowBackground();
		if (GameMainController.Instance != null) {
			GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
			if (camera != null) {
				Logger.Log("Disable Main Camera Audio Listener");
				AudioListener listener = camera.GetComponent<AudioListener>();
                if (listener != null)
				    listener.enabled = false;
			}
		}
		AddCameraController();
		itor = CreateCharacters();
		while (itor.MoveNext())
			yield return null;
	}

	private void InitModelCamera(Camera tarCamera) {
	}
	
	private void InitMainPlayer() {
		if (!IsDebugMode) {
		}
	}

	private void InitCharacterStartAni() {
	}
	
	/// <summary>
	/// Loops the part's BGM, or stops music when the part has none.
	/// </summary>
	private void InitBgm() {
		if (!string.IsNullOrEmpty(currentPart.BGM))
			AudioController.Instance.PlayBGM(currentPart.BGM, true, false);
		else
			AudioController.Instance.StopBGM();
	}
	
	/// <summary>
	/// Ends setup. Setting isPartInitDone lets Update start the first passage, and clearing
	/// isIniting re-enables command tracking.
	/// </summary>
	private void PlayPrepare() {
        Logger.Log("Scenario play prepare");
        IsPlaying = true;
		// In debug mode the heroine created first by CreateCharacters becomes the main player.
		if(IsDebugMode)
			mainPlayer = characters[0];
		InitModelCamera(Camera.main);
		InitMainPlayer();
		InitCharacterStartAni();
		InitBgm();
		
		if (currentPart.FadeIn) {
		}
		isPartInitDone = true;
		isIniting = false;
		PartTime = 0;
		PassageTime = 0;
	}

	public bool IfInBarrageStatus { get; set; }


	#region Scenario command

    /// <summary>
    /// Stores the command for GetLevelData and shows the dialog with the configured accept text.
    /// </summary>
    public void ShowChoicesDialog(CommandShowChoicesDialog data)
    {
        mlevelData = data;
        if (GameConstDB.Instance.GetConstByKey("ChanllengeAcceptWords") != null)
        {
            ChanllengeAcceptWords = GameConstDB.Instance.GetConstByKey("ChanllengeAcceptWords");
        }
        UICtrl.ShowChoicesDialog(ChanllengeAcceptWords);
    }

    public CommandShowChoicesDialog GetLevelData
    {
        get { return mlevelData; }
    }

	#endregion


	/// <summary>
	/// Clears Instance only when it still points here, so a newer controller's reference survives.
	/// </summary>
	private void OnDestroy() {
		if (Instance == this)
            Instance = null;
		if (m_ScenarioDb != null)
		{
			SpecialObjManager.Destroy(m_ScenarioDb.gameObject);
		}
	}

	/// <summary>
	/// Sends the first-play record once: the flag is cleared locally before the request, so later
	/// calls send nothing.
	/// </summary>
	public void SendPlayEndMsg() {
		if (null != otomeLevelData)
        {
            if (otomeLevelData.IsFirstTimeScenario)
            {
                otomeLevelData.IsFirstTimeScenario = false;
                RecordFirstScenarioReq first = new RecordFirstScenarioReq();
                NetworkLogic.SendProto(first, false);
            }
        }
	}


	/// <summary>
	/// Reads and writes isExecute directly. Setting it false stops CheckCommandsDone from pruning
	/// and stops SetCommandDone from completing commands.
	/// </summary>
	public bool IsIgnoreState {
		get { return isExecute; }
		set { isExecute = value;}
	}

	public CameraController MainCamera {
		get { return mainCamera; }
	}

	/// <summary>
	/// Deactivates this object, which pauses Update, and opens the bag scene with a scenario
	/// decorator. SwitchToTag reactivates it.
	/// </summary>
	public void SwitchToDress() {
        LoadingManager.Instance.Show(LoadingType.General, LoadingPos.General);
        gameObject.SetActive(false);
        BagCtrl.BagScenarioDecorator deco = new BagCtrl.BagScenarioDecorator();
        SceneManager.Instance.ShowSceneWithCtrl<UiLogicBase>(GameScene.Bag, deco);
    }

	/// <summary>
	/// Toggles every character except the one named like the main player.
	/// </summary>
	private void ShowCharacters(bool isShow) {
		foreach (GameObject go in characters) {
			if((go.name == mainPlayer.name))
				continue;
			go.SetActive(isShow);
		}
	}

	/// <summary>
	/// Also refreshes currentPart. True on the last part when the passage is 0 or the last one. For
	/// example, with 3 parts and 6 passages: part 2, passage 5 gives true, and part 2, passage 3
	/// gives false.
	/// </summary>
	public bool IfPlayScenarioEnd
	{
        get
        {
            currentPart = ScenarioDB.Instance.GetPartById(partId);
            return partId >= ScenarioDB.Instance.Part.Count - 1 && (passageId == 0 || passageId >= currentPart.Passage.Count - 1);
        }
	}

    /// <summary>
    /// Resumes after leaving the scenario. It advances one passage, or wraps to the next part's
    /// passage 0, then restores scene and game state, rebuilds the part through InitPart and sends
    /// the second-play record once. Update starts the passage after PlayPrepare.
    /// </summary>
    public IEnumerator ReBuildScene()
    {
        if (passageId == currentPart.Passage.Count - 1)
        {
            if (partId < ScenarioDB.Instance.Part.Count)
            {
                partId++;
                passageId = 0;
            }
        }
        else
        {
            passageId++;
        }

        otomeLevelData = GlobalNetworkDB.Instance.GetOtomeLevelData(m_Leveid);
        SceneManager.Instance.ShowScene(GameScene.None);
        SceneManager.CurScene = GameScene.Scenario;
        GameMainController.Instance.CurGameState = GameState.Scenario;
        mUICtrl.ResetBarrageBtnCool();
        if (otomeLevelData != null)
            mUICtrl.InitScenarioBtnPart(!otomeLevelData.IsFirstTimeRemainScenario);
        var itor = InitPart();
        while (itor.MoveNext())
        {
            yield return null;
        }
        if (otomeLevelData != null && otomeLevelData.IsFirstTimeRemainScenario)
        {
            otomeLevelData.IsFirstTimeRemainScenario = false;
            RecordSecondScenarioReq second = new RecordSecondScenarioReq();
            NetworkLogic.SendProto(second, false);
        }
        LoadingManager.Instance.Hide(LoadingType.ScenarioInternal, true);
    }

	public bool IsTalkFinish {
		get { return isTalkFinish;}
		set { isTalkFinish = value;}
	}

    /// <summary>
    /// Static, so spawned effects are tracked across controller instances and StopEffect can be
    /// called without one.
    /// </summary>
    private static List<GameObject> effects = new List<GameObject>();
    // Effect
    public void PlayEffect(CommandPlayEffect cpe)
    {
		// Loads the effect prefab under its own name. Scene effects use the command's world pose;
		// camera effects go on the Effect_Cam layer and ensure the shared effect camera exists.
		EffectType type = (EffectType)cpe.effectType;
		GameObject effect = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, cpe.effectName);
		effect.name = cpe.effectName;
		if(type == EffectType.SceneFX) {
			effect.transform.position = cpe.position;
			effect.transform.rotation = Quaternion.Euler(cpe.rotation);
		}

		string layer = "Effect";
		if(type == EffectType.CameraFX)
			layer = "Effect_Cam";

		GlobalFunc.SetLayerRecursion(effect, layer);

		effect.SetActive(true);
		effects.Add(effect);
		if(type == EffectType.CameraFX)
			CreateEffectCamera();
    }	
    
    /// <summary>
    /// Scales the first child mesh so its width and height match the screen size in pixels, using
    /// bounds read before the scale reset. For example, a width of 1920 with bounds of 10 gives an
    /// x scale of 192.
    /// </summary>
    private void AdjustPlaneToFullScreen(Transform tf) {
		var render = tf.GetComponentInChildren<MeshRenderer>();
		if (render) {
			var bounds = render.bounds;
			render.transform.localScale = Vector3.one;
			var tarScale = Vector3.one;
			tarScale.x = Screen.width / bounds.size.x;
			tarScale.y = Screen.height / bounds.size.y;
			render.transform.localScale = tarScale;
		}
    }

	/// <summary>
	/// Created lazily once and shared by all instances; the prefab is also cached so FinilizeSync
	/// can unload it.
	/// </summary>
	private static Camera effectCamera = null;
	static private Camera CreateEffectCamera() {
		if (effectCamera == null)
		{
			effectCamera = ResourceMgr.LoadAsset<Camera>(AssetType.Prefab, effectCameraTemp);
			if(null != Instance)
				Instance.assetCache.Cache(AssetType.Prefab, effectCameraTemp);
		}
        Logger.LogError(effectCamera.transform.name);
		return effectCamera;
	}

    /// <summary>
    /// Destroys only the first effect with that name and stops searching.
    /// </summary>
    public static void StopEffect(string name) {
        for (int i = 0; i < effects.Count; ++i)
        {
            GameObject go = effects[i];
            if (go && go.name == name)
            {
                effects.Remove(go);
                Destroy(go);
                break;
            }
        }
    }


	/// <summary>
	/// Loads an extra model, places it in the world unless it is marked on-body, turns off its
	/// shadows, loops its animation and records it for cleanup by ClearPrevScene.
	/// </summary>
	public void CreateModel(CommandCreateModel modelData) {
		string name = modelData.modelName;
		// An empty name returns before SetCommandDone, so the CreateModel command stays running.
		if (string.IsNullOrEmpty(name))
			return;
		GameObject go = ResourceMgr.LoadAsset<GameObject>(ResourcesType.ExtraModel, name);
		if (go) {
			if (modelData.isOnBody) {
			} else {
				go.transform.position = modelData.worldPosition;
				go.transform.rotation = Quaternion.Euler(modelData.worldRotate);
			}
            SkinnedMeshRenderer[] SkinnedMesh = go.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach (SkinnedMeshRenderer skin in SkinnedMesh)
			{
                skin.castShadows = false;
                skin.receiveShadows = false;
                skin.useLightProbes = true;
			}
            Animation panimation = go.GetComponentInChildren<Animation>();
            if (panimation)
            {
                panimation.wrapMode = WrapMode.Loop;
            }
            
            go.SetActive(true);
			go.name = modelData.modelName;
            extraModels.Add(go);
		}
		// Runs even when loading returned nothing, so the command never blocks the passage.
		SetCommandDone(CommandType.CreateModel);
	}

	public void RemoveModel(string name) {
		if (!string.IsNullOrEmpty(name)) {
			// The model is destroyed and its entry is removed from extraModels.
			GameObject go = extraModels.Find(m => m.name == name);
			if (go) {
				extraModels.Remove(go);
				Destroy(go);
			} else {
				Logger.Log("You want to remove model is not found the name is " + name);
			}
		}
	}
	/// <summary>
	/// 技能测试器-Skill: 跳过在游戏
	/// </summary>
	public void SkipCurPart()
	{
        // Breaks continued commands too, jumps to the part's last passage, finishes the text
        // typing at once and unpauses.
        BreakCommands(true);
        StartPassage(currentPart.Passage.Count - 1);
		UICtrl.typeEffect.Finish();
        ScenarioPause(false);
	}

	/// <summary>
	/// Jumps ahead to the next choice or branch point after confirmation. When none remains, it
	/// offers to stop the scenario instead. Both prompts unpause when answered.
	/// </summary>
	public void Skip()
    {
        int newPassageId = 0;
        int newPartId = 0;
        bool ifskipisnull = false;
        // The out values stay 0 when the current part is null, and ifskipisnull is set only when
        // no later point exists.
        GetSkipPosition(passageId, currentPart, out newPassageId, out newPartId, out ifskipisnull);
        if(ifskipisnull)
        {
            TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("StopPlayScenario"), () =>
            {
                ScenarioPause(false);
                BreakCommands(true);
                ExitScenario();
            }
            , () =>
            {
                ScenarioPause(false);
            }, true);
        }
        else
        {
            TipsManager.Instance.ShowTips(TipsType.YesNo, GameConstDB.Instance.GetConstByKey("ConfirmSkipScenario"), () =>
            {
                BreakCommands(true);
                ScenarioPause(false);
                if(partId != newPartId)
                {
                    partId = newPartId;
                    passageId = newPassageId;
                    isDelaying = false;
                }
                else
                {
                    passageId = newPassageId;
                    isDelaying = false;
                }
                // The ids were written directly, bypassing the setters, and the UI confirm handler
                // takes over from here.
                mUICtrl.OnSureClick();
            }
            , () =>
            {
                ScenarioPause(false);
            }, true);
        }
	}

    /// <summary>
    /// Looks for the first passage whose commands include ShowChoicesDialog or InsertBranch. It
    /// scans the current part from curPassageId, then each later part from its first passage. Null
    /// passages and commands are skipped.
    /// </summary>
    private void GetSkipPosition(int curPassageId, DialogPart curPart, out int endPassageId, out int endPartId, out bool ifskipisnull)
    {
        endPassageId = 0;
        endPartId = 0;
        ifskipisnull = false;
        if(curPart == null)
        {
            Logger.LogWarning("GetSkipPosition: curPart is null.");
            return;
        }
        DialogPassage curPassage = null;
        int i = curPassageId;
        for (; i < curPart.Passage.Count; i++)
        {
            curPassage = curPart.Passage[i];
            if(curPassage == null || curPassage.Command == null)
            {
                continue;
            }

            foreach (CommandBase command in curPassage.Command)
            {
                if(command == null)
                {
                    continue;
                }

                if (command.type == CommandType.ShowChoicesDialog || command.type == CommandType.InsertBranch)
                {
                    // In the current part the result is the list index i, while later parts report
                    // passage.id.
                    endPassageId = i;
                    endPartId = curPart.id;
                    return;
                }
            }
        }

        i = curPart.id + 1;
        if (null == ScenarioDB.Instance || null == ScenarioDB.Instance.Part)
        {
            Logger.LogWarning("GetSkipPosition: ScenarioDB.Instance or ScenarioDB.Instance.Part is null.");
            return;
        }
        DialogPart nextPart = null;
        for (; i < ScenarioDB.Instance.Part.Count; i++)
        {
            nextPart = ScenarioDB.Instance.Part[i];
            if (nextPart == null || nextPart.Passage == null)
            {
                continue;
            }

            foreach (DialogPassage passage in nextPart.Passage)
            {
                if (passage == null || passage.Command == null)
                {
                    continue;
                }

                foreach (CommandBase command in passage.Command)
                {
                    if(command == null)
                    {
                        continue;
                    }

                    if (command.type == CommandType.ShowChoicesDialog || command.type == CommandType.InsertBranch)
                    {
                        endPassageId = passage.id;
                        endPartId = i;
                        return;
                    }
                }
            }
        }
        // Reached only when no later point exists; the pending delay is also cancelled.
        ifskipisnull = true;
        isDelaying = false;
    }

	/// <summary>
	/// Resets playback and the outfit. Date mode stops there; otherwise the scene objects and this
	/// controller are destroyed. Debug mode stops next; normal play sends the leave request,
	/// returns to the hall state and reopens the map, with saved state when the popped entry was
	/// the map.
	/// </summary>
	public void ExitScenario()
	{
        IsPlaying = false;
        partId = 0;
        passageId = 0;
        executeCommands.Clear();
	    GameMainController.Instance.MainActor.SetDressUpMode(PlayerEquipMode.Free);
		GameMainController.Instance.StartCoroutine(GameMainController.Instance.MainActor.DressOrigialCloths(null));
        if (IsDateMode)
            return;
        ClearGameObjects();
        if (IsDebugMode)
            return;
        LeaveLevelReq req = new LeaveLevelReq();
        NetworkLogic.SendProto(req, false);

        GameMainController.Instance.CurGameState = GameState.Hall;
        GameMainController.Instance.CurScenarioInfo = default(ScenarioInfo);

		var runtimeData = SceneManager.Instance.PopStack();

		if (runtimeData != null && runtimeData.Scene == GameScene.Map)
		{
			SceneManager.Instance.ShowScene(GameScene.Map, runtimeData, LevelID);
			return;
		}
		SceneManager.Instance.ShowScene(GameScene.Map, LevelID);
	}

    /// <summary>
    /// 清理与场景相关的各种objects的引用。
    /// </summary>
    public void ClearGameObjects()
    {
        // Removes characters and models, destroys the scenario database and finally this
        // controller's own object.
        if (gameObject != null)
        {
            ClearPrevScene();
        }
        if (m_ScenarioDb != null)
        {
            SpecialObjManager.Destroy(m_ScenarioDb.gameObject);
        }
        SpecialObjManager.Destroy(gameObject);
    }

	#region Test code
	// Effect Test
    public static void PlayEffect(OtomeTrack track)
    {
		// Same placement and layer rules as the command version, but driven by a track and
		// returning early when the effect fails to load.
		EffectType type = track.effectType;
		GameObject effect = ResourceMgr.LoadAsset<GameObject>(ResourcesType.Effect, track.gameObjectName);
		if (null == effect)
			return;
		effect.name = track.gameObjectName;
		if(type == EffectType.SceneFX) {
			effect.transform.position = track.effectposition;
			effect.transform.rotation = Quaternion.Euler(track.effectrotation);
		}

		string layer = "Effect";
		if(type == EffectType.CameraFX)
			layer = "Effect_Cam";

		GlobalFunc.SetLayerRecursion(effect, layer);

		effect.SetActive(true);
		effects.Add(effect);
		if(type == EffectType.CameraFX)
			CreateEffectCamera();
    }
	// start passage from outside. 
	public void StartPassageExternal(DialogPassage dp)
	{
		// Shows one passage supplied from outside. Unlike StartPassage, it does not reset
		// PassageTime, run commands or clear the continue block.
		UICtrl.EnableClick(dp.isBreak);
		ClickNotify.SetActive(false);
		
		// Voice
		if (!string.IsNullOrEmpty(dp.Voice))
			AudioController.Instance.PlayVoice(dp.Voice);
		
		// ShowImage
		ShowImage(dp);
		// ShowDialog
		ShowDialog(dp);
	}

	/// <summary>
	/// Acts only when the first tracked command is PlayCutScene. The coroutine is started by its
	/// string name.
	/// </summary>
	public void HideDialogInCutScene() {
		if (executeCommands.Count > 0 && executeCommands[0].type == CommandType.PlayCutScene)
		{//delay the hide operation for a short time
			StartCoroutine ("WaitForHideDialog");
		}
	}

	/// <summary>
	/// Waits showNextDelay seconds, which a paused time scale stretches, and then hides the dialog
	/// panel.
	/// </summary>
	private IEnumerator WaitForHideDialog() {		
		yield return new WaitForSeconds(showNextDelay);
		UICtrl.dialogPanel.gameObject.SetActive (false);
		yield return null;
	}

	/// <summary>
	/// Suspends its caller frame by frame until OnClick sets ClickOK; each call resets the flag
	/// first.
	/// </summary>
	public IEnumerator Log(InterruptMessage msg, string param1, string param2) {
        ClickOK = false;
        Logger.Log("open your UI ");
        while(!ClickOK)
        {
            yield return null;
        }
        Logger.Log("close UI"); 
        yield return null;
    }
    public void OnClick()
    {
        ClickOK = true;
    }

	#endregion
}
