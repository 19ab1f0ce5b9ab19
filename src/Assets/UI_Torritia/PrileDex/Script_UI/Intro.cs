/*
 * Types out content into displayText one character per fixed physics step, starting when the
 * object starts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{
    public string content;
    public Text displayText;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(RunAniText());
    }

    IEnumerator RunAniText()
    {
        string contentText = string.Empty;

        for (int i = 0; i < content.Length; i++)
        {
            contentText += content[i];
            displayText.text = contentText;
            // Waiting for a fixed update ties the typing speed to the physics timestep rather than
            // to the frame rate.
            yield return new WaitForFixedUpdate();
        }
    }
}
