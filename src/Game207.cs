/*
 * Checks a five-wheel code by packing the wheel values into one decimal number and comparing it
 * with Ans, sending "Game_OK" on a match and the SYS0000 message otherwise.
 */
using UnityEngine;

public class Game207 : Game_Base
{

	public Slot[] num = new Slot[5];
	public int Ans = 51324;
	 
	void Start () {

		// Resets Ans here, so any value set on the public field in the Inspector is overwritten at
		// start.
		Ans = 51324;
		
		FadeIn();
	}

	 
	void Update () {
		
	}

	
	public void Check()
	{

		
		if(GlobalSetting.core)  GlobalSetting.core.aAudio.PlaySE("1", 1) ; // 齒輪咬合聲
		
		int iTmp;
		// Wheels 5,1,3,2,4 give 50000+1000+300+20+4 = 51324.
		iTmp = num[0].GetNum() * 10000 +
						num[1].GetNum() * 1000 +
						num[2].GetNum() * 100 +
						num[3].GetNum() * 10 +
						num[4].GetNum() ;
		if(iTmp == Ans)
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
