/// <summary>
/// Static ad ids; AD_ID copies ANDROID_AD_ID during static initialization.
/// </summary>
public class MelravanConfig
{
    public static string ANDROID_AD_ID = "YOUR_ANDROID_AD_ID";
    public static string IOS_AD_ID = "YOUR_IOS_AD_ID";
    public static string AD_ID = ANDROID_AD_ID;
}
