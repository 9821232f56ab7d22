using UnityEngine;

/// <summary>
/// Raycasts from the mouse every frame and forwards mouse events to the hit collider via
/// SendMessage.
/// </summary>
public class ClickCheck : MonoBehaviour 
{
    public enum HoverState { HOVER, NONE }

    bool one_click = false, timer_running;

    float timer_for_double_click;

    public HoverState hover_state = HoverState.NONE;

    public GameObject hoveredGO = null;

	void Update()
    {
        RaycastHit hit;
        hit = new RaycastHit();
        // Needs a camera tagged MainCamera; only 3D physics colliders are hit.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            // Enter is sent on the change from no hit to a hit, and on moving straight from one
            // collider to another, after Exit to the one left.
            if (hover_state == HoverState.NONE || hit.collider.gameObject != hoveredGO)
            {
                if (hover_state == HoverState.HOVER && hoveredGO != null)
                {
                    hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                }
                Debug.Log("OnMouseEnter : " + this.name);
                hit.collider.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver); //Fires when the pointer starts hovering over the GameObject.
                hoveredGO = hit.collider.gameObject;
            }
            hover_state = HoverState.HOVER;
        }
        else
        {
            // No Exit goes to an object destroyed while the pointer was over it.
            if (hover_state == HoverState.HOVER && hoveredGO != null)
            {
                Debug.Log("OnMouseExit : " + this.name);
                hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);//Fires when the pointer is no longer over the GameObject.
            }
            hover_state = HoverState.NONE;
        }
        // While hovering, Over is sent every frame, and Down and Up only on the frames the left
        // button changes.
        if(hover_state == HoverState.HOVER)
        {
            Debug.Log("OnMouseOver : " + this.name);
            hit.collider.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);//While the pointer is over the GameObject.
            if (Input.GetMouseButtonDown(0))
            {
                Debug.Log("OnMouseDown : " + this.name);
                hit.collider.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); //OnMouseDown is called when the user has pressed the mouse button while over the GUIElement or Collider.
            }
            if (Input.GetMouseButtonUp(0))
            {
                Debug.Log("OnMouseUp : " + this.name);
                hit.collider.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver); //OnMouseUp is called when the user has released the mouse button. 
            }
        }
    }
}
