/// <summary>
/// Error codes of the ApiHelper callbacks; 0 is success.
/// </summary>
public enum ReturnType
{
    SUCCESS = 0,
}
