using UnityEngine;

/// <summary>
/// On a room character or item, the item info box and a message box button: its button hands
/// this object to the controller's BTNProc, which tells them apart by name (Chara_1, Item_101,
/// Item_Info).
/// </summary>
public class BTNLink : MonoBehaviour {
	public void OnClick() {
		GlobalSetting.core.GetController().BTNProc(gameObject);
	}
}
