using System;

/// <summary>
/// One spoken line in the talk log.
/// </summary>
public struct TalkItem {
	public int idx;
	public string charID;
	public string charName;
	public string charTalk;
	public DateTime addTime;
}
