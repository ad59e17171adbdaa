//游戏参数配置
public class Config {
	/// <summary>
	/// Static and not const, so code elsewhere can change it at runtime.
	/// </summary>
	public static string VERSION_LANGUARE="ZH";

	//支持NTP对时
	public static bool NTP_CHECK_ENBALE = true;

	//时区，目前区分游戏时间要基于北京时间，所以默认是北京
	public static int TIMEZONE_OFFSET_HOUR = 8;
}
