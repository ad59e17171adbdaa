/// <summary>
/// Message route names, each string equal to its field name; SaveDataComponent listens for the hide
/// and quit routes.
/// </summary>
public class CommonEventType
{
    public static string COMMON_EVENT_TYPE_GAME_SHOW = "COMMON_EVENT_TYPE_GAME_SHOW";
    public static string COMMON_EVENT_TYPE_GAME_HIDE = "COMMON_EVENT_TYPE_GAME_HIDE";
    public static string COMMON_EVENT_TYPE_GAME_QUIT = "COMMON_EVENT_TYPE_GAME_QUIT";
    public static string COMMON_EVENT_REFLASH_DATA = "COMMON_EVENT_REFLASH_DATA";
}
