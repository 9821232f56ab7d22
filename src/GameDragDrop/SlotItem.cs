/*
 * Holds a number for a UI image and, on each assignment, loads the sprite at Resources path
 * "Pics/<number>" into its Image, as DragHandler.iNum does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameDragDrop
{
    public class SlotItem : MonoBehaviour
    {
        private int m_number;
        public bool onSetting = false;

        public int iNum
        {
            get { return m_number; }
            set { set_num(value); }
        }

        private void set_num(int value)
        {
            Image img = GetComponent<Image>();
            m_number = value;
            // Without an Image the number is still stored.
            if (img)
            {
                string path = "Pics/" + m_number;
                Sprite oSprite = Resources.Load<Sprite>(path);
                img.sprite = oSprite;
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
