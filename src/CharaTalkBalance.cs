/*
 * Shows up to three character portraits on a dialogue stage, each an Image slot with a face
 * overlay at the same index. AddChara and DelChara change a shared count of shown characters and
 * start LeanTween value tweens. The tweens' callbacks (Alpha_T*, Move_T*, Size_T*) write alpha,
 * anchored position and scale into one slot each frame, and SetAnimOK clears the busy flag that
 * IsAnimWorking reports. The speaker is drawn at full size and white, and the others are smaller
 * and dimmed, at spots taken from Set for the current count. Slots are found by GameObject name,
 * which LoadCharaPic and CopyChara set to the character id, and after a removal SetCharaPosition
 * closes the gap by finding the slot whose alpha was faded to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharaTalkBalance : MonoBehaviour
{
    /// <summary>
    /// Layout constants. M names are the speaker's spot and S names a non-speaker's spot. A is the
    /// single-character spot, B and C are left and right with two characters, and D, E and F are
    /// left, middle and right with three. For example, with two on stage and slot 0 speaking, slot
    /// 0 goes to (MBx, MBy) = (-170, -130) and slot 1 to (SCx, SCy) = (200, -130).
    /// </summary>
    public class Set
    {
        public const float MainW = 620f;
        public const float MainH = 877f;
        public const float SubW = 558f;
        public const float SubH = 789f;

        public static Color Ca = new Color(1, 1, 1);
        /// <summary>
        /// Tint for non-speakers, set through SetCharaColor with alpha 1; the Alpha_T* callbacks
        /// change only alpha, so this grey stays during fades.
        /// </summary>
        public static Color Cb = new Color(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// Scales for the speaker (SizeM) and the others (SizeS); Talk compares a slot's
        /// localScale.x with these exactly to decide whether a slot needs to change.
        /// </summary>
        public const float SizeM = 1f;
        public const float SizeS = 0.9f;

        /// <summary>
        /// Dis is how far from its end spot an entering portrait starts, or how far a leaving one
        /// slides; tt is the duration in seconds of every tween here. With one character entering
        /// from "LEF", x runs from -100 to 0 in 0.2 s.
        /// </summary>
        public const float Dis = 100f;
        public const float tt = 0.2f;

        /// <summary>
        /// Every spot has y = -130, so portraits only slide sideways.
        /// </summary>
        public const float MAx = 0;
        public const float MAy = -130;

        public const float SAx = 0;
        public const float SAy = -130;

        public const float MBx = -170f;
        public const float MBy = -130;

        public const float SBx = -200f;
        public const float SBy = -130;

        public const float MCx = 170f;
        public const float MCy = -130;

        public const float SCx = 200f;
        public const float SCy = -130;

        public const float MDx = -360f;
        public const float MDy = -130;

        public const float SDx = -400f;
        public const float SDy = -130;

        public const float MEx = 0;
        public const float MEy = -130;

        /// <summary>
        /// The three-character middle spot for a non-speaker sits at x = 15, not 0 like the
        /// speaker's MEx.
        /// </summary>
        public const float SEx = 15f;
        public const float SEy = -130;

        public const float MFx = 360f;
        public const float MFy = -130;

        public const float SFx = 400f;
        public const float SFy = -130;
    }

    public RectTransform rPanel;
    /// <summary>
    /// iImage and iFace are parallel: index i of each is the same slot, and the methods below
    /// address slots 0, 1 and 2 directly.
    /// </summary>
    public Image[] iImage; //3
    public Image[] iFace;  //3
    int[] iID = new int[3];

    /// <summary>
    /// Number of occupied slots, from 0 to 3; slots 0 to iCount - 1 are the ones DelChara and Talk
    /// search by name.
    /// </summary>
    private int iCount = 0;
    /// <summary>
    /// Set true when a step starts its tweens and cleared by SetAnimOK when the step's last tween
    /// completes.
    /// </summary>
    private bool bAnim = false;

    /// <summary>
    /// Hides every slot and face, drops their sprites and renames them to placeholder names, so
    /// that no old character id still matches in SetFace, which searches every slot whatever the
    /// count. Colours, positions, scales and the busy flag are left as they are.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < iImage.Length; ++i)
        {
            iImage[i].gameObject.SetActive(false);
            iImage[i].sprite = null;
            iImage[i].name = "char_img_" + i;
            iFace[i].sprite = null;
            iFace[i].name = "char_face_" + i;
            iFace[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < iID.Length; ++i) iID[i] = -1;

        iCount = 0;
    }

    /// <summary>
    /// Switches the y component of the slot's rotation between 0 and 180; any value other than 0
    /// becomes 0.
    /// </summary>
    public void RotateChara(int target)
    {
        Quaternion re = iImage[target].rectTransform.rotation;
        if (re.y == 0)
        {
            re.y = 180;
        }
        else
        {
            re.y = 0;
        }
        iImage[target].rectTransform.rotation = re;
    }

    /// <summary>
    /// Callers can poll this to wait until the current add, remove or reposition has finished
    /// animating.
    /// </summary>
    public bool IsAnimWorking()
    {
        return bAnim;
    }

    /// <summary>
    /// iCount is incremented before the switch, so each case is the count after the add. Case 4
    /// means three characters were already shown. In that case the new one takes over a slot, and
    /// the clamp at the end keeps the count at 3. Each new portrait starts at alpha 0 and fades in
    /// while the others move to their dimmed spots. With others on stage, a null move adds nobody.
    /// </summary>
    public void AddChara(int rotate, string move, string id)
    {
        // On an empty stage a null move is still accepted: case 1 then fades the portrait in
        // wherever slot 0 currently sits, since no move tween starts.
        if (move == null && iCount > 0)
        {
            return;
        }
        iCount++;
        // For each known move the branches below end in SetAnimOK, either through a completion
        // callback or directly.
        bAnim = true;
        switch (iCount)
        {
            case 1:

                // The first character always goes into slot 0 at the speaker's size.
                iImage[0].gameObject.SetActive(true);
                iImage[0].gameObject.name = id;
                LoadCharaPic(0, id, Set.SizeM, rotate);
                // Alpha is set to 0 after LoadCharaPic so that the fade below starts from
                // invisible.
                iImage[0].color = new Color(1, 1, 1, 0);

                if (move != null)
                {
                    switch(move)
                    {
                        case "LEF":
                            // Slides in from x = -Dis = -100 to MAx = 0; "RIG" below mirrors this
                            // from x = 100.
                            LeanTween.value(gameObject, Move_T0, new Vector2(-Set.Dis, Set.MAy), new Vector2(Set.MAx, Set.MAy), Set.tt).setEase(LeanTweenType.linear);
                            break;
                        case "MID":
                            // "MID" places the portrait at once and only the fade animates.
                            iImage[0].rectTransform.anchoredPosition = new Vector2(Set.MAx, Set.MAy);
                            break;
                        case "RIG":
                            LeanTween.value(gameObject, Move_T0, new Vector2(Set.Dis, Set.MAy), new Vector2(Set.MAx, Set.MAy), Set.tt).setEase(LeanTweenType.linear);
                            break;
                    }
                }

                // Only the alpha tween carries the completion callback; it has the same duration
                // as the slide, so both end together.
                LeanTween.value(gameObject, Alpha_T0, 0, 1, Set.tt).setOnComplete(SetAnimOK);
                break;
            case 2:
                
                // With one character already at MAx, "MID" has no free spot, so it is only logged
                // and nobody is added.
                if (move != null)
                {

                    switch (move)
                    {
                        case "LEF":
                            // The character already on stage moves from slot 0 to slot 1 so that
                            // the slot order stays left to right, and slot 0 takes the newcomer.
                            iImage[1].gameObject.SetActive(true);
                            CopyChara(0, 1);
                            SetCharaColor(1, Set.Cb);
                            LoadCharaPic(0, id, Set.SizeM, rotate);
                            SetCharaColor(0, new Color(1, 1, 1, 0));

                            // The newcomer slides from MBx - Dis = -270 to -170 while fading in.
                            LeanTween.value(gameObject, Move_T0, new Vector2(Set.MBx - Set.Dis, Set.MAy), new Vector2(Set.MBx, Set.MBy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T0, 0, 1, Set.tt);

                            // Slot 1 starts from the position CopyChara copied from slot 0, for
                            // example (0, -130), and moves to (200, -130) while shrinking from 1
                            // to 0.9.
                            LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(Set.SCx, Set.SCy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T1, new Vector2(iImage[1].transform.localScale.x, iImage[1].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear).setOnComplete(SetAnimOK);
                            break;
                        case "MID":
                            GlobalSetting.core.Print("CharaTalkBalance AddChara Only One Chara At Stage But Want In From MID!!");
                            // The count is taken back and the busy flag cleared at once, so
                            // callers are not left waiting for an animation that never runs.
                            iCount--;
                            SetAnimOK();
                            break;
                        case "RIG":
                            // From the right, the old character keeps slot 0 and is dimmed, while
                            // the newcomer enters slot 1 from MCx + Dis = 270 to 170. Slot 0 then
                            // moves to -200 and shrinks.
                            iImage[1].gameObject.SetActive(true);
                            SetCharaColor(0, Set.Cb);
                            LoadCharaPic(1, id, Set.SizeM, rotate);
                            SetCharaColor(1, new Color(1, 1, 1, 0));

                            LeanTween.value(gameObject, Move_T1, new Vector2(Set.MCx + Set.Dis, Set.MAy), new Vector2(Set.MCx, Set.MCy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T1, 0, 1, Set.tt);

                            LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(Set.SBx, Set.SBy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T0, new Vector2(iImage[0].transform.localScale.x, iImage[0].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear).setOnComplete(SetAnimOK);
                            break;
                    }

                }
              
                break;
            case 3:
                // Slot 2 is shown for each move; in every branch it ends up holding a character.
                iImage[2].gameObject.SetActive(true);
                if (move != null)
                {
                    switch (move)
                    {
                        case "LEF":
                            // Both characters shift one slot right. Slot 1 is copied into slot 2
                            // before slot 0 is copied into slot 1, since the other order would
                            // overwrite slot 1 before it is saved.
                            CopyChara(1, 2);
                            SetCharaColor(2, Set.Cb);
                            CopyChara(0, 1);
                            SetCharaColor(1, Set.Cb);
                            LoadCharaPic(0, id, Set.SizeM, rotate);
                            SetCharaColor(0, new Color(1, 1, 1, 0));

                            // The newcomer in slot 0 enters from MDx - Dis = -460 to -360.
                            LeanTween.value(gameObject, Move_T0, new Vector2(Set.MDx - Set.Dis, Set.MAy), new Vector2(Set.MDx, Set.MDy), Set.tt).setEase(LeanTweenType.linear);

                            // Scale tweens from the value LoadCharaPic just set (1) to SizeM, so
                            // the size holds at 1 for the length of the step.
                            LeanTween.value(gameObject, Size_T0, new Vector2(iImage[0].transform.localScale.x, iImage[0].transform.localScale.y), new Vector2(Set.SizeM, Set.SizeM), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T0, 0, 1, Set.tt);
                            LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(Set.SEx, Set.SEy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T1, new Vector2(iImage[1].transform.localScale.x, iImage[1].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Move_T2, new Vector2(iImage[2].rectTransform.anchoredPosition.x, iImage[2].rectTransform.anchoredPosition.y), new Vector2(Set.SFx, Set.SFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T2, new Vector2(iImage[2].transform.localScale.x, iImage[2].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear).setOnComplete(SetAnimOK);
                            break;
                        case "MID":

                            // To free the middle slot, slot 1 moves to slot 2 and slot 0 stays
                            // where it is; the newcomer then loads into slot 1.
                            CopyChara(1, 2);
                            SetCharaColor(2, Set.Cb);

                            SetCharaColor(0, Set.Cb);

                            LoadCharaPic(1, id, Set.SizeM, rotate);
                            SetCharaColor(1, new Color(1, 1, 1, 0));

                            LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(Set.SDx, Set.SDy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T0, new Vector2(iImage[0].transform.localScale.x, iImage[0].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);

                            // The new middle speaker is placed at (0, -130) without sliding and
                            // only fades in, with a cubic ease-in rather than linear.
                            iImage[1].rectTransform.anchoredPosition = new Vector2(Set.MEx, Set.MEy);
                            LeanTween.value(gameObject, Size_T1, new Vector2(iImage[1].transform.localScale.x, iImage[1].transform.localScale.y), new Vector2(Set.SizeM, Set.SizeM), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T1, 0, 1, Set.tt).setEase(LeanTweenType.easeInCubic);

                            LeanTween.value(gameObject, Move_T2, new Vector2(iImage[2].rectTransform.anchoredPosition.x, iImage[2].rectTransform.anchoredPosition.y), new Vector2(Set.SFx, Set.SFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T2, new Vector2(iImage[2].transform.localScale.x, iImage[2].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear).setOnComplete(SetAnimOK);
                            break;
                        case "RIG":
                            // From the right, both existing characters keep their slots and are
                            // dimmed, and the newcomer loads into slot 2.
                            SetCharaColor(1, Set.Cb);
                            SetCharaColor(0, Set.Cb);

                            LoadCharaPic(2, id, Set.SizeM, rotate);
                            SetCharaColor(2, new Color(1, 1, 1, 0));

                            // -SFx is -400, the same x as SDx, the left non-speaker spot.
                            LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(-Set.SFx, Set.SFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T0, new Vector2(iImage[0].transform.localScale.x, iImage[0].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(Set.SEx, Set.SEy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T1, new Vector2(iImage[1].transform.localScale.x, iImage[1].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);
                            // The newcomer slides from MFx + Dis = 460 to 360.
                            LeanTween.value(gameObject, Move_T2, new Vector2(Set.MFx + Set.Dis, Set.MAy), new Vector2(Set.MFx, Set.MFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T2, new Vector2(iImage[2].transform.localScale.x, iImage[2].transform.localScale.y), new Vector2(Set.SizeM, Set.SizeM), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T2, 0, 1, Set.tt).setOnComplete(SetAnimOK);
                            break;
                    }
                }
                break;
            // The stage was already full, so nothing is copied. The new character overwrites the
            // slot on its side (0 for "LEF", 1 for "MID", 2 for "RIG"), and the character that was
            // there disappears. Because LoadCharaPic renames the slot, the old id no longer
            // matches in DelChara, Talk or SetFace.
            case 4:
                if (move != null)
                {
                    switch (move)
                    {
                        case "LEF":
                            SetCharaColor(2, Set.Cb);
                            SetCharaColor(1, Set.Cb);

                            LoadCharaPic(0, id, Set.SizeM, rotate);
                            // Only the image is made transparent here; LoadCharaPic has already
                            // hidden the face.
                            iImage[0].color = new Color(1, 1, 1, 0);

                            LeanTween.value(gameObject, Move_T0, new Vector2(Set.MDx - Set.Dis, Set.MAy), new Vector2(Set.MDx, Set.MDy), Set.tt).setEase(LeanTweenType.linear);

                            LeanTween.value(gameObject, Size_T0, new Vector2(iImage[0].transform.localScale.x, iImage[0].transform.localScale.y), new Vector2(Set.SizeM, Set.SizeM), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T0, 0, 1, Set.tt);
                            LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(Set.SEx, Set.SEy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T1, new Vector2(iImage[1].transform.localScale.x, iImage[1].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Move_T2, new Vector2(iImage[2].rectTransform.anchoredPosition.x, iImage[2].rectTransform.anchoredPosition.y), new Vector2(Set.SFx, Set.SFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T2, new Vector2(iImage[2].transform.localScale.x, iImage[2].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear).setOnComplete(SetAnimOK);

                            break;
                        case "MID":
                            SetCharaColor(2, Set.Cb);
                            SetCharaColor(0, Set.Cb);

                            LoadCharaPic(1, id, Set.SizeM, rotate);
                            SetCharaColor(1, new Color(1, 1, 1, 0));

                            LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(Set.SDx, Set.SDy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T0, new Vector2(iImage[0].transform.localScale.x, iImage[0].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);

                            iImage[1].rectTransform.anchoredPosition = new Vector2(Set.MEx, Set.MEy);
                            LeanTween.value(gameObject, Size_T1, new Vector2(iImage[1].transform.localScale.x, iImage[1].transform.localScale.y), new Vector2(Set.SizeM, Set.SizeM), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T1, 0, 1, Set.tt);

                            LeanTween.value(gameObject, Move_T2, new Vector2(iImage[2].rectTransform.anchoredPosition.x, iImage[2].rectTransform.anchoredPosition.y), new Vector2(Set.SFx, Set.SFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T2, new Vector2(iImage[2].transform.localScale.x, iImage[2].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear).setOnComplete(SetAnimOK);
                            break;
                        case "RIG":

                            SetCharaColor(0, Set.Cb);
                            SetCharaColor(1, Set.Cb);

                            LoadCharaPic(2, id, Set.SizeM, rotate);
                            SetCharaColor(2, new Color(1, 1, 1, 0));

                            LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(-Set.SFx, Set.SFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T0, new Vector2(iImage[0].transform.localScale.x, iImage[0].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(Set.SEx, Set.SEy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T1, new Vector2(iImage[1].transform.localScale.x, iImage[1].transform.localScale.y), new Vector2(Set.SizeS, Set.SizeS), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Move_T2, new Vector2(Set.MFx + Set.Dis, Set.MAy), new Vector2(Set.MFx, Set.MFy), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Size_T2, new Vector2(iImage[2].transform.localScale.x, iImage[2].transform.localScale.y), new Vector2(Set.SizeM, Set.SizeM), Set.tt).setEase(LeanTweenType.linear);
                            LeanTween.value(gameObject, Alpha_T2, 0, 1, Set.tt).setOnComplete(SetAnimOK);
                            break;
                    }
                }
                break;
        }

        // After case 4 the count is 4 and goes back to 3.
        if (iCount > 3)
        {
            iCount = 3;
        }

    }

    /// <summary>
    /// Sets the slot's name to the id so later lookups find this character. The rotate value is
    /// written into the rotation's y component. The slot's face is hidden, since the character
    /// loaded into it has no expression yet.
    /// </summary>
    private void LoadCharaPic(int tar, string id, float size, int rotate)
    {
        iImage[tar].gameObject.name = id;
        iFace[tar].gameObject.SetActive(false);
        // The sprite path is "Pic/Chara/" plus the id; an id of "12" loads "Pic/Chara/12".
        iImage[tar].sprite = ResourceTool.ImgPrefab.loadSprite("Pic/Chara/" + id);
        // Scale is set at once; AddChara's size tweens then start from this value.
        iImage[tar].transform.localScale = new Vector2(size, size);
        Quaternion re = iImage[tar].rectTransform.rotation;
        re.y = rotate;
        iImage[tar].rectTransform.rotation = re;
    }

    /// <summary>
    /// Shows an expression overlay on the slot named id. Every slot is searched, not only the
    /// occupied ones, and the first match wins. A Faceid of "0" hides the face, and "1" to "7" load
    /// "Pic/Chara/&lt;id&gt;_&lt;Faceid&gt;", so id "12" with face "3" loads "Pic/Chara/12_3". A
    /// null or other Faceid, or an id that matches no slot, changes nothing. The face colour is not
    /// touched, so the face keeps the tint and alpha that SetCharaColor and Alpha_T* gave it.
    /// </summary>
    public void SetFace(string id, string Faceid)
    {
        int tar = -1;

        for (int i = 0; i < iImage.Length; ++i)
        {
            if (iImage[i].gameObject.name == id)
            {
                tar = i;
                break;
            }
        }

        if (Faceid != null && tar >= 0)
        {
            switch(Faceid)
            {
                case "0":
                    iFace[tar].gameObject.SetActive(false);
                    break;
                case "1": case "2": case "3": case "4":
                case "5": case "6": case "7":
                    iFace[tar].sprite = ResourceTool.ImgPrefab.loadSprite("Pic/Chara/" + id + "_" + Faceid);
                    iFace[tar].gameObject.SetActive(true);
                break;
            }
        }
    }


    /// <summary>
    /// Copies name, sprite, scale, rotation and position of both image and face from slot src to
    /// slot tar. Colour and the image's active state are not copied, so callers set the colour
    /// afterwards. The face's visibility moves to tar and the face at src is hidden, so that src
    /// can take a new character whose face does not show yet.
    /// </summary>
    void CopyChara(int src, int tar)
    {
        iImage[tar].gameObject.name = iImage[src].gameObject.name;
        iImage[tar].sprite = iImage[src].sprite;
        iImage[tar].transform.localScale = iImage[src].transform.localScale;
        iImage[tar].rectTransform.rotation = iImage[src].rectTransform.rotation;
        iImage[tar].rectTransform.anchoredPosition = iImage[src].rectTransform.anchoredPosition;

        iFace[tar].gameObject.name = iFace[src].gameObject.name;
        iFace[tar].sprite = iFace[src].sprite;
        iFace[tar].transform.localScale = iFace[src].transform.localScale;
        iFace[tar].rectTransform.rotation = iFace[src].rectTransform.rotation;
        iFace[tar].rectTransform.anchoredPosition = iFace[src].rectTransform.anchoredPosition;
        iFace[tar].gameObject.SetActive(iFace[src].gameObject.activeSelf);
        iFace[src].gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets image and face to the same colour, alpha included: Cb leaves a slot grey but fully
    /// opaque, and (1, 1, 1, 0) makes both invisible before a fade-in.
    /// </summary>
    void SetCharaColor(int id, Color c)
    {
        iImage[id].color = c;
        iFace[id].color = c;
    }

    /// <summary>
    /// Shows the slot and writes rotate into its rotation's y component, like LoadCharaPic without
    /// loading a sprite.
    /// </summary>
    void ActiveImage(int num, int rotate)
    {
        iImage[num].gameObject.SetActive(true);
        Quaternion re = iImage[num].rectTransform.rotation;
        re.y = rotate;
        iImage[num].rectTransform.rotation = re;
    }

    /// <summary>
    /// Completion callback for the last tween of a step; also called directly when a step has
    /// nothing to animate.
    /// </summary>
    void SetAnimOK()
    {
        bAnim = false;
    }

    /// <summary>
    /// Unlike CopyChara, colour is copied too, alpha included. SetCharaPosition relies on this to
    /// carry visibility with the portrait when it compacts slots.
    /// </summary>
    void CopyImg(RawImage target, RawImage source)
    {
        target.gameObject.name = source.gameObject.name;
        target.texture = source.texture;
        target.transform.localScale = source.transform.localScale;
        target.rectTransform.rotation = source.rectTransform.rotation;
        target.rectTransform.anchoredPosition = source.rectTransform.anchoredPosition;
        target.color = source.color;
    }

    void CopyImg(Image target, Image source)
    {
        target.gameObject.name = source.gameObject.name;
        target.sprite = source.sprite;
        target.transform.localScale = source.transform.localScale;
        target.rectTransform.rotation = source.rectTransform.rotation;
        target.rectTransform.anchoredPosition = source.rectTransform.anchoredPosition;
        target.color = source.color;
    }

    /// <summary>
    /// Removes one character by fading its slot from alpha 1 to 0 and, for "LEF" or "RIG", sliding
    /// it Dis further to that side. A slot at (200, -130) with "RIG" ends at (300, -130). Only
    /// occupied slots are searched and the last match wins. The slot is neither hidden nor
    /// compacted here: the alpha 0 it is left with is what SetCharaPosition looks for afterwards,
    /// with the already reduced count.
    /// </summary>
    public void DelChara(string move, string Target)
    {
        int tar = -1;
        for (int i = 0; i < iCount; ++i)
        {
            if (iImage[i].gameObject.name == Target)
            {
                tar = i;
            }
        }
        // A Target not on stage leaves the count and the busy flag as they were.
        if (tar < 0)
        {
            return;
        }
        iCount--;
        bAnim = true;
        switch (tar)
        {
            case 0:
                switch (move)
                {
                    case "LEF":
                        LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(iImage[0].rectTransform.anchoredPosition.x - Set.Dis, iImage[0].rectTransform.anchoredPosition.y), Set.tt);
                        break;
                    // "MID" fades out in place with no slide.
                    case "MID":
                        break;
                    case "RIG":
                        LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(iImage[0].rectTransform.anchoredPosition.x + Set.Dis, iImage[0].rectTransform.anchoredPosition.y), Set.tt);
                        break;
                    // A null or unknown move lands here: it is logged, and the slot still fades
                    // out below.
                    default:
                        GlobalSetting.core.Print("CharaTalkBalance DelChara Unknow move anim command:" + move);
                        break;
                }
                // Completion is tied to the fade, which has the same duration as the slide.
                LeanTween.value(gameObject, Alpha_T0, 1, 0, Set.tt).setOnComplete(SetAnimOK);
                break;
            case 1:
                switch (move)
                {
                    case "LEF":
                        LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(iImage[1].rectTransform.anchoredPosition.x - Set.Dis, iImage[1].rectTransform.anchoredPosition.y), Set.tt);
                        break;
                    case "MID":
                        break;
                    case "RIG":
                        LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(iImage[1].rectTransform.anchoredPosition.x + Set.Dis, iImage[1].rectTransform.anchoredPosition.y), Set.tt);
                        break;
                    default:
                        GlobalSetting.core.Print("CharaTalkBalance DelChara Unknow move anim command:" + move);
                        break;
                }
                LeanTween.value(gameObject, Alpha_T1, 1, 0, Set.tt).setOnComplete(SetAnimOK);
                break;
            case 2:
                switch (move)
                {
                    case "LEF":
                        LeanTween.value(gameObject, Move_T2, new Vector2(iImage[2].rectTransform.anchoredPosition.x, iImage[2].rectTransform.anchoredPosition.y), new Vector2(iImage[2].rectTransform.anchoredPosition.x - Set.Dis, iImage[2].rectTransform.anchoredPosition.y), Set.tt);
                        break;
                    case "MID":
                        break;
                    case "RIG":
                        LeanTween.value(gameObject, Move_T2, new Vector2(iImage[2].rectTransform.anchoredPosition.x, iImage[2].rectTransform.anchoredPosition.y), new Vector2(iImage[2].rectTransform.anchoredPosition.x + Set.Dis, iImage[2].rectTransform.anchoredPosition.y), Set.tt);
                        break;
                    default:
                        GlobalSetting.core.Print("CharaTalkBalance DelChara Unknow move anim command:" + move);
                        break;
                }
                LeanTween.value(gameObject, Alpha_T2, 1, 0, Set.tt).setOnComplete(SetAnimOK);
                break;
        }

        if (iCount < 0)
        {
            iCount = 0;
        }
    }

    /// <summary>
    /// Clears the whole stage. The slots are hidden at once, so the fades that follow run on
    /// inactive objects and leave their alpha at 0; the last fade's completion clears the busy flag
    /// after tt. With an empty stage the flag is cleared immediately.
    /// </summary>
    public void DelChara()
    {
        bAnim = true;
        for (int i = 0; i < iImage.Length; ++i)
        {
            iImage[i].gameObject.SetActive(false);
            iFace[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < iID.Length; ++i) iID[i] = -1;
        switch (iCount)
        {
            case 3:
                LeanTween.value(gameObject, Alpha_T0, 1, 0, Set.tt);
                LeanTween.value(gameObject, Alpha_T1, 1, 0, Set.tt);
                LeanTween.value(gameObject, Alpha_T2, 1, 0, Set.tt).setOnComplete(SetAnimOK);
                break;
            case 2:
                LeanTween.value(gameObject, Alpha_T0, 1, 0, Set.tt);
                LeanTween.value(gameObject, Alpha_T1, 1, 0, Set.tt).setOnComplete(SetAnimOK);
                break;
            case 1:
                LeanTween.value(gameObject, Alpha_T0, 1, 0, Set.tt).setOnComplete(SetAnimOK);
                break;
            case 0:
                SetAnimOK();
                break;
        }

        // The count is reset after the switch, since the switch uses the old count to pick how
        // many fades to start.
        iCount = 0;
    }

    /// <summary>
    /// Closes the gap left by DelChara(move, Target) and moves the rest to the spots for the new
    /// count. It finds the removed slot by alpha 0, so it only works once that fade has completed
    /// (IsAnimWorking is false). Scales and colours are carried over as they were and are not set
    /// to the layout here. With an empty stage the slots are only hidden, and the busy flag is left
    /// as it was.
    /// </summary>
    public void SetCharaPosition()
    {
        switch (iCount)
        {
            case 2:
                bAnim = true;
                // With two characters left, the gap is filled from the right. Slot i + 1 is copied
                // down with its face, and its old place is marked transparent so the next
                // iteration sees it as empty.
                for (int i = 0; i < iImage.Length - 1; ++i)
                {
                    // Example: from three, slot 0 removed. At i = 0, slot 1 is copied into 0 and
                    // slot 1 is marked transparent. At i = 1, slot 2 is copied into 1 and slot 2
                    // is marked transparent. Slots 0 and 1 then hold the former slots 1 and 2.
                    Color c = iImage[i].color;
                    if (c.a == 0)
                    {
                        CopyImg(iImage[i], iImage[i + 1]);
                        CopyImg(iFace[i], iFace[i + 1]);
                        iFace[i].gameObject.SetActive(iFace[i + 1].gameObject.activeSelf);
                        iFace[i + 1].gameObject.SetActive(false);
                        Color Bc = iImage[i + 1].color;
                        Bc.a = 0;
                        iImage[i + 1].color = Bc;
                    }
                }
                // Slot 2 either held the removed character or has been copied down, so it is
                // hidden.
                iImage[2].gameObject.SetActive(false);
                LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(Set.SBx, Set.SBy), Set.tt);
                // The remaining two slide to the two-character non-speaker spots (-200 and 200),
                // and the second tween ends the step.
                LeanTween.value(gameObject, Move_T1, new Vector2(iImage[1].rectTransform.anchoredPosition.x, iImage[1].rectTransform.anchoredPosition.y), new Vector2(Set.SCx, Set.SCy), Set.tt).setOnComplete(SetAnimOK);
                break;
            case 1:
                bAnim = true;
                // With one character left, the first visible portrait in slot 1 or 2 is copied
                // into slot 0 with its face. If slot 0 is the one still visible, nothing is copied.
                for (int i = 1; i < iImage.Length; ++i)
                {
                    if(iImage[i].color.a != 0)
                    {
                        CopyImg(iImage[0], iImage[i]);
                        CopyImg(iFace[0], iFace[i]);
                        iFace[0].gameObject.SetActive(iFace[i].gameObject.activeSelf);
                        break;
                    }
                }
                // Only slot 0 stays visible.
                iImage[2].gameObject.SetActive(false);
                iImage[1].gameObject.SetActive(false);
                // The last character slides to the centre spot (0, -130).
                LeanTween.value(gameObject, Move_T0, new Vector2(iImage[0].rectTransform.anchoredPosition.x, iImage[0].rectTransform.anchoredPosition.y), new Vector2(Set.MAx, Set.MAy), Set.tt).setOnComplete(SetAnimOK);
                break;
            case 0:
                iImage[2].gameObject.SetActive(false);
                iImage[1].gameObject.SetActive(false);
                iImage[0].gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Starts a scale tween for one slot from its current scale to the target; a target outside 0
    /// to 2 does nothing. Anim_Move below does the same for position.
    /// </summary>
    void Anim_Size(int target, Vector2 to)
    {
        switch (target)
        {
            case 0:
                LeanTween.value(gameObject, Size_T0, new Vector2(iImage[target].transform.localScale.x, iImage[target].transform.localScale.y), to, Set.tt).setEase(LeanTweenType.linear);
                break;
            case 1:
                LeanTween.value(gameObject, Size_T1, new Vector2(iImage[target].transform.localScale.x, iImage[target].transform.localScale.y), to, Set.tt).setEase(LeanTweenType.linear);
                break;
            case 2:
                LeanTween.value(gameObject, Size_T2, new Vector2(iImage[target].transform.localScale.x, iImage[target].transform.localScale.y), to, Set.tt).setEase(LeanTweenType.linear);
                break;
        }
    }

    void Anim_Move(int target, Vector2 to)
    {
        switch (target)
        {
            case 0:
                LeanTween.value(gameObject, Move_T0, new Vector2(iImage[target].rectTransform.anchoredPosition.x, iImage[target].rectTransform.anchoredPosition.y), to, Set.tt).setEase(LeanTweenType.linear);
                break;
            case 1:
                LeanTween.value(gameObject, Move_T1, new Vector2(iImage[target].rectTransform.anchoredPosition.x, iImage[target].rectTransform.anchoredPosition.y), to, Set.tt).setEase(LeanTweenType.linear);
                break;
            case 2:
                LeanTween.value(gameObject, Move_T2, new Vector2(iImage[target].rectTransform.anchoredPosition.x, iImage[target].rectTransform.anchoredPosition.y), to, Set.tt).setEase(LeanTweenType.linear);
                break;
        }
    }

    public void Talk(string Target)
    {
        // An empty string or "-1" means no one is speaking, and nothing changes.
        if (Target == string.Empty || Target == "-1")
        {
            return;
        }
        // Only occupied slots are searched, as slots past the count may keep a stale name. If
        // several match, the last one wins. If none match, tar stays -1 and nothing changes.
        int tar = -1;
        for (int i = 0; i < iCount; ++i)
        {
            if (iImage[i].gameObject.name == Target)
            {
                tar = i;
            }
        }
        // The speaker's slot and the current count pick the layout. The speaker is scaled to
        // SizeM, set to opaque white and moved to its main spot, and the others are shrunk, dimmed
        // and moved to side spots. A slot is only changed when its scale is not already the
        // target, so repeated lines by the same speaker start no tweens. Talk never sets the busy
        // flag.
        switch (tar)
        {
            case 0:
                switch (iCount)
                {
                    case 1:
                        // With one character there is only the centre spot, so the size and colour
                        // are restored without a move.
                        if (iImage[0].transform.localScale.x != Set.SizeM)
                        {
                            Anim_Size(0, new Vector2(Set.SizeM, Set.SizeM));
                            SetCharaColor(0,new Color(1,1,1,1));
                        }
                        break;
                    case 2:
                        if (iImage[0].transform.localScale.x != Set.SizeM)
                        {
                            Anim_Size(0, new Vector2(Set.SizeM, Set.SizeM));
                            Anim_Move(0, new Vector2(Set.MBx, Set.MBy));
                            SetCharaColor(0, new Color(1, 1, 1, 1));
                        }
                        if (iImage[1].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(1, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(1, new Vector2(Set.SCx, Set.SCy));
                            SetCharaColor(1, Set.Cb);
                        }
                        break;
                    case 3:
                        if (iImage[0].transform.localScale.x != Set.SizeM)
                        {
                            Anim_Size(0, new Vector2(Set.SizeM, Set.SizeM));
                            Anim_Move(0, new Vector2(Set.MDx, Set.MDy));
                            SetCharaColor(0, new Color(1, 1, 1, 1));
                        }
                        if (iImage[1].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(1, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(1, new Vector2(Set.SEx, Set.SEy));
                            SetCharaColor(1, Set.Cb);
                        }
                        if (iImage[2].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(2, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(2, new Vector2(Set.SFx, Set.SFy));
                            SetCharaColor(2, Set.Cb);
                        }
                        break;
                }
                break;
            case 1:
                switch (iCount)
                {
                    case 2:
                        if (iImage[0].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(0, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(0, new Vector2(Set.SBx, Set.SBy));
                            SetCharaColor(0, Set.Cb);
                        }
                        if (iImage[1].transform.localScale.x != Set.SizeM)
                        {
                            Anim_Size(1, new Vector2(Set.SizeM, Set.SizeM));
                            // -MBx is 170, the same x as MCx, the right speaker spot with two
                            // characters.
                            Anim_Move(1, new Vector2(-Set.MBx, Set.MBy));
                            SetCharaColor(1, new Color(1, 1, 1, 1));
                        }
                        break;
                    case 3:
                        if (iImage[0].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(0, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(0, new Vector2(Set.SDx, Set.SDy));
                            SetCharaColor(0, Set.Cb);
                        }
                        if (iImage[1].transform.localScale.x != Set.SizeM)
                        {
                            Anim_Size(1, new Vector2(Set.SizeM, Set.SizeM));
                            Anim_Move(1, new Vector2(Set.MEx, Set.MEy));
                            SetCharaColor(1, new Color(1, 1, 1, 1));
                        }
                        if (iImage[2].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(2, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(2, new Vector2(Set.SFx, Set.SFy));
                            SetCharaColor(2, Set.Cb);
                        }
                        break;
                }
                break;
            case 2:
                switch (iCount)
                {
                    case 3:
                        if (iImage[0].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(0, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(0, new Vector2(Set.SDx, Set.SDy));
                            SetCharaColor(0, Set.Cb);
                        }
                        if (iImage[1].transform.localScale.x != Set.SizeS)
                        {
                            Anim_Size(1, new Vector2(Set.SizeS, Set.SizeS));
                            Anim_Move(1, new Vector2(Set.SEx, Set.SEy));
                            SetCharaColor(1, Set.Cb);
                        }
                        if (iImage[2].transform.localScale.x != Set.SizeM)
                        {
                            Anim_Size(2, new Vector2(Set.SizeM, Set.SizeM));
                            Anim_Move(2, new Vector2(Set.MFx, Set.MFy));
                            SetCharaColor(2, new Color(1, 1, 1, 1));
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Tween callback: keeps the image's RGB, sets alpha, and writes that colour to the face as
    /// well, so the face shares the image's tint and fades with it. Alpha_T1 and Alpha_T2 do the
    /// same for slots 1 and 2.
    /// </summary>
    void Alpha_T0(float aa)
    {
        Color c = iImage[0].color;
        c.a = aa;
        iImage[0].color = c;
        iFace[0].color = c;
    }

    void Alpha_T1(float aa)
    {
        Color c = iImage[1].color;
        c.a = aa;
        iImage[1].color = c;
        iFace[1].color = c;
    }

    void Alpha_T2(float aa)
    {
        Color c = iImage[2].color;
        c.a = aa;
        iImage[2].color = c;
        iFace[2].color = c;
    }

    /// <summary>
    /// Tween callbacks that set the anchored position of image 0, 1 or 2; the face is not moved
    /// here.
    /// </summary>
    void Move_T0(Vector2 vec2)
    {
        iImage[0].rectTransform.anchoredPosition = vec2;
    }

    void Move_T1(Vector2 vec2)
    {
        iImage[1].rectTransform.anchoredPosition = vec2;
    }

    void Move_T2(Vector2 vec2)
    {
        iImage[2].rectTransform.anchoredPosition = vec2;
    }

    /// <summary>
    /// Tween callbacks that set the scale of image 0, 1 or 2; Talk reads localScale.x back to
    /// decide who still needs resizing.
    /// </summary>
    void Size_T0(Vector2 vec2)
    {
        iImage[0].transform.localScale = vec2;
    }

    void Size_T1(Vector2 vec2)
    {
        iImage[1].transform.localScale = vec2;
    }

    void Size_T2(Vector2 vec2)
    {
        iImage[2].transform.localScale = vec2;
    }


}
