/*
 * Starts Animator states by name and waits on layer 0's normalized time before firing callbacks,
 * while Pause and GoOnPlay freeze and resume by toggling the Animator's enabled flag. Play and
 * PlayCoroutine both run PlayProgress with a progress of 1, so only the finish callback can fire
 * for them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
public class AnimatorHelper : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{
	}

	public void Pause() {

		Animator animator = GetComponent<Animator>();

		if (animator == null) {
			return;
		}

		animator.enabled = false;
	}

	public void GoOnPlay() {

		Animator animator = GetComponent<Animator>();

		if (animator == null) {
			return;
		}

		animator.enabled = true;
	}

	public IEnumerator PlayCoroutine(string animName)
	{
		yield return StartCoroutine(PlayProgress(animName, 1));
	}

	public void Play(string animName, Action finishEvent = null)
	{
		StartCoroutine(PlayProgress(animName, 1, null, finishEvent));
	}

	public IEnumerator PlayProgress(string animName, float progress, Action progressEvent = null, Action finishEvent = null)
	{
	    Animator animator = GetComponent<Animator>();
	    if (animator == null)
	    {
	        Debug.LogError("当前节点没有Animator");
	        yield break;
	    }

	    animator.Play(animName);

	    // Right after Play, layer 0 may still report the previous state, so this waits for the
	    // requested state before normalizedTime is read.
	    while (!animator.GetCurrentAnimatorStateInfo(0).IsName(animName))
	    {
	        yield return null;
	    }
	    while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < progress)
	    {
	        yield return null;
	    }

	    // With progress 0.5 the progress callback fires halfway and the loop below then waits for
	    // the end.
	    if (progress >= 1)
		{
		    finishEvent?.Invoke();
	        yield break;
	    }
	    else
		{
		    progressEvent?.Invoke();
	    }

	    while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
	    {
	        yield return null;
	    }
	    finishEvent?.Invoke();
	}

}
