/*
 * Checks a four-digit code built from four Slot components against Ans. It plays a sound effect
 * first, then sends Game_OK to the controller on a match or shows message SYS0000 otherwise.
 */
using UnityEngine;

public class Game202 : Game_Base
{
    public string Ans = "4181";

    public Slot[] num = new Slot[4];

    // Use this for initialization
    void Start()
    {
        FadeIn();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Check()
    {
        if (GlobalSetting.core)
            GlobalSetting.core.aAudio.PlaySE("1");

        string temp = num[0].GetNum().ToString() + num[1].GetNum().ToString() + num[2].GetNum().ToString() + num[3].GetNum().ToString();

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
