/*
 * Builds the visible contents of a room view from a per-room rule table. GetItemRule loads one
 * sub-room's rows into ItemShowRule, and SetRoomItem must follow with the same sub-room.
 * SetRoomItem destroys the previous objects, then builds a character picture, an invisible hit
 * area or an item picture for each row whose flags pass, and records each one in ItemCase. IDs
 * below 100 are characters, kept hidden until SetRoomCharaActive shows them. ActCheck maps an item
 * and the item in use to a result string through a separate table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Seek : MonoBehaviour
{
    public GameObject PanelLightMask;
    public GameObject PanelObject;
    public GameObject PanelUI;

    /// <summary>
    /// Column indexes into one rule row; IsShow rejects a row with more than MAX columns.
    /// </summary>
    private enum ItemShow {
        SRID = 0, //room index	
        ItemID = 1, //物品ID
        Pox = 2,
        Poy = 3,
        W = 4,
        H = 5,
        Rotate = 6,
        F1 = 7,
        F2 = 8,
        F3 = 9,
        MAX = 10,
    };

    /// <summary>
    /// Rows of the current sub-room only; filled by GetItemRule and read by SetRoomItem.
    /// </summary>
    private List<string[]> ItemShowRule = new List<string[]>();
    /// <summary>
    /// Objects made by the last SetRoomItem call, with their parsed positions; cleared at the start
    /// of each call.
    /// </summary>
    public List<ItemPo> ItemCase = new List<ItemPo>();

    public class ItemPo
    {
        public string ID = string.Empty;
        public float Pox;
        public float Poy;
        public GameObject obj;

    }

    public void GetItemRule(int RoomID, int SubRoomID)
    {
        ItemShowRule.Clear();
        // Fields are split on space, tab, carriage return and double quote.
        char[] sp = new char[4];
        sp[0] = ' ';
        sp[1] = '\t';
        sp[2] = '\r';
        sp[3] = '"';
        MTextReader mtr = GT.ReadFile("TextFile/Data/Room/Show/ItemShow_" + RoomID, sp);
        for (int i = 0; i < mtr.Array.Length; i++)
        {
            // Column 0 is compared as text, so a row with 01 does not match sub-room 1.
            if (mtr.Array[i][(int) ItemShow.SRID] == SubRoomID.ToString())
            {
                ItemShowRule.Add(mtr.Array[i]);
            }
        }
    }

    /// <summary>
    /// Only character entries, with a numeric ID below 100, are toggled; items keep their state.
    /// </summary>
    public void SetRoomCharaActive(Boolean set)
    {
        for (int i = 0; i < ItemCase.Count; i++)
        {
            if (int.Parse(ItemCase[i].ID) < 100)
            {
                if (set)
                {
                    ItemCase[i].obj.SetActive(true);
                }
                else
                {
                    ItemCase[i].obj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Scans actlist rows whose column 2 is itemID. Column 0 names the item that must be in use, or
    /// -1 for any. The first row whose requirement and flags pass gives its result; "0" means no
    /// match, so a row whose own result is "0" is passed over.
    /// </summary>
    public string ActCheck(string itemID, List<string[]> actlist)
    {       
        for (int i = 0; i < actlist.Count; i++)
        {

            if (actlist[i][2] == itemID)
            {
                string Next = "0";
                if (actlist[i][0] != "-1")
                {
                    if (GlobalSetting.core.CD.iUsingItem == actlist[i][0])
                    {

                        Next = IsAct(actlist[i]);
                    }
                }
                else
                {

                    Next = IsAct(actlist[i]);
                }

                if (Next != "0")
                {
                    return Next;
                }
            }
        }
        return "0";
    }

    /// <summary>
    /// Returns column 3 when every flag from column 4 on passes CheckActFlag, else "0"; a
    /// four-column row has no flags and always passes.
    /// </summary>
    public string IsAct(string[] str)
    {			

        if (str.Length > 4)
        {
            for (int i = 4; i < str.Length; i++)
            {
                if (!GlobalSetting.core.CheckActFlag(str[i]))
                {


                    return "0";
                }
            }
        }
        return str[3];
    }

    public void SetRoomItem(bool CharaView, int RoomID, int SubRoomID)
    {
        // Unity's Destroy takes effect at the end of the frame, so the old children stay in the
        // hierarchy until then.
        ItemCase.Clear();
        // Destroy
        foreach (Transform child in PanelObject.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        foreach (Transform child in PanelUI.transform)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
        // 紀錄Item Pic
        char[] sp = new char[4];
        sp[0] = ' ';
        sp[1] = '\t';
        sp[2] = '\r';
        sp[3] = '"';
        // Item table for the room: column 0 is the item ID and column 3 the sprite path, used by
        // the picture branch below.
        MTextReader mtr = GT.ReadFile("TextFile/Text/Item/ItemName"+RoomID, sp);

        for (int i = 0; i < ItemShowRule.Count; i++)
        {
            // The sub-room check repeats GetItemRule's filter, so nothing is built unless
            // GetItemRule was called with the same SubRoomID.
            if (ItemShowRule[i][(int) ItemShow.SRID] == SubRoomID.ToString() && IsShow(ItemShowRule[i]))
            {

                ItemPo temp = new ItemPo();
                temp.ID = ItemShowRule[i][(int) ItemShow.ItemID];

                temp.Pox = float.Parse(ItemShowRule[i][(int) ItemShow.Pox]);
                temp.Poy = float.Parse(ItemShowRule[i][(int) ItemShow.Poy]);
                // Character: the prefab's Chara child gets the picture at native size, W and H
                // become scale factors, and the object starts hidden.
                if (int.Parse(temp.ID) < 100)
                { // chara				
                    temp.obj = GT.Instantiate("Prefab/CharaPic", "CharaPic", PanelObject.transform);
                    temp.obj.name = "Chara_" + temp.ID;
                    Image tempIma = temp.obj.transform.FindChild("Chara").gameObject.GetComponent<Image>();
                    tempIma.sprite=ResourceTool.ImgPrefab.loadSprite("Pic/Chara/" + temp.ID);
                    tempIma.SetNativeSize();
                    temp.obj.transform.localScale = new Vector2(float.Parse(ItemShowRule[i][(int) ItemShow.W]), float.Parse(ItemShowRule[i][(int) ItemShow.H]));
                    temp.obj.SetActive(false);


                }
                else if (ItemShowRule[i].Length > (int) ItemShow.H && ItemShowRule[i][(int) ItemShow.W] != String.Empty &&
                    ItemShowRule[i][(int) ItemShow.H] != String.Empty)
                {
                    // A non-character row with W and H filled in becomes an invisible hit area:
                    // alpha 0, W by H parsed as integers, and an optional Z rotation in degrees
                    // from column 6.
                    temp.obj = GT.Instantiate("Prefab/ItemPic", "ItemPic", PanelObject.transform);
                    temp.obj.name = "Item_" + temp.ID;
                    temp.obj.GetComponent<Image>().color = new Color(temp.obj.GetComponent<Image>().color.r, temp.obj.GetComponent<Image>().color.g, temp.obj.GetComponent<Image>().color.b, 0);
                    temp.obj.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(int.Parse(ItemShowRule[i][(int) ItemShow.W]), int.Parse(ItemShowRule[i][(int) ItemShow.H]));
                    if (ItemShowRule[i].Length > (int) ItemShow.Rotate)
                    {
                        temp.obj.transform.Rotate(0, 0, float.Parse(ItemShowRule[i][(int) ItemShow.Rotate]));
                    }
                }
                else
                {
                    // Otherwise a picture item: the first table row with a matching ID supplies
                    // the sprite; IDs 100, 101 and 102 go under PanelUI, all others under
                    // PanelObject.
                    for (int j = 0; j < mtr.Array.Length; j++)
                    {															
                        if (mtr.Array[j][0] == temp.ID)
                        {							
                            if (temp.ID == "100")
                            {
                                temp.obj = GT.Instantiate("Prefab/ItemPic", "ItemPic", PanelUI.transform);
                            }
                            else if (temp.ID == "101")
                            {
                                temp.obj = GT.Instantiate("Prefab/ItemPic", "ItemPic", PanelUI.transform);
                            }
                            else if (temp.ID == "102")
                            {
                                temp.obj = GT.Instantiate("Prefab/ItemPic", "ItemPic", PanelUI.transform);
                            }
                            else
                            {
                                temp.obj = GT.Instantiate("Prefab/ItemPic", "ItemPic", PanelObject.transform);
                            }                           
                            temp.obj.name = "Item_" + temp.ID;
                            temp.obj.GetComponent<Image>().sprite=ResourceTool.ImgPrefab.loadSprite(mtr.Array[j][3]);
                            temp.obj.GetComponent<Image>().SetNativeSize();

                            break;
                        }
                    }
                }
                // Pox and Poy become the local position, relative to whichever panel the object
                // was placed under.
                temp.obj.transform.localPosition = new Vector2(temp.Pox, temp.Poy);
                ItemCase.Add(temp);
            }
        }
        // Reapplies the light mask after each rebuild.
        setLight();
    }

    /// <summary>
    /// Rows with 6 or fewer columns always show. Rows with more than 10 columns never show.
    /// Otherwise every flag from column 7 (F1 to F3) must pass.
    /// </summary>
    public bool IsShow(string[] str)
    {
        if (str.Length > (int) ItemShow.H)
        {
            if (str.Length > (int) ItemShow.MAX)
            {
                return false;
            }
            for (int i = (int) ItemShow.F1; i < str.Length; i++)
            {
                if (!CheckShowFlag(str[i]))
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// A flag reads ID_op_value, for example 12_&gt;_3: with flag 12 at ST 5 it passes, at ST 3 it
    /// fails. Operators are =, &gt; and &lt;; any other passes, and an ID not found in GD.Flag
    /// passes too. Only the first flag with that ID is checked.
    /// </summary>
    public bool CheckShowFlag(string flag)
    {
        string[] Flag = flag.Split("_"[0]);
        for (int i = 0; i < GlobalSetting.core.GD.Flag.Count; i++)
        {
            if (GlobalSetting.core.GD.Flag[i].ID == Flag[0])
            {
                switch (Flag[1])
                {
                    case "=":
                        if (GlobalSetting.core.GD.Flag[i].ST != int.Parse(Flag[2]))
                        {
                            return false;
                        }
                        break;
                    case ">":
                        if (GlobalSetting.core.GD.Flag[i].ST <= int.Parse(Flag[2]))
                        {
                            return false;
                        }
                        break;
                    case "<":
                        if (GlobalSetting.core.GD.Flag[i].ST >= int.Parse(Flag[2]))
                        {
                            return false;
                        }
                        break;
                }
                break;
            }
        }


        return true;
    }

    /// <summary>
    /// Lights on clears the mask; lights off darkens it to LIGHT_MASK_ALPHA from the config.
    /// </summary>
    public void setLight()
    {		
        if (GlobalSetting.core.GD.isRoomLightOn)
        {
            PanelLightMask.GetComponent<CanvasGroup>().alpha = 0;
        }
        else
        {
            PanelLightMask.GetComponent<CanvasGroup>().alpha = GlobalSetting.Config.LIGHT_MASK_ALPHA;
        }
    }

    public void Start()
    {		
    }

    void dumpPrint(string sTag,string slog){
    GlobalSetting.core.Print ("======> Seek ["+sTag+"]  : "+slog);

    }
}
