using UnityEngine;

/// <summary>
/// Base of what GlobalSetting keeps as its interface object (the title, the game controller) and
/// of GlobalSetting itself: core is the one GlobalSetting, and BTNProc takes the clicks and
/// messages handed to GetController().
/// </summary>
public class Link_Base : MonoBehaviour {
	public GlobalSetting core {
		get { return GlobalSetting.core; }
	}

	/// <summary>
	/// The object's name says what was pressed or sent; the base ignores it.
	/// </summary>
	public virtual void BTNProc(GameObject obj) {
	}
}
