/*
 * Keeps an in-memory log of talk lines and numbers each entry by its position, so the first entry
 * is 1.
 */
using System.Collections.Generic;
using System;

public class TalkListHistory
{

	List<TalkItem> m_TalkList = null;
	// Use this for initialization
	public TalkListHistory ()
	{
		m_TalkList = new List<TalkItem> ();
	}

	public TalkItem addTalkItem(string charid, string charName, string charTalk)
	{
		string strNewtext = ShowText.processText (charTalk);
		TalkItem oTalkItem = default(TalkItem);
		// idx is one more than the count before adding, so entries run 1, 2, 3 and so on; after
		// clear the numbering starts again at 1.
		oTalkItem.idx = m_TalkList.Count + 1;
		oTalkItem.charID = charid;
		oTalkItem.charName = charName;
		oTalkItem.charTalk = strNewtext;
		oTalkItem.addTime = DateTime.Now;

		m_TalkList.Add (oTalkItem);

		return oTalkItem;

	}

	public List<TalkItem> TalkItemList
	{
		get{
			return m_TalkList;
		}
	}

	public void clear()
	{
		m_TalkList.Clear ();
	}
}
