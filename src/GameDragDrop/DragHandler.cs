/*
 * Makes a UI image draggable between Slot objects and reports drops and double-clicks through two
 * UnityEvents. A drag records the item's position and parent, moves it under panel and makes it
 * follow the pointer. On release the item either returns to where it started or, if a Slot has
 * taken it, writes its number into that Slot. The static fields are shared by every instance, so
 * only one item is tracked as being dragged at a time, and Slot.OnDrop reads it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace GameDragDrop
{
    [Serializable]
    public class DoubleClickEvent : UnityEvent<DragHandler>
    {
    }

    public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        public GameObject panel;
        /// <summary>
        /// Set in OnBeginDrag and cleared in OnEndDrag; Slot.OnDrop reparents whatever this points
        /// to.
        /// </summary>
        public static Transform itemBeingDragged; // Host
        private Vector3 newPos;         // 이동위치
        private Vector3 startPosition;  // 시작 위치
        public static Transform startParent; // 부모
        private int m_number;
        private bool one_click = false;
        private bool timer_running;
        private float timer_for_double_click;
        /// <summary>
        /// Seconds allowed between the two presses of a double-click.
        /// </summary>
        private float delay_for_double_click = 0.6f;

        public UnityEvent OnSlotSettingCheck = new UnityEvent(); //정답 Slot에 Drop event
        public DoubleClickEvent OnSlotDoubleClick = new DoubleClickEvent(); //double click event
        /// <summary>
        /// Copied from the Slot the item lands in; the controller reads it to decide which side a
        /// double-click sends the item to.
        /// </summary>
        public bool onSetting = false;

        public int iNum
        {
            get { return m_number; }
            set { set_num(value); }
        }

        /// <summary>
        /// Stores the number and, if there is an Image, loads the sprite at Resources path
        /// "Pics/&lt;number&gt;", so 3 loads "Pics/3".
        /// </summary>
        private void set_num(int value)
        {
            Image img = GetComponent<Image>();
            m_number = value;
            if (img)
            {
                string path = "Pics/" + m_number;
                Sprite oSprite = Resources.Load<Sprite>(path);
                img.sprite = oSprite;
            }
        }

        public void OnPointerDown(PointerEventData e)
        {
            if (!one_click) // first click no previous clicks
            {
                one_click = true;
                timer_for_double_click = Time.time; // save the current time
            }
            else // found a previous click (one_click is true somewhere)
            {
                // A second press always clears the flag, so a late second press does not begin a
                // new pair. Presses at 1.0 s and 1.8 s give no double-click, and the next press
                // starts over. Presses at 1.0 s and 1.4 s differ by 0.4, which is under 0.6, so
                // they fire it.
                one_click = false;
                if ((Time.time - timer_for_double_click) < delay_for_double_click)
                {
                    timer_for_double_click = 0; //!< reset
                    doubleClick();
                }
            }
        }

        private void doubleClick()
        {
            if (OnSlotDoubleClick != null)
            {
                OnSlotDoubleClick.Invoke(this);
            }
        }

        public void OnPointerUp(PointerEventData e)
        {

        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            itemBeingDragged = transform;
            startPosition = transform.position;
            startParent = transform.parent;
            itemBeingDragged.transform.SetParent(panel.transform);
            // Lets the pointer's raycast pass through this item to the Slot beneath, so that Slot
            // receives OnDrop.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Maps the screen point onto the plane of this RectTransform in world space; newPos is
            // kept for OnEndDrag.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out newPos);
            transform.position = newPos;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            transform.position = newPos;
            itemBeingDragged = null;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
            Debug.Log("OnEndDrag ======================================  ");
            // If no Slot accepted the drop, the parent is still panel, which has no Slot, so the
            // item goes back to its start position and parent.
            Slot childS = transform.parent.GetComponent<Slot>();
            if (!childS)
            {
                transform.position = startPosition;
                transform.parent = startParent;
            }
            else
            {
                onSetting = childS.isSlotOnSetting;
                childS.iCurNum = iNum;
                if (childS.isSlotOnSetting)
                {
                    OnSlotSettingCheck.Invoke();
                }
            }

        }
    }
}
