/*
 * Checks an eight-digit code entered on Slot components. Check plays a sound effect when a core
 * exists, then joins each slot's number in order and compares the result with Ans; a match sends
 * Game_OK to the controller, otherwise common message SYS0000 is shown.
 */
using UnityEngine;

public class Game001 : Game_Base {
    public string Ans = "12061991";

    public Slot[] num = new Slot[8];

    // Use this for initialization
    void Start ()
    {
        // Start sets Ans back to the same literal, so a value set on the component in the
        // Inspector is replaced when play begins.
        Ans = "12061991";
        FadeIn();
    }
	
	// Update is called once per frame
	void Update () {
	}



    public void Check()
    {// CO = SYS0000								
        if (GlobalSetting.core)
            GlobalSetting.core.aAudio.PlaySE("1");


        string temp = num[0].GetNum().ToString() +
        num[1].GetNum().ToString() +
        num[2].GetNum().ToString() +
        num[3].GetNum().ToString() +
        num[4].GetNum().ToString() +
        num[5].GetNum().ToString() +
        num[6].GetNum().ToString() +
        num[7].GetNum().ToString();

        if (temp == Ans)
        {
            GT.SendMSG2Ctrl("Game_OK");
        }
        else
        {
            GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"), 0, 0, transform);
        }

    }
}
