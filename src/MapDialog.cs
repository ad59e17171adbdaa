/// <summary>
/// A dialog whose button plays the default click sound, then destroys it.
/// </summary>
public class MapDialog : BaseDialog
{
    public void ButtonClick()
    {
        AudioManager.Instance.PlayDefaultClickSound();
        DialogManager.Instance.DestroyDialog(this);
    }
}
