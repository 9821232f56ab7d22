/*
 * Checks a four-wheel combination by comparing each slot's GetNum with the matching Ans entry,
 * sending "Game_OK" on a full match and the SYS0000 message otherwise.
 */
using UnityEngine;

public class Game208 : Game_Base
{

	public Slot[] num = new Slot[4];
	private int[] Ans = new int[4]{11,8,11,8 };
	 
	void Start () {
		
		FadeIn();
	}

	 
	void Update () {
		
	}

	
	public void Check()
	{
		if(GlobalSetting.core)  GlobalSetting.core.aAudio.PlaySE("1", 1) ; // 齒輪咬合聲
		
		// Each position is checked against its own target, so 11,8,11,8 must appear in that order.
		if(    num[0].GetNum() == Ans[0]
				&& num[1].GetNum() == Ans[1]
				&& num[2].GetNum() == Ans[2]
				&& num[3].GetNum() == Ans[3]
				)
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
