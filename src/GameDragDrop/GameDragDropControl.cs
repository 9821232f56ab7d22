/*
 * Sets up the puzzle and reacts to item events. On Start it creates one DragHandler item per
 * select slot, numbers it, wires both of its events to this class and then shuffles the items
 * among the select slots. A double-click moves an item to the first empty slot on the other side.
 * Both that move and a drop into an answer slot run checkAns, which succeeds only when the answer
 * slots hold the numbers in Ans in order.
 */
using UnityEngine;

namespace GameDragDrop
{
    public class GameDragDropControl : MonoBehaviour
    {
        public GameObject TopPanel;
        public GameObject SlotPrefab;
        public const int iSlotSettingNumbers = 4; //정답 Panel의 Children 수 
        public const int iSlotSelectNumbers = 9;  //Select Panel의 Children 수
        /// <summary>
        /// initGame indexes SlotSelects from 0 to iSlotSelectNumbers - 1, and checkAns and the
        /// double-click handler walk SlotSettings the same way, so each entry must hold a Slot.
        /// </summary>
        public Slot[] SlotSettings = new Slot[iSlotSettingNumbers];
        public Slot[] SlotSelects = new Slot[iSlotSelectNumbers];
        /// <summary>
        /// Expected item number for each answer slot, by index.
        /// </summary>
        private int[] Ans = new int[] { 1, 2, 3, 4 };

        void initGame()
        {
            GameObject go = null;
            DragHandler dh = null;
            //Create slot item..
            for (int i = 0; i < iSlotSelectNumbers; ++i)
            {
                go = Instantiate(SlotPrefab);
                if (go)
                {
                    go.name = "SlotItem_" + i;
                    dh = go.GetComponent<DragHandler>();
                    dh.panel = TopPanel;
                    dh.OnSlotSettingCheck.AddListener(OnSlotSettingCheck);
                    dh.OnSlotDoubleClick.AddListener(OnSlotDoubleClick);
                    go.transform.SetParent(SlotSelects[i].transform);
                    // Setting iNum also loads the item's sprite, so item i shows picture i.
                    dh.iNum = i;
                    dh.onSetting = false;
                }
            }

            //Mix up slot items 
            Slot dstSlot = null, srcSlot = null;
            for (int i = 0; i < iSlotSelectNumbers; ++i)
            {
                // Integer Random.Range excludes its upper bound, which gives 0 to 8.
                int ranNum = Random.Range(0, iSlotSelectNumbers); //!< 0 - 사이즈-1

                dstSlot = SlotSelects[i];
                srcSlot = SlotSelects[ranNum];

                // dst's item is appended after src's own child, so src.item, which returns child
                // 0, is still src's original item when the next line moves it to dst; the two
                // slots thus trade items.
                dstSlot.item.transform.SetParent(srcSlot.transform);
                srcSlot.item.transform.SetParent(dstSlot.transform);
            }
        }

        void OnSlotDoubleClick(DragHandler oDragHandler)
        {
            Debug.Log(" Game299 OnSlotDoubleClick  :" + oDragHandler.name);

            Slot targetSlot = null;
            // An item in an answer slot goes back to the first empty select slot; any other item
            // goes to the first empty answer slot. With no empty slot on the target side, nothing
            // moves.
            if (oDragHandler.onSetting)
            {
                for (int i = 0; i < iSlotSelectNumbers; ++i)
                {
                    targetSlot = SlotSelects[i];
                    if (!targetSlot.item)
                    {
                        oDragHandler.onSetting = false;
                        oDragHandler.transform.SetParent(targetSlot.transform);
                        Debug.Log("\t\t   oDragHandler : " + oDragHandler.name + "  ,  parent : " + targetSlot.name +
                                  " , i : "+i);
                        targetSlot.iCurNum = oDragHandler.iNum;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < iSlotSettingNumbers; ++i)
                {
                    targetSlot = SlotSettings[i];
                    if (!targetSlot.item)
                    {
                        oDragHandler.onSetting = true;
                        oDragHandler.transform.SetParent(targetSlot.transform);
                        targetSlot.iCurNum = oDragHandler.iNum;
                        checkAns();
                        break;
                    }
                }

            }
        }

        void OnSlotSettingCheck()
        {
            Debug.Log(" Game299 OnSlotSettingCheck  ");
            checkAns();
        }

        void checkAns()
        {
            Slot oSlot = null;
            bool bA = true;
            for (int i = 0; i < iSlotSettingNumbers; ++i)
            {
                oSlot = SlotSettings[i];
                // An empty slot fails here, since its iCurNum is not cleared when an item leaves
                // and so cannot show the slot is empty.
                if (!oSlot.item)
                {
                    bA = false;
                    break;
                }

                // Items numbered 1, 2, 3, 4 in answer slots 0 to 3 match Ans and pass; 2, 1, 3, 4
                // stops at slot 0.
                if (Ans[i] != oSlot.iCurNum)
                {
                    bA = false;
                    break;
                }
            }

            // Only on a full match are the message and sound calls made.
            if (bA)
            {
                GT.SimpleMSG(GT.GetText("TextFile/Text/Common", "SYS0001"), 0, 0, this.transform);
                GlobalSetting.core.aAudio.PlaySE("14", 4);
            }
        }

        void Start()
        {
            initGame();
        }

        void Update()
        {

        }
    }
}
