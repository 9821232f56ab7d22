/*
 * Fills a scroll list with one prefab row per talk entry, newest first. runTalkReview sorts the
 * list, copies it and sizes the content area. A coroutine then builds rows in pages of up to 20,
 * one page per yield, until every entry has a row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TalkReview : MonoBehaviour
{
	public GameObject ItemContent;
	private int iCurIdx = 0;
	private const int iPageCounts = 20;
	private TalkItem[] TalkItemArray = null;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator processItem()
	{
		yield return new WaitForSeconds(0.0f);
		processTalkReview();
	}
	
	public void runTalkReview(List<TalkItem> oTalkList)
	{
		iCurIdx = 0;
		TalkItemArray = null;
		if (oTalkList == null) {
			return;
		}
		 
		// Sort reorders the caller's list in place, descending by idx, so the highest-numbered
		// entry becomes row 0.
		oTalkList.Sort(delegate(TalkItem x, TalkItem y) {
			return -1 * x.idx.CompareTo (y.idx);
		});
		TalkItemArray = oTalkList.ToArray ();
		Vector2 oSizeDelta = ItemContent.GetComponent<RectTransform>().sizeDelta;
		float fItemHeight = 72.0f;
		// Height for every row is reserved before any row is built; 30 entries give 30 × 72 =
		// 2160.
		ItemContent.GetComponent<RectTransform> ().sizeDelta = new Vector2 (oSizeDelta.x, TalkItemArray.Length * fItemHeight);
		Debug.Log ("TalkReview ====>> " + oTalkList.Count + "  , " + TalkItemArray.Length);
		StartCoroutine (processItem ());


	}


	void processTalkReview()
	{
		if (TalkItemArray == null) {
			return;
		}
		if (TalkItemArray.Length <= 0) {
			return;
		}
		if (TalkItemArray.Length <= iCurIdx) {
			return;
		}

		int iCount = iPageCounts;
		// The last page takes only what remains: with 45 entries the pages are 20, 20 and 5.
		if (TalkItemArray.Length < iCurIdx + iPageCounts) {
			iCount = TalkItemArray.Length - iCurIdx;
		}

		Debug.Log ("processTalkReview ======>  iCurIdx =" + iCurIdx + " , iCount =" + iCount);
		GameObject oItem = null;
		for (int i = 0; i < iCount; i++) {
			oItem = GT.Instantiate ("Prefab/TalkReviewItem", "TalkReviewItem_"+(iCurIdx + i), ItemContent.transform);
			TalkReviewItem oTalkReviewItem = oItem.GetComponent<TalkReviewItem>();
			oTalkReviewItem.setItem(TalkItemArray[(iCurIdx+i)]);

			Debug.Log ("\t\t   Item : " + oItem
			           + " , oTalkReviewItem : " + oTalkReviewItem.m_idx.text 
			           + "   ,  iCurIdx =" + iCurIdx + " , i =" + i);

		}
		iCurIdx += iCount;

		// Rescheduling stops once iCurIdx reaches the array length, which the guard above catches
		// on the next run.
		StartCoroutine (processItem ());
	}



	public void btn_close()
	{
		Destroy (this.gameObject);
	}
}
