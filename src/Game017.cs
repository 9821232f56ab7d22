/*
 * Collects up to PassLong digits typed through Input, shows them on the last PassLong of the eight
 * images and compares them with Ans when Check runs. Every change to the entered text redraws
 * through ResetBoard. Clear empties the entry, and a failed check leaves it as typed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game017 : Game_Base
{
    public string Ans = "9427";
    private string InputAns = string.Empty;

    public Image[] num = new Image[8];
    public int PassLong = 4;

    // Use this for initialization
    void Start()
    {
        FadeIn();
        // Clamped before the first draw, since ResetBoard fills the last PassLong of the 8 images.
        if(PassLong > 8)
        {
            PassLong = 8;
        }
        ResetBoard();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ResetBoard()
    {
        // Digits are right-aligned. With 8 images, PassLong 4 and "94" entered, BeginShow is 2, so
        // images 4 and 5 are hidden and images 6 and 7 show 9 and 4. With nothing entered, all
        // four are hidden.
        int BeginShow = PassLong - InputAns.Length;
        int cnt = 0;
        for (int i = num.Length - PassLong; i < num.Length; i++)
        {
            if (i < (num.Length - PassLong + BeginShow))
            {
                num[i].gameObject.SetActive(false);
            }
            else
            {
                num[i].gameObject.SetActive(true);
                num[i].overrideSprite = ResourceTool.ImgPrefab.loadSprite("Pic/Common/e_num__" + InputAns[cnt].ToString());
                cnt += 1;
            }
        }
    }

    public void Input(string input)
    {
        // Input beyond PassLong is dropped, but the board is still redrawn.
        if (InputAns.Length < PassLong)
        {
            InputAns += input;
        }
        ResetBoard();
    }

    public void Clear()
    {
        InputAns = string.Empty;
        ResetBoard();
    }

    public void Check()
    {// CO = SYS0000								
        if (GlobalSetting.core)
            GlobalSetting.core.aAudio.PlaySE("1");

        if (InputAns == Ans)
        {
            GT.SendMSG2Ctrl("Game_OK");
        }
        else
        {
            GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0000"), 0, 0, transform);
        }
    }
}
