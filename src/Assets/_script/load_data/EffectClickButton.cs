/*
 * Plays the button sound, then bounces the object's scale down to 0.9, up to 1.1 and back to 1.0,
 * changing it by speed once per frame, and finally invokes action.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class EffectClickButton : MonoBehaviour {
	public UnityAction action;

	public Vector3 speed;

	void Start () {

	}

	public void EventButton(){
		SoundManager.Instance.PlayAudio(Sound.button);
		StartCoroutine("RunEffect");
	}

	IEnumerator RunEffect(){
		Transform button = this.GetComponent<Transform>();
		do{
			button.localScale -= speed;
			yield return null;
		}while(button.localScale.x > 0.9f);
		// Only x is tested, so each phase snaps the scale to exact values to undo overshoot.
		button.localScale = new Vector3(0.9f,0.9f,1.0f);

		yield return null;
		do{
			button.localScale += speed;
			yield return null;
		}while(button.localScale.x < 1.1);
		button.localScale = new Vector3(1.1f,1.1f,1.0f);
		
		yield return null;
		do{
			button.localScale -= speed;
			yield return null;
		}while(button.localScale.x > 1f);
		button.localScale = new Vector3(1.0f,1.0f,1.0f);

		action(); 
	}
}
