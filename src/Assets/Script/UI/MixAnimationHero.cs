/*
 * Keeps a UI Spine character idling: it waits for the current track-0 animation to finish, loops a
 * randomly chosen idle1 or idle2, then waits again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class MixAnimationHero : MonoBehaviour {
	[SerializeField]
	private SkeletonGraphic ske;
	
	[SpineAnimation]
	public string idle1;

	[SpineAnimation]
	public string idle2;
	
	// Use this for initialization
	void Start () {
		
		StartCoroutine(mixAni());
	}
	
	IEnumerator mixAni()
	{
		yield return new WaitForSpineAnimationComplete(ske.AnimationState.GetCurrent(0));
		string[] listAni;
		listAni = new string[]{idle1,idle2};
		// Random.Range with int bounds excludes the maximum, so the index is always 0 or 1.
		ske.AnimationState.SetAnimation(0,listAni[Random.Range(0,listAni.Length)],true);
		StartCoroutine(mixAni());
	}
}
