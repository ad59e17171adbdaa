/*
 * Building button for the catch scene. Each frame it shows a red marker once the stored catch
 * energy reaches the energy limit of the current catch level, and a click loads the catch scene.
 */
using UnityEngine;

public class BuildCatch : MonoBehaviour {
    public SpriteRenderer mRed;

    void Start()
    {
       
    }

    void Update()
    {
        ShowCatchRed();
    }

    private void ShowCatchRed()
    {
        Static_Catch_t catchData = StaticDataInterface.Catch.GetCatch(UserModel.Instance.mCatchLevel);
        // If the current catch level has no data, the marker keeps whatever state it last had.
        if (catchData == null)
            return;

        mRed.gameObject.SetActive(UserModel.Instance.mCatchEnergy >= catchData.EnergyLimit);
    }

	public void InitItem()
	{
	}

    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        UnityHelper.LoadSceneAsync(Constant.CatchScene);
    }
}
