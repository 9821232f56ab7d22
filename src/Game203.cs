/*
 * Runs a 15-tile picture-swap puzzle in which the player restores each picture to its home slot.
 * Start creates one Nod per slot, then InitGame fills them from one of three sources: the solved
 * order once the "Game203" flag is 1, the copy that SaveGameData left in
 * GlobalSetting.core.CD.cG203, or a fresh shuffle. Click keeps the first pick in sSave, swaps on
 * the second pick and runs CheckAns after each click. A win sets the flag, which then blocks
 * further clicks.
 */
using UnityEngine;

public class Game203 : Game_Base
{ 
	
	/// <summary>
	/// One tile: Num is the index of the picture it shows, and slot i is solved when it holds Num i
	/// with Dir 0.
	/// </summary>
	public class Nod
	{
		public int Num ;
		public int Dir ; // 0 1 2 3
		public Nod()
		{
		}

	}

	public UnityEngine.UI.RawImage[] iPic = new UnityEngine.UI.RawImage[GamePicsNumber] ;
	/// <summary>
	/// Slot i holds the tile now shown in iPic[i]; swaps move the Nod references, not their fields.
	/// </summary>
	private Nod[] iNum = new Nod[GamePicsNumber] ;
	public GameObject gMark ;
	/// <summary>
	/// Id of the first picked picture, or empty while no pick is pending.
	/// </summary>
	private string sSave = string.Empty;

	private bool bRotate = false ;
	private const int GamePicsNumber = 15 ; 
	private string GamePicAt = "Game/Game203/";



	// Use this for initialization
	void Start () {
		for(int i=0; i<GamePicsNumber; i++)
		{
			// Must run before InitGame, which writes into these objects rather than creating them.
			iNum[i] = new Nod(); 
		}
		InitGame() ; 
		FadeIn() ; 
	}
	
	// Update is called once per frame
	void Update () {
		
	}



	public void InitGame()
	{
		int ii ;
		if(	GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game203")].ST == 1)
		{
			for(int i=0; i<GamePicsNumber; i++)
			{
				iNum[i].Num = i ;
				iNum[i].Dir = 0 ;
			}
		}
		else if(GlobalSetting.core.CD.cG203 != null)
		{
			for(int i=0; i<GamePicsNumber; i++)
			{
				iNum[i].Num = GlobalSetting.core.CD.cG203[i].Num ;
				iNum[i].Dir = GlobalSetting.core.CD.cG203[i].Dir ;
			}
		}
		else 
		{
			// Default
			for(int i=0; i<GamePicsNumber; i++)
			{
				iNum[i].Num = i ;
				iNum[i].Dir = 0 ;
			}

			// Random
			for(int i=0; i<GamePicsNumber; i++)
			{
				// Random.Range with int bounds excludes the upper bound, so ii is 0 to 14; i may
				// equal ii, which leaves that slot in place.
				ii = Random.Range(0, GamePicsNumber) ;
				Nod b ;
				b = iNum[i] ;
				iNum[i] = iNum[ii]	;
				iNum[ii] = b ;
			}
		}
		for(int i=0; i<GamePicsNumber; i++)
		{
			// The texture name is one-based and two digits, so Num 0 loads "game203_01" and Num 14
			// loads "game203_15".
			iPic[i].texture = ResourceTool.ImgPrefab.loadTexture2(GamePicAt+"game203_"+(iNum[i].Num+1).ToString("00")); 
		}
	}



	// output-----------------------------------
	public Nod[] GetAns()
	{
		// Returns the live array, so a caller that changes it changes the board.
		return iNum ;
	}


	// Layout-----------------------------------
	public void Click(string id)
	{
		

		if(	GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game203")].ST == 1)
		{
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0002") , 0, 0,transform) ;
			return ;
		}


		if(sSave == string.Empty)
		{
			// An image selection
			sSave = id;
			// Moves the marker onto the first pick; int.Parse throws if id is not a number.
			gMark.transform.localPosition = iPic[int.Parse(sSave)].gameObject.transform.localPosition;
		}
		else
		{
			int i1, i2 ;
			i1 = int.Parse(sSave);
			i2 = int.Parse(id);
			Nod b ;
			b = iNum[i1] ;
			iNum[i1] = iNum[i2]	;
			// Picking the same id twice swaps a slot with itself, which changes nothing and just
			// clears the pick.
			iNum[i2] = b ;
			iPic[i1].texture = ResourceTool.ImgPrefab.loadTexture2(GamePicAt+"game203_"+(iNum[i1].Num+1).ToString("00")); 
			iPic[i2].texture = ResourceTool.ImgPrefab.loadTexture2(GamePicAt+"game203_"+(iNum[i2].Num+1).ToString("00")); 
			// Parks the marker far off-screen to hide it.
			gMark.transform.localPosition = new Vector3(0 ,1000, 0);
			sSave = string.Empty;
		}


		if(CheckAns() == 1)
		{
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0001") , 0, 0,transform) ;
			GlobalSetting.core.GD.Flag[GlobalSetting.core.GD.FindFlag("Game203")].ST = 1 ;
			GlobalSetting.core.aAudio.PlaySE("14",4);	// Victory
			gMark.transform.localPosition = new Vector3(0 ,1000, 0);
			sSave = string.Empty;
		}
	}


	// Check the correct answer Return 1: success else failed
	public int CheckAns()
	{
		for(int i=0; i<GamePicsNumber; i++)
		{
			// Stops at the first wrong slot, so a single misplaced tile returns -1.
			if(iNum[i].Num != i)
				return -1 ;
			if(iNum[i].Dir != 0)
				return -1 ;
		}

		return 1 ;
	}





	public override void SaveGameData()
	{
		
		GlobalSetting.core.CD.cG203 = new Nod[GamePicsNumber] ;
		for(int i=0; i<GamePicsNumber; i++)
		{
			// Fresh Nods keep the saved copy apart from later swaps on iNum.
			GlobalSetting.core.CD.cG203[i] = new Nod(); 
			GlobalSetting.core.CD.cG203[i].Num = iNum[i].Num;
			GlobalSetting.core.CD.cG203[i].Dir = iNum[i].Dir;
		}
	}
}
