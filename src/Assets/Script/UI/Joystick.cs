/*
 * Turns pointer hover over a UI object into player movement: over the object named "Left" it calls
 * SetMoveLeft(true), over any other object SetMoveLeft(false), and on exit it stops.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (gameObject.name == "Left")
        {
            MainController.Instance.SetMoveLeft(true);
        }
        else
        {
            MainController.Instance.SetMoveLeft(false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MainController.Instance.StopMoving();
    }
}
