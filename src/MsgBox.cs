/*
 * Fills a message box for one or two speakers and scales its "BG" child to full size over 0.3
 * seconds with LeanTween's easeOutBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgBox : MonoBehaviour {

	public Text Comment;
	public Text Name1;
	public GameObject Id1;
	public Text Name2;
	public GameObject Id2;

	// Use this for initialization
	void Start () {
	
	}

	public void SetMsgBox(string id, string name, string comment)
	{
		Id1.name = id;                if (Name1 != null) Name1.text = name;
		
		// With one speaker the second entry is hidden, and the first is moved to x = 0 in its
		// parent's space, keeping its y and z.
		Id2.gameObject.SetActive(false);
		Id1.gameObject.transform.localPosition = new Vector3(0, Id1.gameObject.transform.localPosition.y, Id1.gameObject.transform.localPosition.z);
		SetComment(comment);
		
		LeanTween.scale (transform.FindChild("BG").gameObject, new Vector3(1f, 1f, 1f), 0.3f).setEase (LeanTweenType.easeOutBack);
	}
	/// <summary>
	/// This form neither shows Id2 again nor moves Id1, so both keep whatever state an earlier call
	/// left.
	/// </summary>
	public void SetMsgBox(string id1, string id2, string name1, string name2, string comment)
	{
		Id1.name = id1; Id2.name = id2;
		if (Name1 != null) Name1.text = name1;
		if (Name2 != null) Name2.text = name2;
		SetComment(comment);
		LeanTween.scale (transform.FindChild("BG").gameObject, new Vector3(1f, 1f, 1f), 0.3f).setEase (LeanTweenType.easeOutBack);
	}

	public void SetComment(string str)
	{
		Comment.text = str;
	}
}
