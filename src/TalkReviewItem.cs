/*
 * Fills one history row's number, name, text and portrait from a talk entry, wrapping the text in
 * rich-text color tags.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkReviewItem : MonoBehaviour
{

	public Text m_idx=null;
	public Text m_charName=null;
	public Text m_charTalk = null;
	public Image m_charImage = null;

	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void setItem(TalkItem oTalkItem)
	{
		m_idx.text = string.Empty;
		m_charTalk.text = string.Empty;
		m_charName.text = string.Empty;
		bool isNote = false;
		// A blank or whitespace-only name marks the entry as a note: the name becomes an ellipsis,
		// the text takes the note color and a fixed note portrait is shown. Otherwise charID "1"
		// gets its own name color, "-1" gets a fixed portrait, and any other ID loads the portrait
		// named by that ID.
		if (oTalkItem.charName.Trim () == string.Empty) {

			isNote=true;
		}

		if (oTalkItem.charID == "1") {
			m_charName.text = "<color=#F2743BFF>"+oTalkItem.charName+"</color>";
		} else {
			m_charName.text = "<color=#4BE866FF>" + oTalkItem.charName + "</color>";
		}

		if (isNote) {
			m_charTalk.text = "<color=#E7D383FF>"+oTalkItem.charTalk+"</color>";
			Sprite oSprite = ResourceTool.ImgPrefab.loadSprite ("Pic/CharaTalk/NoteOS");
			m_charImage.overrideSprite = oSprite;
			m_charName.text = "<color=#E7D383FF>……</color>";
		} else {
			m_charTalk.text = oTalkItem.charTalk;
			Sprite oSprite;
			if (oTalkItem.charID != "-1") {
				 oSprite = ResourceTool.ImgPrefab.loadSprite ("Pic/CharaTalk/" + oTalkItem.charID);
			} else {
				oSprite = ResourceTool.ImgPrefab.loadSprite ("Pic/CharaTalk/NoteWho");
			}
			m_charImage.overrideSprite = oSprite;
		}
		m_idx.text = "<color=#0095FFFF>[" + oTalkItem.idx + "]</color>";

	}

}
