/*
 * Fills an item detail view: the sprite path, name and description are read from one room-specific
 * item table, with column arguments 3, 1 and 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item_Info : MonoBehaviour {

		public Image iItem;
		public Text tName;
		public Text tInfo;

		public void SetItem(string ItemID){
				iItem.sprite = ResourceTool.ImgPrefab.loadSprite (GT.GetText("TextFile/Text/Item/ItemName"+GlobalSetting.core.GD.RoomID,ItemID,3));
				tName.text = GT.GetText("TextFile/Text/Item/ItemName"+GlobalSetting.core.GD.RoomID,ItemID,1);
				tInfo.text = GT.GetText("TextFile/Text/Item/ItemName"+GlobalSetting.core.GD.RoomID,ItemID,2);
		}
}
