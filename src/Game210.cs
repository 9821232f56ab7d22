/*
 * Checks a four-wheel code by joining the wheel values as text and comparing the result with Ans,
 * sending "Game_OK" on a match and the SYS0000 message otherwise.
 */
using UnityEngine;

public class Game210 : Game_Base
{
	public Slot[] num = new Slot[4];
	public string Ans = "0213" ;
	 
	void Start () {
		
		FadeIn();
	}

	 
	void Update () {
		
	}

	
	public void Check()
	{
		if(GlobalSetting.core)  GlobalSetting.core.aAudio.PlaySE("1", 1) ; // 齒輪咬合聲

		string sNum ;
		// Comparing text keeps the leading zero: wheels 0,2,1,3 give "0213", which an integer sum
		// would turn into 213.
		sNum = num[0].GetNum().ToString() + num[1].GetNum().ToString() + num[2].GetNum().ToString() + num[3].GetNum().ToString() ;
		
		if(sNum == Ans)
		{
			// 勝利時播放動畫
			GT.SendMSG2Ctrl("Game_OK");
		}
		else
		{
			GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000") , 0, 0,transform) ;
		}  


	}
}
