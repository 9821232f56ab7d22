/*
 * Shows character pictures in three fixed slots: LEF, MID and RIG map to Chara 0, 1 and 2, and any
 * other code is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkChara : MonoBehaviour {

		public GameObject[] Chara = new GameObject[3];

		public void SetCamera(Camera camera){
				gameObject.GetComponent<Canvas>().worldCamera = camera;
		}
		/// <summary>
		/// Loads Pic/Chara/ plus the name; the as-cast yields a null texture when the resource is
		/// missing or is not a texture.
		/// </summary>
		public void SetChara(string po,string chara){
				switch(po){
				case "LEF":
						Chara[0].GetComponent<RawImage>().texture = Resources.Load("Pic/Chara/"+chara) as Texture;
						Chara[0].SetActive(true);
						break;
				case "MID":
						Chara[1].GetComponent<RawImage>().texture = Resources.Load("Pic/Chara/"+chara) as Texture;
						Chara[1].SetActive(true);
						break;
				case "RIG":
						Chara[2].GetComponent<RawImage>().texture = Resources.Load("Pic/Chara/"+chara) as Texture;
						Chara[2].SetActive(true);
						break;
				}
		}

		public void DelChara(string po){
				switch(po){
				case "LEF":
						Chara[0].SetActive(false);
						break;
				case "MID":
						Chara[1].SetActive(false);
						break;
				case "RIG":
						Chara[2].SetActive(false);
						break;
				}
		}

}
