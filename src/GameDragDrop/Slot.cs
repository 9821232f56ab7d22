/*
 * Acts as a container whose first child is its item, and accepts a dropped item only while empty;
 * an occupied slot ignores the drop, and the item's own end-of-drag handling sends it back.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameDragDrop
{
    public class Slot : MonoBehaviour, IDropHandler
    {
        public bool isSlotOnSetting = true;
        /// <summary>
        /// Number of the item last placed here, written by DragHandler and the controller; -1 until
        /// then.
        /// </summary>
        public int iCurNum = -1;

        public GameObject item
        {
            get
            {
                if (transform.childCount > 0)
                {
                    return transform.GetChild(0).gameObject;
                }
                return null;
            }
        }

        #region IDropHandler implementation

        public void OnDrop(PointerEventData eventData)
        {
            if (!item)
            {
                DragHandler.itemBeingDragged.transform.SetParent(transform); //!< 옮기려는 객체의 부모를 현재 Slot으로바꾸어준다..
            }
        }

        #endregion
    }
}
