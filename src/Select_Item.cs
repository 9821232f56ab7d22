/*
 * Selectable entry that only displays the text it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class Select_Item : MonoBehaviour {

		public Text tText;

		public void SetText(string str){
				tText.text = str;
		}
}
