/*
 * Runs one play session as a per-frame state machine: Update dispatches on GState.m_State, and
 * each handler steps through its own counter GState.Content[state].ST. Play goes INIT, then LOAD
 * (or straight to ROOMSETTING in test modes), then ROOMSETTING, which builds the room's
 * background, seek layer and UI. From there it goes to SINARIO1 for an opening script or to SEEK,
 * where clicks arrive through BTNProc and are carried out in SEEK_PROC; ENDING saves and leaves
 * the scene. Scene objects live in GameOBJ, indexed by OBJG.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;     // List

public class GameCtrl : Link_Base {
	/// <summary>
	/// Top-level states; MAX sizes GState's per-state content in Start.
	/// </summary>
	public enum STATE_START
	{
		INIT = 0,
		LOAD,
		ROOMSETTING,
		SINARIO1,
		SEEK,
		SEEK_PROC,
		ENDING,
		MAX
	} // enum

	/// <summary>
	/// Index of each managed scene object in GameOBJ; MAX gives the array length.
	/// </summary>
	public enum OBJG
	{
		Function = 0,
		Loading,
		BackGround, // 2
		TalkSys,
		UI,
		Seek,
		BG2,        // 6
		SelectRoom,
		MsgBox,
		Mission,
		TalkView,
		Ending,
		MAX
	} // enum
	
	/// <summary>
	/// Set true to restart at INIT on the next Update.
	/// </summary>
	public bool Reset = false;
	
	private GameState GState = new GameState();
	
	public int DebugChara = -1;
	
	/// <summary>
	/// When not -1, Load applies this once and resets it to -1; DebugTime works the same way for
	/// TimePo.
	/// </summary>
	public int DebugRoom = -1;
	
	public int DebugTime = -1;
	
	/// <summary>
	/// True when ROOMSETTING is re-entered for a sub-room change, telling it to reuse the existing
	/// BackGround, Seek and UI objects instead of creating new ones.
	/// </summary>
	private bool isChangeSubRoom = false;
	
	/// <summary>
	/// Last clicked object name and its resolved action, written by ChackAct and read in SEEK_PROC
	/// step 0.
	/// </summary>
	private ClickItem cClickTarget = new ClickItem();
	
	public GameObject test;
		
	public GameObject[] GameOBJ;
		
	/// <summary>
	/// Action rows for the current room and sub-room, rebuilt by ResetActList and passed to
	/// Seek.ActCheck.
	/// </summary>
	private List<string[]> ActList = new List<string[]>();
	
	public Camera cCamera;
	
	// 劇本1
	private MTextReader Txt_Sinario1;

	/// <summary>
	/// Request to remove the loading overlay; Update acts on it only when the timer and
	/// core.isCloseADLoading also allow it.
	/// </summary>
	public bool DelLoading = false;
	private bool isNeedResetRootForRoomSetting = true;
	
	public bool IsGameCtrlStateInSINARIO1() {
		return ( GState.m_State == (int) GameCtrl.STATE_START.SINARIO1 );
	} // function IsGameCtrlStateInSINARIO1()
	
	public int GetGameCtrlState() {
		return GState.m_State ;
	} // function 
	
	/// <summary>
	/// Readable state name for logs; unknown values give "NONE".
	/// </summary>
	public string STATE_DSP(int st) {
		switch(st) {
			case (int) GameCtrl.STATE_START.INIT : return "INIT"; break;
			case (int) GameCtrl.STATE_START.LOAD : return "LOAD";	break;
			case (int) GameCtrl.STATE_START.ROOMSETTING : return "ROOMSETTING"; break;
			case (int) GameCtrl.STATE_START.SINARIO1 : return "SINARIO1"; break;
			case (int) GameCtrl.STATE_START.SEEK : return "SEEK"; break;
			case (int) GameCtrl.STATE_START.SEEK_PROC : return "SEEK_PROC"; break;
			case (int) GameCtrl.STATE_START.ENDING : return "ENDING"; break;
			case (int) GameCtrl.STATE_START.MAX : return "MAX"; break;
			default : return "NONE"; break;
		} // switch
	} // function STATE_DSP(int st)

	void Start () {
		// Must run before the first Update, because Init writes into GameOBJ and the handlers read
		// GState.Content.
		GState.InitState((int) GameCtrl.STATE_START.MAX);
		GState.m_State = (int) GameCtrl.STATE_START.INIT;
	
		GameOBJ = new GameObject[(int) GameCtrl.OBJG.MAX];
	}
	
	void Update () {
		switch(GState.m_State) {
			case (int) GameCtrl.STATE_START.INIT : Init();	break;
			case (int) GameCtrl.STATE_START.LOAD : Load();	break;
			case (int) GameCtrl.STATE_START.ROOMSETTING : RoomSetting();	break;
			case (int) GameCtrl.STATE_START.SINARIO1 : Sinario1(); break;
			case (int) GameCtrl.STATE_START.SEEK : Seek(); break;
			case (int) GameCtrl.STATE_START.SEEK_PROC : Seek_Proc(); break;
			case (int) GameCtrl.STATE_START.ENDING : Ending(); break;
		}

		// Reset is checked after the state handler, so the current frame's handler still runs
		// before the restart.
		if ( Reset == true ) {
			ResetGame();
        }
        
		// 20180712, close the Load .....
        if ( GT.CompTime(0,core.fLoadingSec) == true && DelLoading == true && core.isCloseADLoading == true ) {
            DelLoading = false;
            core.isLoading = false;
            core.isCloseADLoading = false;
            Destroy(GameOBJ[(int)OBJG.Loading]);
            GameOBJ[(int)OBJG.Loading] = null;
            return ;
        } // if

	}

	/// <summary>
	/// Calls core.ResetRoot, returns to INIT and calls Reset on every state's Content entry, so no
	/// handler resumes partway through.
	/// </summary>
	private void ResetGame() {
		Reset = false;
		core.ResetRoot();
		
		GState.m_State = (int) GameCtrl.STATE_START.INIT;
		for( int i = 0;i < GState.Content.Length; i++) {
			GState.Content[i].Reset();
		} // for
		
	} // function ResetGame()
	
	void Init() {
		GT.SetTime(0);
		
		// While core.isLoading is true, BTNProc ignores every button except CLOSE_LOADING.
		GameOBJ[(int)OBJG.Loading] = GT.Instantiate("Prefab/LoadingAD","Loading",core.Root);
		core.isLoading = true;

		int state = core.GetSelect();
				
		switch(state) {
			// Test mode takes room and step from the Editer on the GlobalSetting object. bTestGame
			// forces RoomST 999, which RoomSetting treats as the scenario already seen.
			case (int) GlobalSetting.SELECT.TEST : 
				Editer ed = GameObject.Find("GlobalSetting").GetComponent<Editer>();
				core.GD.RoomID = ed.RoomID;
				core.GD.RoomST = ed.RoomST;
				
				if ( core.bTestGame == true ) { core.GD.RoomST = 999; }
				
				// 判斷劇終
				if ( ed.RoomID > core.iTestGameOverMoreThenRoomID ) {
					GState.SetState( (int) GameCtrl.STATE_START.ENDING );
				} else {
					GState.SetState( (int) GameCtrl.STATE_START.ROOMSETTING );
				}
				break;
			// Item test skips LOAD and its save-data read.
			case (int) GlobalSetting.SELECT.ITEMTEST : 
				GState.SetState( (int) GameCtrl.STATE_START.ROOMSETTING );
				break;
			default :
				GState.SetState( (int) GameCtrl.STATE_START.LOAD );
				break;
		} // switch

	}
	
	void Load() {
		dumpPrint("Load"," GState.m_State : "+ STATE_DSP(GState.m_State) + ", ST ( " + GState.Content[GState.m_State].ST + " )" );
		
		if( DebugRoom != -1 ){
			core.GD.RoomID = DebugRoom;
			DebugRoom = -1;
		}
		if( DebugTime != -1 ){
			core.GD.TimePo = DebugTime;
			DebugTime = -1;
		}
		
		core.GetSaveData();
		
		GState.SetState((int) GameCtrl.STATE_START.ROOMSETTING);
		
	}

	void RoomDsp() {
		string sName = core.GD.RoomID.ToString();
		
		// Shows the room number on the UI; skipped when the UI object has no UserInterFace
		// component.
		if ( GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>() ) {
			GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().Room_Dsp(sName);
		}
	} // function RoomDsp() {
	
	void RoomSetting() {
		
		// The trial check comes first, so a false result ends the session before any room object
		// is built.
		bool isTrial = core.checkTrialCanPlay();
		dumpPrint("RoomSetting---" , 
				 " GState.m_State : "+ STATE_DSP(GState.m_State) + ", ST ( " + GState.Content[GState.m_State].ST + " ) " +
				 "checkTrialCanPlay ( " + isTrial + " )  " +
				 "isTrial ( " + GlobalSetting.isTrial + " )  " +
				 ", RoomID( " + core.GD.RoomID.ToString() + " ) " +
				 ", SubRoomID( " + core.GD.SubRoomID + " ) " +
				 ", RoomST( " + core.GD.RoomST + " ) " +
				 ", iTrialRoomID( " + GlobalSetting.iTrialRoomID + " )" +
				 "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~RoomSetting..........................................."
				  );  
		
		if ( isTrial == false ) {
			GState.SetState( (int) GameCtrl.STATE_START.ENDING , 0 );
			DelLoading = true;
			return ;
		} // if
		
		switch(GState.Content[GState.m_State].ST) {
			case 0 : 
				// On a sub-room change the three existing objects are kept and only their content
				// is reloaded below.
				if ( isChangeSubRoom == false ) {
					GameOBJ[(int) GameCtrl.OBJG.BackGround] = GT.Instantiate("Prefab/BackGround","BackGround",core.Root);
					GameOBJ[(int) GameCtrl.OBJG.Seek] = GT.Instantiate("Prefab/Seek","Seek",core.Root);
					GameOBJ[(int) GameCtrl.OBJG.UI] = GT.Instantiate("Prefab/UserInterFace","UserInterFace",core.Root);
				}

				GameOBJ[(int) GameCtrl.OBJG.BackGround].GetComponent<BackGround>().SetPic(core.GD.RoomID,core.GD.SubRoomID);
				GameOBJ[(int) GameCtrl.OBJG.BackGround].GetComponent<Canvas>().worldCamera = cCamera;
				
				// ActList must match the new sub-room before Seek resolves any click.
				ResetActList(core.GD.RoomID.ToString(),core.GD.SubRoomID.ToString());
				GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().GetItemRule(core.GD.RoomID,core.GD.SubRoomID);
				GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().SetRoomItem(false,core.GD.RoomID,core.GD.SubRoomID);
				GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Canvas>().worldCamera = cCamera;

				GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().SetInterface_Off();
				RoomDsp();
				
				isChangeSubRoom = false;

				// RoomST 999 is what Sinario1 writes once the script is done, so play goes
				// straight to SEEK.
				if ( core.GD.RoomST == 999 ) {
					DelLoading = true;
					GState.SetState((int) GameCtrl.STATE_START.SEEK, 0);
				} else {
					
					// The path is room and step: RoomID 5 with RoomST 0 reads
					// "TextFile/Text/Sinario/5_0". When the reader gives no Array, the script is
					// skipped.
					Txt_Sinario1 = GT.ReadFile("TextFile/Text/Sinario/" + core.GD.RoomID.ToString() + "_" + core.GD.RoomST );
					if ( Txt_Sinario1.Array != null ) {
						GameOBJ[(int) GameCtrl.OBJG.TalkSys] = GT.Instantiate("Prefab/TalkSys","TalkSys",core.Root);
						GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetTalk(Txt_Sinario1.Array);
						
						GState.SetState((int) GameCtrl.STATE_START.SINARIO1, 0);
					} else {
						DelLoading = true;
						GState.SetState((int) GameCtrl.STATE_START.SEEK, 0);
					}
				
				} // if

				// Set on every path through this step, so the loading overlay is cleared however
				// the room was entered.
				DelLoading = true;
				
			break;
		} // switch(GState.ST)
		
	} // function RoomSetting

	/// <summary>
	/// Step 0 prepares the talk UI and clears talk history. Step 1 waits for AddST from BTNProc's
	/// Talk_Compleate. Step 2 records RoomST 999 and saves, so the script is not replayed, then
	/// removes TalkSys and moves to SEEK with its music.
	/// </summary>
	void Sinario1() {
		
		DelLoading = true;
		
		switch(GState.Content[(int) GameCtrl.STATE_START.SINARIO1].ST) {
			case 0 : 
				GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().SetInterface_Sinario();
				core.clearTalkHistory();
				GState.Content[(int) GameCtrl.STATE_START.SINARIO1].AddST();
				break;
			case 1 :
				break;
			case 2 : 
				core.GD.RoomST = 999;
				core.SaveUserData();
				Destroy(GameOBJ[(int) GameCtrl.OBJG.TalkSys]);
				GState.SetState((int) GameCtrl.STATE_START.SEEK, 0);
				
				core.aAudio.FadeIn("Seek", 2.0F);
				break;
		} // switch(GState.ST)
		
	} // function Sinario1
	
	/// <summary>
	/// Step 0 turns on the room characters and the seek UI once. Step 1 idles, restarting the
	/// "Seek" music when nothing plays and another track is current; with bTestGame it jumps to
	/// SEEK_PROC step 1 to run core.testGame.
	/// </summary>
	void Seek() {
		switch(GState.Content[(int) GameCtrl.STATE_START.SEEK].ST) {
			case 0 : 
				GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().SetRoomCharaActive(true);
				GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().SetInterface_Seek();
				GState.Content[(int) GameCtrl.STATE_START.SEEK].AddST();
				break;
			case 1 :
				if ( core.aAudio.isPlaying() == false && core.aAudio.sCurMU != "Seek" ) {
					core.aAudio.FadeIn("Seek", 2.0F);
				}

				if ( core.bTestGame == true ) {
					GState.SetState((int) GameCtrl.STATE_START.SEEK_PROC,1);
					GState.Content[GState.m_State].ST = 1;
				}
				break;
		} // switch(GState.ST)
		
	} // function Seek

	/// <summary>
	/// Step 0 carries out the action ChackAct stored in cClickTarget; 1000 is an idle step and 1001
	/// an exit step.
	/// </summary>
	void Seek_Proc() {

		switch(GState.Content[(int) GameCtrl.STATE_START.SEEK_PROC].ST) {
			case 0 : 
				
				// The first '_'-separated token picks the handler; for example, "SUBROOM_2" calls
				// ChangeSubRoom(2).
				string[] command = cClickTarget.SeekAct.Split('_');
				
				dumpPrint("Seek_Proc", " GState.m_State : "+ STATE_DSP(GState.m_State)  + 
						  " cClickTarget SeekTarget( " +
						   cClickTarget.SeekTarget +  
						  ")  SeekAct( " +
						   cClickTarget.SeekAct + " ) command: " + command[0] );
						   
				switch(command[0]) {
					// EVENT and COMMON both replace TalkSys with the event named by SeekAct; only
					// EVENT also hides the room characters.
					case "EVENT" :
						if ( GameOBJ[(int) GameCtrl.OBJG.TalkSys] != null ) {
							Destroy(GameOBJ[(int) GameCtrl.OBJG.TalkSys]);
							GameOBJ[(int) GameCtrl.OBJG.TalkSys]  = null;
						}
						GameOBJ[(int) GameCtrl.OBJG.TalkSys] = GT.Instantiate("Prefab/TalkSys","TalkSys",core.Root);
						GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetEvent(cClickTarget.SeekAct);
						
						GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().SetRoomCharaActive(false);
						
						// Idles here; BTNProc's Talk_Compleate calls AddST on this state's
						// counter.
						GState.Content[(int) GameCtrl.STATE_START.SEEK_PROC].ST = 1000;
						break;
					case "COMMON" :

						if ( GameOBJ[(int) GameCtrl.OBJG.TalkSys] != null ) {
							Destroy(GameOBJ[(int) GameCtrl.OBJG.TalkSys]);
							GameOBJ[(int) GameCtrl.OBJG.TalkSys]  = null;
						}
						GameOBJ[(int) GameCtrl.OBJG.TalkSys] = GT.Instantiate("Prefab/TalkSys","TalkSys",core.Root);
						GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetEvent(cClickTarget.SeekAct);

						GState.Content[(int) GameCtrl.STATE_START.SEEK_PROC].ST = 1000;
						break;					
					case "SUBROOM" :
						ChangeSubRoom( int.Parse(command[1]) );
						break;
					// Any other action shows the item's text. For SeekTarget "Item_12" it reads
					// key "12", column 2, from the ItemName file for this RoomID. The text "…"
					// means none, so step 1001 drops TalkSys and returns to SEEK.
					default : 
						if ( GameOBJ[(int) GameCtrl.OBJG.TalkSys] != null ) {
							Destroy(GameOBJ[(int) GameCtrl.OBJG.TalkSys]);
							GameOBJ[(int) GameCtrl.OBJG.TalkSys]  = null;
						}
						GameOBJ[(int) GameCtrl.OBJG.TalkSys] = GT.Instantiate("Prefab/TalkSys","TalkSys",core.Root);
						
						string sText = string.Empty;
						
						string[] item = cClickTarget.SeekTarget.Split('_');
						
						sText = GT.GetText("TextFile/Text/Item/ItemName"+core.GD.RoomID,item[1],2);
						if ( sText != "…" ) {
							GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetTalk(sText);
							GState.Content[(int) GameCtrl.STATE_START.SEEK_PROC].ST = 1000;
						} else {
							GState.Content[(int) GameCtrl.STATE_START.SEEK_PROC].ST = 1001;
						} // if

						break;
				} // switch(command)

				break;
			// Test-game step: a three-entry script announces core.testGame, runs it as a GAME
			// entry, then reports completion.
			case 1 : 
				
				if ( GameOBJ[(int) GameCtrl.OBJG.TalkSys] != null ) {
					Destroy(GameOBJ[(int) GameCtrl.OBJG.TalkSys]);
					GameOBJ[(int) GameCtrl.OBJG.TalkSys] = null;
				}
				
				string[][] etxt = {
									new string[] {"TALK",string.Empty,"-1","遊戲[" + core.testGame + "]測試開始...................." },
									new string[] {"GAME",core.testGame },
									new string[] {"TALK",string.Empty,"-1","遊戲完成................................." }
									};
				
				GameOBJ[(int) GameCtrl.OBJG.TalkSys] = GT.Instantiate("Prefab/TalkSys","TalkSys",core.Root);
				GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetTalk(etxt);

				GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().SetRoomCharaActive(false);
				
				GState.Content[(int) GameCtrl.STATE_START.SEEK_PROC].ST = 1000;
				
				break;
			case 1000 : 
				break;
			// Exit step: removes the talk window and returns to SEEK at step 0.
			case 1001 : 
				Destroy(GameOBJ[(int) GameCtrl.OBJG.TalkSys]);
				GState.SetState((int) GameCtrl.STATE_START.SEEK, 0);
				break;
		} // switch(GState.ST)
		
	} // function Seek_Proc
	
	void Ending() {
		
		dumpPrint("Ending----------------------------------------------",  "  GState.m_State : " + STATE_DSP(GState.m_State) + 
		" , ST ( " + GState.Content[GState.m_State].ST + " ) " + 
		" isTrial ( " + GlobalSetting.isTrial + " )  " +
				  ", RoomID( " + core.GD.RoomID.ToString() + " ) " +
				  ", iTrialRoomID( " + GlobalSetting.iTrialRoomID + " )" );

		// Saves before leaving, and increments core.iRePlay before loading GameOverTrial.
		core.SaveUserData();
		
		core.iRePlay++;
		SceneManager.LoadScene("GameOverTrial");
	
	} // function Ending

	/// <summary>
	/// Reads the room's action table split on spaces, tabs, carriage returns and quotes. It keeps
	/// rows with at least four fields whose second field equals subroomID, and writes "-1" into an
	/// empty first field of the row itself.
	/// </summary>
	private void ResetActList(string roomID,string subroomID) {
		var splitter = new char[] {' ', '\t', '\r', '"' };

		MTextReader Tmp = GT.ReadFile("TextFile/Data/Room/Act/ItemAct_"+roomID,splitter);
		
		ActList.Clear();
		
		for(int i = 0; i < Tmp.Array.Length; i++) {
			if ( Tmp.Array[i].Length >= 4 && Tmp.Array[i][1] == subroomID ) {
				string[] act = Tmp.Array[i];
				
				if ( act[0] == string.Empty ) {
					act[0] = "-1";
				}
				
				ActList.Add(act);
			}
		}
		
	} // function ResetActList(string roomID,string subroomID)

	/// <summary>
	/// Reads flag/value pairs from index 2 on; six tokens give (6-2)/2 = 2 pairs, at indexes 2-3
	/// and 4-5. Each pair sets ST on the first GD.Flag whose ID text equals the part after 'F'; an
	/// unmatched ID is ignored.
	/// </summary>
	private void FlagProc(string[] command) {
		int iFlagCount =  (command.Length-2)/2;						// members    :  (1+1+2*1)/2 = 2
		for(int i = 0; i < iFlagCount; i++) {
			string[] flag = command[2+(i*2)].Split('F');			// F012 => flag[1] = 012
			
			for(int k = 0; k < core.GD.Flag.Count; k++) {
				if ( core.GD.Flag[k].ID.ToString() == flag[1] ) {
					core.GD.Flag[k].ST = int.Parse(command[2+(i*2)+1]);
					break;
				} //if
			} // for
		} // for
	} // function FlagProc(string[] command)

	public override void BTNProc(GameObject obj) {
		
		dumpPrint("BTNProc"," GState.m_State : "+ STATE_DSP(GState.m_State)  + 
		" , ST ( " + GState.Content[GState.m_State].ST + " ) " + ", GameObject ( " + obj.name + " )  isLoading(" + core.isLoading + " )");

		// While loading, only CLOSE_LOADING is handled; every other button is dropped.
		if ( core.isLoading == true ) {
			switch( obj.name ) {
				case "CLOSE_LOADING" : DelLoading = true; break;
			} // switch( obj.name )
			return ;
		} // if
		
		switch(GState.m_State) {
			// SINARIO1 and SEEK_PROC share one set of button handlers.
			case (int) GameCtrl.STATE_START.SINARIO1 : 
			case (int) GameCtrl.STATE_START.SEEK_PROC : 
				switch( obj.name ) {
					// Rebuilds the Seek object and the action list for the current room, leaving
					// the background as it is.
					case "ResetRoomItem" : 
						ResetActList(core.GD.RoomID.ToString(),core.GD.SubRoomID.ToString());
						
						Destroy(GameOBJ[(int) GameCtrl.OBJG.Seek]);
						GameOBJ[(int) GameCtrl.OBJG.Seek] = null;
						
						GameOBJ[(int) GameCtrl.OBJG.Seek] = GT.Instantiate("Prefab/Seek","Seek",core.Root);
						
						GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().GetItemRule(core.GD.RoomID,core.GD.SubRoomID);
						GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().SetRoomItem(false,core.GD.RoomID,core.GD.SubRoomID);
						GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Canvas>().worldCamera = cCamera;
						break;
					case "LIGHTOFF": 
						core.GD.isRoomLightOn = false;
						GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().setLight(); 
						break;
					case "LIGHTON": 
						core.GD.isRoomLightOn = true;
						GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().setLight(); 
						break;
					case "CallGame": GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().SetInterface_Off(); break;
					case "Talk_Compleate": GState.Content[GState.m_State].AddST(); break;
					case "CLOSE_LOADING" : DelLoading = true; break;
					// ResetRoom already sets ROOMSETTING; a failed trial check overrides that with
					// ENDING, and otherwise a new loading overlay is shown.
					case "ChangeRoom" : 
						ResetRoom();
						
						if ( core.checkTrialCanPlay() == false ) {
							GState.SetState((int) GameCtrl.STATE_START.ENDING);
							return ;
						}

						GameOBJ[(int) GameCtrl.OBJG.Loading] = GT.Instantiate("Prefab/LoadingAD","Loading",core.Root);
						core.isLoading = true;
						break;
					// Mini-game results go to the current TalkSys.
					case "Game_OK":      GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetGame((int)TalkSys.GAMERESULT.COMP); break;
                    case "Game_Fail": GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetGame((int)TalkSys.GAMERESULT.FAIL); break;
                    case "Game_Cancel": GameOBJ[(int) GameCtrl.OBJG.TalkSys].GetComponent<TalkSys>().SetGame((int)TalkSys.GAMERESULT.CANCEL); break;
					case "Game_Over" : 
						GState.SetState((int) GameCtrl.STATE_START.ENDING, 0);
						DelLoading = true;
						break;
                    case "Item_Info": GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().CloseItemInfo(); break;

					default: 
						// "GETITEM_12" adds item "12" and shows its info. "DELITEM_12" removes it,
						// first setting core.CD.iUsingItem to "200" if that item was in use.
						string[] NL = obj.name.Split('_');
						switch( NL[0] ) {
							case "GETITEM" : 
								core.GD.AddItem(NL[1]);
								GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().ResetItemPicItem();
								GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().GetItem_ShowInfo(NL[1]);
								break;
							case "DELITEM" : 
								if ( core.CD.iUsingItem == NL[1] ) {
									core.CD.iUsingItem = "200";
								}
								core.GD.DelItem(NL[1]);
								GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().ResetItemPicItem();
								break;
							
						} // switch( NL[0] )

						break;
				} // switch
				
				break;
			// In SEEK, Item_Info closes the info panel and stops; any other name goes to ChackAct,
			// which reacts only to Chara_ and Item_ names.
			case (int) GameCtrl.STATE_START.SEEK : 
				switch( obj.name ) {
					case "Item_Info": GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().CloseItemInfo(); return;
					default : ChackAct( obj.name ); break;
				} // switch( obj.name )
				
				// GETITEM names are also handled here, adding the item without the info popup that
				// SEEK_PROC shows.
				string[] NLa = obj.name.Split('_');
				switch(NLa[0]) {
					case "GETITEM": 
						core.GD.AddItem(NLa[1]);
						GameOBJ[(int) GameCtrl.OBJG.UI].GetComponent<UserInterFace>().ResetItemPicItem();
						break;
				} // switch
				
				break;
		}		
		
	} // function

	/// <summary>
	/// Destroys the four room objects, clears core's root and frees unused assets. It then returns
	/// to ROOMSETTING with isChangeSubRoom false, so everything is rebuilt, and saves progress
	/// last.
	/// </summary>
	public void ResetRoom() {
		Destroy(GameOBJ[(int) GameCtrl.OBJG.BackGround]);
		GameOBJ[(int) GameCtrl.OBJG.BackGround] = null;
		Destroy(GameOBJ[(int) GameCtrl.OBJG.Seek]);
		GameOBJ[(int) GameCtrl.OBJG.Seek] = null;
		Destroy(GameOBJ[(int) GameCtrl.OBJG.TalkSys]);
		GameOBJ[(int) GameCtrl.OBJG.TalkSys] = null;
		Destroy(GameOBJ[(int) GameCtrl.OBJG.UI]);
		GameOBJ[(int) GameCtrl.OBJG.UI] = null;
		
		core.ResetRoot();
		
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		
		isChangeSubRoom = false;
		GState.SetState((int) GameCtrl.STATE_START.ROOMSETTING, 0);
		core.SaveUserData();
		
	} // function ResetRoom()

	/* change ... RoomSubRoom */
	
	public void ChangeSubRoom(int SubRoom) {
		// Only the sub-room changes; isChangeSubRoom makes ROOMSETTING reuse the existing objects.
		core.GD.SubRoomID = SubRoom;
		
		isChangeSubRoom = true;
		GState.SetState((int) GameCtrl.STATE_START.ROOMSETTING, 0);
	}


	/// <summary>
	/// Carries one click from ChackAct to Seek_Proc.
	/// </summary>
	private class ClickItem {
		public string SeekTarget = string.Empty;
		public string SeekAct = string.Empty;
		
		public void Set(string target,string act) {
			SeekTarget = target;
			SeekAct = act;
		} // function Set(string target,string act)
	} // class ClickItem
	
	/// <summary>
	/// For "Item_3" it asks Seek.ActCheck for key "3" against ActList, stores the name and result,
	/// and enters SEEK_PROC step 0. Other prefixes are ignored.
	/// </summary>
	public void ChackAct(string name) {
		string[] item = name.Split('_');

		switch(item[0]) {
			case "Chara":
			case "Item":
				string act = GameOBJ[(int) GameCtrl.OBJG.Seek].GetComponent<Seek>().ActCheck(item[1],ActList);

				cClickTarget.Set(name,act);

				GState.SetState((int) GameCtrl.STATE_START.SEEK_PROC, 0);
				break;
		} // switch
	
	} // 
	
	/// <summary>
	/// Prefixes each log line with the tag and the current room and sub-room.
	/// </summary>
	void dumpPrint(string sTag,string slog) {
		core.Print("======> Game Ctrrl["+ sTag + "]  , Room( "+ core.GD.RoomID.ToString() +" _ "+ core.GD.SubRoomID +" )" + slog);
	}
}
