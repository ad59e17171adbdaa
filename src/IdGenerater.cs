/// <summary>
/// Unique ids for saved objects: seconds since 2020 (30 bits), a 16-bit counter within that second
/// and the process, packed by IdStruct. A full counter borrows the next second.
/// </summary>
public static class IdGenerater
{
    private const long Epoch2020Seconds = 1577836800;
    public static int Process = 0;
    private static long mTime;
    private static ushort mValue;

    public static long GenerateId()
    {
        long time = TimeHelper.ClientNowSeconds() - Epoch2020Seconds;
        if (time > mTime)
        {
            mTime = time;
            mValue = 0;
        }
        else if (mValue == ushort.MaxValue)
        {
            mTime++;
            mValue = 0;
        }
        else
        {
            mValue++;
        }
        return new IdStruct(Process, (uint)mTime, mValue).ToLong();
    }
}
