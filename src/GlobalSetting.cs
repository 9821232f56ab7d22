/*
 * Acts as the persistent core of the game. The first instance becomes the static core and survives
 * scene loads, and a fixed-step state machine takes it from setup through the logo to the title
 * and into play. It owns the saved data in GD, the account and its orders, and writes them as
 * three XML files under the persistent data path; on load, the account's room position takes
 * precedence over GlobalData's. It also keeps the Root object that scene content hangs from, the
 * prefab in the Interface slot, ad timing, talk history, flag tests and text speed.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GlobalSetting : Link_Base{
    public const bool isTrial = true;
    public const int iTrialRoomID = 14;
    public const int iTrialRoomST = 1;
    public const string ReleaseURL = "fb://page/000000000000000";

    public const string URL_FB = "fb://page/000000000000000";
    public const string URL_WEIBO = "sinaweibo://userinfo?uid=0000000000";

    // ===================================
    public class Config
    {
        public const bool isShowClickPoint = false;
        public const string AhAppVersion = "1.2.170913";

        public const bool DebugWindow = false;

        public const float AudioMaxVelume = 0.5f;

        public const float LIGHT_MASK_ALPHA = 0.7f;

        public const string CHAR_SELF_DSP_TEXT_COLOR = "#E5D48F";
        public const int TEXT_SPEED_FAST = 0;
        public const int TEXT_SPEED_NORMAL = 6;
        public const int TEXT_SPEED_SLOW = 10;

        public const int NOTEBOOK_HEAD_FONT_SIZE = 28;
        public const string NOTEBOOK_HEAD_FONT_COLOR = "black";

        public const string NOTEBOOK_HEAD_NUM_FONT_COLOR = "red";

        public const int NOTEBOOK_CONTENT_FONT_SIZE = 24;
        public const string NOTEBOOK_CONTENT_FONT_COLOR = "black";

        public const int NOTEBOOK_FOOTER_FONT_SIZE = 24;
        public const string NOTEBOOK_FOOTER_FONT_COLOR = "#800000";

        public const bool GameDebug = false;
        
        public const float Min_LoadingSec = 1.0f;
        public const float LogoSec = 2.5f;
        public const float TitleSec = 1.5f;

        public const bool SaveActive = true;

        public const float BlankItem = 0f;

        public const float GameFadeIn = 3f;
        public const float BG2FadeIn = 2f;
    }

    /// <summary>
    /// OBJG values index GameOBJ, and MAX is its length, so Start makes a two-slot array.
    /// </summary>
    public enum OBJG { Root = 0, Interface, MAX };

    /// <summary>
    /// These are the states of the start-up machine run by Update_Game; MAX sizes GState's state
    /// list in Start.
    /// </summary>
    private enum STATE_START { INIT = 0, EDITER, GOLOGO, GOTITLE, WAIT, MAX };
    /// <summary>
    /// GetSelect: TEST is the editor's (never set); StartGame uses 1 new game, 2 continue and 3 a
    /// chosen room.
    /// </summary>
    public enum SELECT { TEST = 0, ITEMTEST = 4 };
    // ===================================
    public static GlobalSetting core;
    public TestLoadingADMode TestLoadingAD;
    
    public bool isDebugPrint = false;

    public int AD_NEED_RUN_AFFER_SKIP_TIMES = 2;
    public int AD_NEED_SHOW_WAIT_SECONDS = 2;

    public float fLoadingSec = Config.Min_LoadingSec;
    
    public bool bEditer = false;
    public bool bTestGame = false;


    protected GameState GState = new GameState();

    private string sDataPath;
    protected GameObject[] GameOBJ;

    public GlobalData GD = new GlobalData();
    public CommonData CD = new CommonData();
    public Account account = new Account();
    public Account_Orders account_Orders = new Account_Orders();
    public Transform Root;

    public Audio aAudio;

    public IAPManager oIAPManager;

    float fTimeFlag;
    private float ADSaveTime;//儲存時間

    /// <summary>
    /// When this is above 0 during Awake, the scene Root is rebuilt and the state machine restarts
    /// at the title or editor state instead of INIT.
    /// </summary>
    public int iRePlay = 0;
    int iSelect;

    private TalkListHistory m_TalkListHistory = new TalkListHistory();
    public TalkListHistory TalkHistory { get { return m_TalkListHistory; } }
    public void clearTalkHistory() {
        m_TalkListHistory.clear ();
    }

    public void addTalk(string charid, string charName, string charTalk) {
        m_TalkListHistory.addTalkItem (charid, charName, charTalk);
    }
    
    // ======================

    public bool isShowAd = true;
    public bool isShowApplicationWaitPopUp = false; // false

    public int iTestGameOverMoreThenRoomID = 10001;
    public string testGame = "Game203";
    private string AnalyticsWeaponID = "Weapon_1234";


    public bool isFirstLoadinfAD = true;
    public float ADfCD = 10f;//CD時間 

    public string ADGameID = string.Empty;


    /// <summary>
    /// Stays true until a save is written; Init and CleanUserData set it again after saving.
    /// </summary>
    public bool isNewGame = true;
    public bool isLoading = false;
    public bool isShowTitleAllBtn = true;
    public bool isCloseADLoading = false;
    
    public void SetADTime()
    {
        ADSaveTime = Time.fixedTime;
    }

    /// <summary>
    /// Returns true once ADfCD seconds of Time.fixedTime have passed since SetADTime. With ADfCD at
    /// 10 and a save at 3.0, it turns true at 13.0. Awake sets the first baseline.
    /// </summary>
    public bool CompADTime1()
    {
        float fElapsed = Time.fixedTime - ADSaveTime;
        if (fElapsed >= ADfCD)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void PrepareAD()
    {
        if (isFirstLoadinfAD)
        {
            isShowAd = false;
            isFirstLoadinfAD = false;
            isCloseADLoading = true;
        }
        else
        {
            isShowAd = true;
            isCloseADLoading = false;
        }
    }

    

    /// <summary>
    /// Maps core.GD.RoomID, not a passed value, to the place name saved with each note. IDs 2 and
    /// 11, 15 and 24, and 19, 23 and 25 share a name. IDs outside 1 to 25 give five dots followed
    /// by the number, so 30 gives ".....30".
    /// </summary>
    public string getCurRoomForNotebook() {

        string result = string.Empty;

        switch (core.GD.RoomID) {
            case 1:
                result = "309號房";
                break;
            case 2:
                result = "飯店的圖書館";
                break;
            case 3:
                result = "陰森的圖書館";
                break;

            case 4:
                result = "飯店的辦公室";
                break;

            case 5:
                result = "宿舍門外";
                break;

            case 6:
                result = "宿舍";
                break;

            case 7:
                result = "宿舍地下室";
                break;

            case 8:
                result = "陽介的臥室？";
                break;

            case 9:
                result = "梨乃的房間外";
                break;

            case 10:
                result = "梨乃的房間";
                break;

            case 11:
                result = "飯店的圖書館";
                break;

            case 12:
                result = "詭異的病房";
                break;

            case 13:
                result = "廢棄的櫃檯";
                break;

            case 14:
                result = "酒窖";
                break;

			case 15:
				result = "怪怪的儲藏間";   
				break;

			case 16:
				result = "交誼廳";   
				break;

			case 17:
				result = "娛樂間";   
				break;

			case 18:
				result = "辦公室";   
				break;

			case 19:
				result = "雅人的房間";   
				break;
							
			case 20:	
				result = "實驗室";   
				break;

			case 21:
				result = "旅店的走廊";   
				break;

			case 22:
				result = "浴室";
				break;

			case 23:
				result = "雅人的房間";
				break;

			case 24:
				result = "怪怪的儲藏間";
				break;

			case 25:
				result = "雅人的房間";
				break;
				
			default:
                result = ("....." + core.GD.RoomID);
                break;
        }

        return result;
    }

    /// <summary>
    /// Returns false only at that exact room and sub-state. Room 14 at sub-state 0, or any other
    /// room, still returns true.
    /// </summary>
    public bool checkTrialCanPlay() {//iTrialRoomID=14,iTrialRoomST=1
        bool result = true;
        if (core.GD.RoomID == iTrialRoomID && core.GD.RoomST == iTrialRoomST) {
            result = false;
        }
        return result;
    }

    // ======================
    public int GetSelect(){
        return iSelect;
    }

	/// <summary>
	/// Logs only when core exists and core's isDebugPrint is on, whichever instance the call is
	/// made on.
	/// </summary>
	public void Print(string str){
		if (core != null && core.isDebugPrint) {
			Debug.Log (str);
		}
	}

    /// <summary>
    /// Returns the Link_Base on whatever object sits in the Interface slot, which is the LOGO,
    /// Title or GameCtrl prefab depending on the state.
    /// </summary>
    public Link_Base GetController()    {
        return (GameOBJ[(int)OBJG.Interface].GetComponent<Link_Base>());
    }
    
    public string GetSaveDataPath()
    {
        return(sDataPath);
    }

    /// <summary>
    /// Both order methods make the same call and then save, so all three files are written after
    /// every order.
    /// </summary>
    public void newOrder(string sOrderId, string order_product_id) {

        account_Orders.newOrder (account, sOrderId, order_product_id);
        SaveUserData ();
    }

    public void renewOrder(string sOrderId, string order_product_id) {
        account_Orders.newOrder (account, sOrderId, order_product_id);
        SaveUserData ();
    }
    
    /// <summary>
    /// A save counts as existing when GlobalData.xml and account.xml are both present, or, from
    /// version 1.0.3 on, when GlobalData.xml alone is present (a save from before account.xml).
    /// </summary>
    private bool checkNewGame() {
        bool result = true; // NewGame

        // With Config.AhAppVersion at 1.2.170913, the version test always passes, so
        // GlobalData.xml alone is enough to count as a save.
        if (File.Exists (sDataPath + "/GlobalData.xml")) { // XML 存在
            if (File.Exists (sDataPath + "/account.xml")) { // XML 存在、帳號檔案也存在
                result = false;
            } else if (System.Version.Parse(Config.AhAppVersion) >= new System.Version(1, 0, 3)) {
                result = false;
            }
        }// XML 沒檔案

        return result;
    }

    public void SaveUserData() {
        SaveUserData ("GlobalData");
    }

    public void LoadUserData() {
        LoadUserData ("GlobalData");
    }

    public void SaveUserData(string filename){
        // Any save, even for an unknown name, marks the game as no longer new.
        isNewGame = false;

        switch (filename) {
        case "GlobalData":
            GT.Seialize<GlobalData>(sDataPath + "/" + filename + ".xml", GD);
            break;
        default:
            break;
        }

        // The position is copied into the account on every save, so account.xml and GlobalData.xml
        // agree after this call. An unknown filename skips GlobalData.xml but still writes the
        // account and orders files.
        account.RoomID = GD.RoomID;
        account.SubRoomID = GD.SubRoomID;
        account.RoomST = GD.RoomST;
        GT.Seialize_a<Account> (sDataPath + "/account.xml", account);
        GT.Seialize<Account_Orders> (sDataPath + "/account_orders.xml", account_Orders);

    }
    public void LoadUserData(string filename){
        switch (filename) {
        case "GlobalData":
            // For any other name GD stays as it was, and the account section below still runs.
            GD = GT.Deserialize<GlobalData>(sDataPath + "/" + filename + ".xml");
            break;
        default:
            break;
        }

        if (File.Exists (sDataPath + "/account.xml")) {
            account = GT.Deserialize_a<Account> (sDataPath + "/account.xml");
            // A stored room of 0 or less is replaced by room 1 before it is copied into GD. The
            // account's position then overrides the one read from GlobalData.xml.
            if (account.RoomID <= 0) {
                account.RoomID = 1;
            }

            GD.RoomID = account.RoomID;
            GD.SubRoomID = account.SubRoomID;
            GD.RoomST = account.RoomST;
        } else {
            // With no account file, the position loaded from GlobalData.xml is kept and a fresh
            // account is written with it.
            account.newUser ();
            account.RoomID = GD.RoomID;
            account.SubRoomID = GD.SubRoomID;
            account.RoomST = GD.RoomST;
            GT.Seialize_a<Account> (sDataPath + "/account.xml", account);
        }
        
        // A missing orders file is created from the orders held in memory.
        if (File.Exists (sDataPath + "/account_orders.xml")) {
            account_Orders = GT.Deserialize<Account_Orders> (sDataPath + "/account_orders.xml");
        } else {
            GT.Seialize<Account_Orders> (sDataPath + "/account_orders.xml", account_Orders);
        }
    }

    /// <summary>
    /// Deletes all three save files, resets GD, the account and the orders in memory, and writes
    /// fresh files. isNewGame is set after SaveUserData because that call clears it.
    /// </summary>
    public void CleanUserData(){
        if (File.Exists (sDataPath + "/GlobalData.xml")) {
            File.Delete (sDataPath + "/GlobalData.xml");
        }

        if (File.Exists (sDataPath + "/account.xml")) {
            File.Delete (sDataPath + "/account.xml");
        }
        
        if (File.Exists (sDataPath + "/account_orders.xml")) {
            File.Delete (sDataPath + "/account_orders.xml");
        }

        GD.init();
        account.newUser();
        account_Orders.clean ();
        SaveUserData ();
        isNewGame = true;
    }
    // ----
    public void AnalyticsEventLog(string sEvent, string smsg){
        float time = Time.time;
        string strPlat  = Application.platform.ToString();
        string uID      = GlobalSetting.core.GetInstanceID().ToString();
    }

    /** App Quit **/
    void OnApplicationQuit() {
        AnalyticsEventLog ("OnApplicationQuit", string.Empty);
    }
    
    private void Awake()
    {
        string strMsg = "====GlobalSetting=====Awake========== core [    " + (core == null ? "null" : core.GetInstanceID().ToString()) 
            + " ]=======gameObject[" + gameObject.GetInstanceID() + "]===========================================================";

        // Only the first instance becomes core and survives scene loads. A later instance is
        // destroyed, but Destroy is deferred to the end of the frame, so the rest of this Awake
        // still runs against core.
        if (core == null){
			core = this;
			DontDestroyOnLoad(gameObject);
		}

        AnalyticsEventLog("Application Start", string.Empty);

        if (core != this){
			Destroy (gameObject);
		}
        Print(strMsg);

        // core.GameOBJ was created earlier by core's own Start, so Root can be rebuilt here. The
        // state is then set directly to the editor or title state.
        if (core.iRePlay > 0) {
            Destroy(core.GameOBJ[(int)OBJG.Root]);
            core.GameOBJ[(int)OBJG.Root] = new GameObject();
            core.GameOBJ[(int)OBJG.Root].name = "Root";
            core.Root = core.GameOBJ[(int)OBJG.Root].transform;

            if (bEditer) {
                core.GState.m_State = (int)STATE_START.EDITER;
            } else {
                core.GState.SetState((int)STATE_START.GOTITLE);
            }
        }else{
            // On a first start, INIT is set here and again in Start after GState is initialised.
            core.GState.m_State = (int)STATE_START.INIT;
        }

        SetADTime();
    }

    void Start () {
        Print("====GlobalSetting=====Start========== core [    " + core + " ]==================================================================");
        // Keeps the screen from dimming or sleeping while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameOBJ = new GameObject[(int)OBJG.MAX];

        GState.InitState((int)STATE_START.MAX);
        if (bEditer) {
            GState.m_State = (int)STATE_START.EDITER;
        }else{
            GState.m_State = (int)STATE_START.INIT;
        }
    }

    /// <summary>
    /// The state machine runs in FixedUpdate, so each state step happens once per fixed step.
    /// Time.deltaTime read inside it returns the fixed step length.
    /// </summary>
    private void FixedUpdate () {
        Update_Game();
    }

    /// <summary>
    /// Escape is ignored during the start-up states. From WAIT on, the first press creates the
    /// AppQuit prefab under Root and sets the flag, so later presses do nothing.
    /// </summary>
    private void checkKeyPressEscToQuit() {
        switch (GState.m_State) {
            case (int)STATE_START.INIT:
            case (int)STATE_START.EDITER:
            case (int)STATE_START.GOLOGO:
            case (int)STATE_START.GOTITLE:
                break;

            case (int)STATE_START.WAIT:
            default:
                if (Input.GetKeyDown(KeyCode.Escape) && !isShowApplicationWaitPopUp) {
                    GT.Instantiate("Prefab/AppQuit", "AppQuit", Root);
                    isShowApplicationWaitPopUp = true;
                }
                break;

        }
    }
    
    void Update_Game() {
        checkKeyPressEscToQuit();

        // While the quit pop-up flag is set, no state advances.
        if (isShowApplicationWaitPopUp) return;

        // WAIT has no case, so once play starts the machine idles until ReGotoGoTitle or a replay
        // sets a new state.
        switch (GState.m_State){
            case (int)STATE_START.INIT:
                Init();
                break;
                
            case (int)STATE_START.GOLOGO:
                GoLOGO();
                break;
                
            case (int)STATE_START.GOTITLE:
                GoTitle();
                break;
                
            case (int)STATE_START.EDITER:
                this.Editer();
                break;
        }
    }

    /// <summary>
    /// Skips the logo and title, starts from a fresh GD without reading any saves, and goes
    /// straight to GameCtrl in WAIT.
    /// </summary>
    void Editer(){
        sDataPath = Application.persistentDataPath;
        GD.init();
        ResetRoot();
        Destroy(GameOBJ[(int)OBJG.Interface]);
        GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/GameCtrl", "GameCtrl");                           
        GState.SetState((int)STATE_START.WAIT);
    }

    /// <summary>
    /// GD.init runs first, so the flag list from the data file exists when no save is found. When a
    /// save is found, LoadUserData replaces GD with the stored copy.
    /// </summary>
    void Init() {
        sDataPath = Application.persistentDataPath;

        //====初始資料
        GD.init();

        if (!checkNewGame ()) {
            isNewGame = false; // 有遊戲紀錄
            Print ("init....... file exist .......LoadUserData(" + sDataPath + "/GlobalData.xml)");
            LoadUserData ();
        } else {
            Debug.Log ("GlobalSetting init (735) : checkNewGame ==> false ");
            account.newUser ();
            // A new player gets all three save files written at once. That also clears isNewGame,
            // so it is set back to true afterwards.
            SaveUserData ("GlobalData");
            isNewGame = true; // 沒有遊戲記錄
        }
        
        ResetRoot();
        GState.SetState((int)STATE_START.GOLOGO);
        oIAPManager = IAPManager.Instance;
    }

    void GoLOGO() {
        // Sub-steps run one per fixed step, in order: wait one step, create the LOGO prefab and
        // start a LogoSec (2.5 s) countdown, destroy the prefab when the countdown drops below 0,
        // then switch to GOTITLE.
        switch (GState.Content[GState.m_State].ST){
            case 0:
                GState.Content[GState.m_State].AddST(); 
                break;

            case 1:
                GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/LOGO", "LOGO");
                fTimeFlag = Config.LogoSec;
                GState.Content[GState.m_State].AddST(); 
                break;
                
            case 2:
                fTimeFlag -= Time.deltaTime;
                if (fTimeFlag < 0){
                    Destroy (GameOBJ[(int)OBJG.Interface]);
                    GameOBJ[(int)OBJG.Interface] = null;
                    GState.Content[GState.m_State].AddST(); 
                }
                break;

            case 3:
                GState.SetState((int)STATE_START.GOTITLE);
                break;

        }//switch
    }
    
    public void ReGotoGoTitle() {
        ResetRoot();
        GState.SetState((int)STATE_START.GOTITLE);
        // The sub-step is zeroed here so GoTitle starts again from case 0 and rebuilds the title.
        GState.Content[GState.m_State].ST = 0;
    }

    void GoTitle() {
        switch (GState.Content[GState.m_State].ST){
            case 0:
                GState.Content[GState.m_State].AddST();
                break;

            case 1:
                aAudio.PlayMU("Title");
                
                // The old interface object is destroyed and unused assets are unloaded before
                // Title takes its slot.
                Destroy (GameOBJ[(int)OBJG.Interface]);
                GameOBJ[(int)OBJG.Interface] = null;
                Resources.UnloadUnusedAssets();
                System.GC.Collect();

                GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/Title", "Title");
                GState.Content[GState.m_State].AddST();
                break;

            // The title then sits at sub-step 2, and StartGame moves on to play.
            case 2:
                switch (iSelect){
                    case 1:
                    case 2:
                        break;
                }
                break;

        }
    }

    /// <summary>
    /// The chosen room and sub-state go into core.GD before StartGame. Select 3 keeps GetSaveData
    /// from overwriting them.
    /// </summary>
    public void StartGameWithChoiceRoom(int Roomid, int subid) {
        core.GD.RoomID = Roomid;
        core.GD.RoomST = subid;
        StartGame(3);
    }

    public void StartGame(int select) {
        // iSelect is only recorded here; GetSaveData reads it later to choose between a new save
        // and loading.
        iSelect = select;

        isFirstLoadinfAD = true;

        Destroy (GameOBJ[(int)OBJG.Interface]);
        GameOBJ[(int)OBJG.Interface] = null;

        // purpose -- for mem garbage collection!!
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // purpose -- for mem garbage collection!!

        GameOBJ[(int)OBJG.Interface] = GT.Instantiate("Prefab/GameCtrl", "GameCtrl");
        GState.SetState((int)STATE_START.WAIT);
    }

    public void GetSaveData(){
        // A value of 1 starts over: GD is reset and saved at once, replacing any earlier save. A
        // value of 2 loads the save. Any other value, such as 3 from StartGameWithChoiceRoom,
        // leaves GD as it was set.
        switch (iSelect){
            case 1:
                GD.init();
                SaveUserData();
                break;
            case 2:
                LoadUserData();
                break;
        }
    }

    /// <summary>
    /// Destroys the old Root first when there is one, then creates a new empty Root.
    /// </summary>
    public void ResetRoot2() {
        if (GameOBJ[(int)OBJG.Root] != null){
            Destroy(GameOBJ[(int)OBJG.Root]);
        }
        GameOBJ[(int)OBJG.Root] = new GameObject();
        GameOBJ[(int)OBJG.Root].name = "Root";
        Root = GameOBJ[(int)OBJG.Root].transform;
    }

    /// <summary>
    /// Creates the new Root before destroying the old one, so Root never points at a destroyed
    /// object. Unity defers Destroy, so both objects exist until the frame ends.
    /// </summary>
    public void ResetRoot() {
        GameObject clean = GameOBJ[(int)OBJG.Root];
        GameOBJ[(int)OBJG.Root] = new GameObject();
        GameOBJ[(int)OBJG.Root].name = "Root";
        Root = GameOBJ[(int)OBJG.Root].transform;
        Destroy(clean);
    }

    /// <summary>
    /// Adopts an object made by the caller as Root, renames it and destroys the previous Root.
    /// </summary>
    public void SetRoot(GameObject newRoot) {
        GameObject clean = GameOBJ[(int)OBJG.Root];
        GameOBJ[(int)OBJG.Root] = newRoot;
        GameOBJ[(int)OBJG.Root].name = "Root";
        Root = GameOBJ[(int)OBJG.Root].transform;
        Destroy(clean);
    }
    
	/// <summary>
	/// Tests a condition written as ID_op_value against GD.Flag, where op is =, &gt; or &lt;.
	/// Example: "12_&gt;_3" is true when flag 12 has ST 5 and false when it has ST 3. Only the
	/// first flag with that ID is tested. An unknown ID or operator passes and an empty string
	/// fails. A matching ID with fewer than three parts, or with a non-numeric value, throws.
	/// </summary>
	public bool CheckActFlag(string flag) {
        if (flag == string.Empty)
        {
            return false;
        }

        string[] sTemp = flag.Split("_"[0]);
        
        for (int i = 0; i < GD.Flag.Count; i++) {
            if (GD.Flag[i].ID == sTemp[0]){
                switch(sTemp[1]){ 
                    case "=":
                        if(GD.Flag[i].ST != int.Parse(sTemp[2])) {return false;}
                        break;
                    case ">":
                        if (GD.Flag[i].ST > int.Parse(sTemp[2])){;
                        }else{  return false;}
                        break;
                    case "<":
                        if(GD.Flag[i].ST < int.Parse(sTemp[2])) {;
                        }else{  return false;}
                        break;
                }
                break;
            }
        }

        return true;
    }
    #region for notes/settings text speed
    /// <summary>
    /// Changing the speed saves at once, writing all three save files.
    /// </summary>
    public void SetTextSpeed(int ispeed) { core.GD.TextDspSpeed = ispeed; SaveUserData (); }
    public int GetTextSpeed() { return core.GD.TextDspSpeed; }
    /// <summary>
    /// Turns the stored speed into a Config value: SLOW gives 10, NORMAL 6 and FAST 0, and any
    /// other value gives 0. The default, NORMAL, gives 6.
    /// </summary>
    public int GetTextSpeedCDN() {
        int result = 0;
        switch (core.GD.TextDspSpeed) {
        case (int)TEXT_SPEED.SLOW:  result = Config.TEXT_SPEED_SLOW;   break;
        case (int)TEXT_SPEED.NORMAL:result = Config.TEXT_SPEED_NORMAL;         break;
        case (int)TEXT_SPEED.FAST:  result = Config.TEXT_SPEED_FAST;   break;
        default: break;
        }
        return result;
    }
    /// <summary>
    /// These values are saved as ints in GD.TextDspSpeed, so reordering them changes what old saves
    /// mean.
    /// </summary>
    public enum TEXT_SPEED { SLOW=0, NORMAL, FAST};
    #endregion
}
