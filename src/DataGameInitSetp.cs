/// <summary>
/// Start-up steps reported to analytics, in the order StartScene passes them.
/// </summary>
public enum DataGameInitSetp
{
    Open = 1,
    InitTime = 2,
    LoadRes = 3,
    LoadData = 4,
    LoadSaveData = 5,
    EnterMain = 6,
}
