/*
 * Makes the player jump as soon as the pointer presses this UI object; releasing it does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JumpBtn : MonoBehaviour, IPointerUpHandler,IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventdata)
    {
        MainController.Instance.Jump();
    }

    public void OnPointerUp(PointerEventData evendata)
    {
      
    }
}
