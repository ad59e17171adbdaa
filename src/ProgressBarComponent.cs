/*
 * Sizes a bar Image's width to progressBarWidth times a progress from 0 to 1, with an optional
 * percent label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarComponent : MonoBehaviour {

    public Image progressBar;
    public float progressBarWidth = 0;
    public Text percentText;

    void Start () {
		
	}

    public void SetProgress(float progress)
    {
        progressBar.rectTransform.sizeDelta = new Vector2(progressBarWidth * progress, progressBar.rectTransform.sizeDelta.y);
        // Integer math drops fractions: 0.4567 gives 456 / 10 = 45%.
        if(percentText != null)
            percentText.text = ((int)(progress*1000)/10).ToString() + "%";
    }
}
