/*
 * Triggers the player's first skill from a UI button and shows its cooldown. A press starts
 * countDown only when the player is alive, has isJumping set, and is not skilling, transformed or
 * in any combo, and no cooldown is already running. countDown fires SkillFirst, then shows child 0
 * as a fill image and child 1 as the remaining seconds until time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillFirstBtn : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public float time;
    /// <summary>
    /// isPress blocks further presses until the current cooldown finishes.
    /// </summary>
    bool isPress = false;

    public void OnPointerDown(PointerEventData eventdata)
    {
        if (!MainController.Instance.isDie && !MainController.Instance.isSkilling && !MainController.Instance.isTransform && MainController.Instance.isJumping && !MainController.Instance.combo1 && !MainController.Instance.combo2 && !MainController.Instance.combo3 && !MainController.Instance.combo4)
            if (isPress == false)
            {
                StartCoroutine(countDown());
                Debug.Log("press");

            }
    }

    public void OnPointerUp(PointerEventData evendata)
    {

    }

    IEnumerator countDown()
    {
        isPress = true;
        MainController.Instance.SkillFirst();
        float timeStart = time;
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(1).gameObject.SetActive(true);
        gameObject.transform.GetChild(1).GetComponent<Text>().text = timeStart.ToString();
        do
        {
            yield return new WaitForFixedUpdate();
            timeStart -= Time.deltaTime;
            // With a time of 3, after 1.5 seconds the fill is 0.5 and the text reads 1.5.
            gameObject.transform.GetChild(0).GetComponent<Image>().fillAmount = timeStart / time;
            gameObject.transform.GetChild(1).GetComponent<Text>().text = System.Math.Round(timeStart, 1) + "";
        }
        while (timeStart > 0);
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        isPress = false;
    }
}
