/*
 * Checks a seven-wheel combination: Check plays a gear sound, compares each slot's GetNum to the
 * matching Ans entry, and sends "Game_OK" on a full match or shows the SYS0000 message otherwise.
 */
using UnityEngine;

public class Game204 : Game_Base
{

	public Slot[] num = new Slot[7];
	private int[] Ans = new int[7]{0,1,0,13,3,14,13 };
	 
	void Start () {
		
		FadeIn();
	}

	 
	void Update () {
		
	}

	
	public void Check()
	{
		// The sound is skipped when GlobalSetting.core tests false.
		if(GlobalSetting.core)  GlobalSetting.core.aAudio.PlaySE("1", 1) ; // 齒輪咬合聲
			
		// Order matters: num[k] must equal Ans[k] for each k from 0 to 6.
		if(    num[0].GetNum() == Ans[0]
			&& num[1].GetNum() == Ans[1]
				&& num[2].GetNum() == Ans[2]
				&& num[3].GetNum() == Ans[3]
				&& num[4].GetNum() == Ans[4]
				&& num[5].GetNum() == Ans[5]
				&& num[6].GetNum() == Ans[6]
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
