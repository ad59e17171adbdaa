/*
 * Fades the transition out when the mating scene starts.
 */
using UnityEngine;

public class MatingScene : MonoBehaviour
{
    void Start()
    {
        TransitionScene.Instance.DoFadeOut();
    }

    void Update()
    {
        
    }
}
