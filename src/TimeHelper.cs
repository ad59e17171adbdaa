using System;


public static class TimeHelper
{
    /// <summary>
    /// Unix epoch as UTC ticks; subtracting it from UtcNow.Ticks makes both methods return
    /// Unix-style timestamps.
    /// </summary>
    private static readonly long epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;
    /// <summary>
    /// 表示自定义的客户端现在时间
    /// </summary>
    public static long ClientNow()
    {
        return (DateTime.UtcNow.Ticks - epoch) / 10000; //10000是以100纳秒为单位， 这行代码返回的是一个以毫秒为单位的时间戳
    }

    /// <summary>
    /// 获取客户端现在的秒时间
    /// </summary>
    public static long ClientNowSeconds()
    {
        return (DateTime.UtcNow.Ticks - epoch) / 10000000; //返回以秒为单位的时间戳
    }

    /// <summary>
    /// 获取调用该方法的时间
    /// </summary>
    public static long Now()
    {
        return ClientNow();
    }
}
