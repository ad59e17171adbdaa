/*
 * On scene start it only triggers the shared transition's fade-out.
 */
using UnityEngine;

public class CatchScene : MonoBehaviour {
	void Start () {
        TransitionScene.Instance.DoFadeOut();
	}
	
	void Update () {
		
	}
}
