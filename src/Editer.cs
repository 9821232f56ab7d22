/*
 * Lets an item be granted from the Inspector. Setting AddItem makes the next Update send a
 * temporary object named GETITEM_ plus Item through the controller's BTNProc, the same path a
 * click takes. Names shorter than two characters are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;     // List

public class Editer : GlobalSetting {
	public int RoomID;
	public int RoomST;
	public bool AddItem = true;
	public string Item = string.Empty;

	void Update () {
		if ( AddItem ) {
			AddItem = false;
			
			if ( Item != null && Item.Length > 1 ) {
				SetItem();
			} // if
		} // if
	} // function
	
	public void SetItem() {
		GameObject oItem = new GameObject();

		oItem.name = "GETITEM_" + Item;
		
		core.GetController().BTNProc(oItem);

		Destroy(oItem);
	}
}
