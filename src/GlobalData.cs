/*
 * Holds the game state that GlobalSetting writes to and reads from GlobalData.xml: position, text
 * speed, item and story flags and the notebook. init resets a new game and rebuilds the flag list
 * from a data file, so every known flag starts at 0. The item and note helpers edit these lists in
 * place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalData {

    /// <summary>
    /// 操作時間
    /// </summary>
    public int TimePo;
    
    public int RoomID;
    public int RoomST;
    public int SubRoomID;

    // ------
    public int TextDspSpeed = (int)GlobalSetting.TEXT_SPEED.NORMAL;
    
    public List<FlagSet> ItemFlag = new List<FlagSet>();
    public List<FlagSet> Flag = new List<FlagSet>();
	public List<Note> Notebook = new List<Note>();

    public bool isRoomLightOn = true;

    //---------------------

    public class FlagSet{
        public string ID = string.Empty;
        public int ST;
    }

	public class Note {
		public string noteLabel = string.Empty;
		public string noteData = string.Empty;
		public string noteTimestamp = string.Empty;
        public string noteAt = string.Empty;
    }

	/// <summary>
	/// 初始化
	/// </summary>
	public void init()
	{
        TimePo  = 0;
        RoomID  = 1;
        SubRoomID   = 0;
        RoomST      = 0;

		Notebook.Clear();
        
        ItemFlag.Clear();
		
		FlagSet tempF = new FlagSet();
		tempF.ID = "200";
		// Each new game starts with one item, ID "200", the same ID that CommonData.init sets as
		// the item in use.
		ItemFlag.Add(tempF);
		
		Flag.Clear();		
		MTextReader tempT = GT.ReadFile("TextFile/Data/Flag");
		// Only the first column of each row is used, as the flag ID.
		for (int i = 0; i < tempT.Array.Length; i++){
			FlagSet temp = new FlagSet();
			temp.ID = tempT.Array[i][0];
			temp.ST = 0;
			Flag.Add(temp);
		}
	}

	/// <summary>
	/// Unlike AddNote, this builds a note without filling noteAt and without adding it to Notebook.
	/// </summary>
	public static Note newNote(string noteLabel, string noteData){
		Note nt = new Note ();
		nt.noteLabel = noteLabel;
		nt.noteData = noteData;
		nt.noteTimestamp = DateTime.Now.ToString ("yyyy/MM/dd HH:mm:ss");
		return nt;
	}

	public void AddNote(string noteLabel, string noteData){
		Note nt = new Note ();
		nt.noteLabel = noteLabel;
		nt.noteData = noteData;
		nt.noteTimestamp = DateTime.Now.ToString ("yyyy/MM/dd HH:mm:ss");
        // noteAt goes through GlobalSetting.core, so AddNote needs the core to be set up first.
        nt.noteAt = GlobalSetting.core.getCurRoomForNotebook();
		Notebook.Add (nt);
	}

    public void AddItem(string item)
    {
        // Duplicates are allowed, so the same ID can be added more than once.
        FlagSet temp = new GlobalData.FlagSet();
        temp.ID = item;
        ItemFlag.Add(temp);
    }

    public void DelItem(string item)
    {
        // Walking backward keeps RemoveAt from shifting entries that have not been checked yet.
        for (int i = ItemFlag.Count - 1; i > 0; i--)
        {
            if (ItemFlag[i].ID == item)
            {
                ItemFlag.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns the index of the first flag with this ID, or -1 when none matches.
    /// </summary>
    public int FindFlag(string item)
    {
        for (int i = 0; i < Flag.Count; i++)
        {
            if (Flag[i].ID == item)
            {
                return i;
            }
        }

        return -1;
    }
}

public class CommonData
{
    // ------
    public Game203.Nod[] cG203;
    public string      iUsingItem = "200";
    // ------

    /// <summary>
    /// 清空資料
    /// </summary>
    public void init()
    {
        iUsingItem = "200";
    }
}
