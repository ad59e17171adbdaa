/*
 * Keeps an offset between the local clock and network time read from a list of NTP servers, and
 * exposes the corrected time. GetWorldTime starts one background thread per server. It then waits
 * on the main thread until a reply is accepted, every thread has finished, or a timeout callback
 * zeroes the pending count. The threads and the coroutine share the valid flag, the success flag,
 * the offset and the pending count. UpdateWorldTime repeats fetches behind a retry dialog until
 * the time is valid, and the game-show message marks the time invalid again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;


public class WorldTimeManager : CustomBehaviour, IMessageHandler
{
    public static WorldTimeManager Instance = null;
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        MessageManager.Instance.AddListener(CommonEventType.COMMON_EVENT_TYPE_GAME_SHOW, this);
    }

    //NTP服务器列表
    private static List<string> NTP_SERVER_URL_LIST = new List<string>()
    {
        "time.apple.com",
        "ntp.aliyun.com",
        "time1.cloud.tencent.com",
    };

    /// <summary>
    /// Set true by a worker thread on the first accepted reply, or at once when the NTP check is
    /// disabled; cleared by the game-show message.
    /// </summary>
    private bool mWorldTimeValid = false;//获取到标旺时间,即认为获取成功
    private long mOffsetTime = 0;//本地误差时间

    /// <summary>
    /// Set to the server count when a fetch starts; each worker decrements it when it finishes.
    /// ThreadTimeout and the end of GetWorldTime force it to 0, and 0 ends the wait.
    /// </summary>
    private int mGetingNetTimeCount = 0;//正在获取世界时间的线程数
    private bool mIsGetNetworkSuccess = false;
    private System.Action mTimeoutAction = null;

    private List<Thread> mGetTimeThreads = null;
    /// <summary>
    /// 阻塞直到获取成功
    /// </summary>
    public IEnumerator UpdateWorldTime()
    {
        var isContinue = false;
        while (!mWorldTimeValid)
        {
            Debug.Log("UpdateWorldTime");
            isContinue = false;
            yield return StartCoroutine(GetWorldTime(null));
            if (!mWorldTimeValid)
            {
                // On failure the next attempt waits until the dialog callback sets isContinue.
                DialogManager.Instance.AddPopDialog("连接超时，请检查网络后重试", () =>
                {
                    isContinue = true;
                }, null);
            }
            else
            {
                isContinue = true;
            }
            yield return new WaitUntil(() => isContinue);
        }
    }

    /// <summary>
    /// 随时空间调用，检测更新未获取到的时间
    /// </summary>
    public void Init()
    {
        SchedulerManager.Instance.Scheduler(() =>
        {
            // Starts a fetch only when none is running and the time is not valid, so a time
            // cleared by the game-show message gets fetched again.
            if (mGetingNetTimeCount <= 0 && mWorldTimeValid == false)
            {
                StartCoroutine(GetWorldTime(null));
            }
        }, 1.0f, -1);
    }

    public IEnumerator GetWorldTime(System.Action<long> callback)
    {
        // A second call during a running fetch exits at once and never invokes its callback.
        if (mGetingNetTimeCount > 0)
        {
            Debug.LogWarning("当前正在更新世界时间，无法重复获取");
            yield break;
        }
        mGetingNetTimeCount = NTP_SERVER_URL_LIST.Count;
        mIsGetNetworkSuccess = false;
        mGetTimeThreads = new List<Thread>();

        foreach (var ntpServer in NTP_SERVER_URL_LIST)
        {
            mGetTimeThreads.Add(GetNetworkTime(ntpServer));
        }
        if (mTimeoutAction != null)
        {
            SchedulerManager.Instance.RemoveScheduler(mTimeoutAction);
        }
        // When ThreadTimeout runs it zeroes the pending count, which ends the wait below even if
        // threads are still blocked in Receive.
        mTimeoutAction = SchedulerManager.Instance.SchedulerOnce(ThreadTimeout, 10.0f);
        // Example with three servers: two fail (count 3 to 1), then the third succeeds and sets
        // the valid flag, ending the wait.
        yield return new WaitUntil(() =>
        {
            if (mWorldTimeValid)
            {
                return true;
            }
            return mGetingNetTimeCount <= 0;
        });
        // Zeroing the count makes late threads fail the check before the offset update, so their
        // replies are discarded.
        mGetingNetTimeCount = 0;
        if (mTimeoutAction != null)
        {
            SchedulerManager.Instance.RemoveScheduler(mTimeoutAction);
        }
        if (mGetTimeThreads != null)
        {
            mGetTimeThreads = null;
        }
        if (mIsGetNetworkSuccess)
        {
            var timeNow =  TimestampNow();
            Debug.Log("获取时间成功：" + Utils.TimestampToDateTime(timeNow, Config.TIMEZONE_OFFSET_HOUR).ToString());
            Debug.Log("误差值：" + mOffsetTime);
            callback?.Invoke(timeNow);
        }
        else
        {
            Debug.Log("获取时间失败");
            // Callers get 0 instead of a timestamp when no server answered.
            callback?.Invoke(0);
        }
    }

    void ThreadTimeout()
    {
        mGetingNetTimeCount = 0;
        mTimeoutAction = null;
    }


    private Thread GetNetworkTime(string server)
    {
        Thread thread = null;
        try
        {
            thread = new Thread(GetRemoteTime);
            thread.IsBackground = true;
            thread.Start(server);
        }
        catch (System.Exception)
        {
            Debug.LogWarning("线程错误");
        }

        return thread;
    }

    /// <summary>
    /// 获取网络时间
    /// </summary>
    private void GetRemoteTime(object obj)
    {
        if (!Config.NTP_CHECK_ENBALE)
        {
            mOffsetTime = 0;
            mIsGetNetworkSuccess = true;
            mWorldTimeValid = true;
            mGetingNetTimeCount = 0;
            return;
        }
        var ntpServer = obj as string;
        try
        {
            // A 48-byte NTP packet serves as both request and reply buffer; only the first byte is
            // set for the request.
            byte[] ntpData = new byte[48];
            ntpData[0] = 0x1B; //LeapIndicator = 0 (no warning), VersionNum = 3 (IPv4 only), Mode = 3 (Client Mode)

            IPAddress[] addresses = Dns.GetHostAddresses(ntpServer);
            // Only the first resolved address is tried, on the standard NTP port 123.
            IPEndPoint ipEndPoint = new IPEndPoint(addresses[0], 123);
            var addressFamily = addresses[0].AddressFamily == AddressFamily.InterNetworkV6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork;
            using (Socket socket = new Socket(addressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                // A silent server makes Receive throw after 9 seconds, which lands in the catch
                // below.
                socket.ReceiveTimeout = 9 * 1000;
                socket.Connect(ipEndPoint);

                socket.Send(ntpData);
                socket.Receive(ntpData);
                socket.Close();
            }

            // Bytes 40 to 47 are the server's transmit timestamp: big-endian seconds since 1900,
            // then a 32-bit binary fraction.
            ulong intPart = (ulong)ntpData[40] << 24 | (ulong)ntpData[41] << 16 | (ulong)ntpData[42] << 8 | (ulong)ntpData[43];
            ulong fractPart = (ulong)ntpData[44] << 24 | (ulong)ntpData[45] << 16 | (ulong)ntpData[46] << 8 | (ulong)ntpData[47];
            // Example: intPart 2 and fractPart 0x80000000 give 2000 + 500 = 2500 milliseconds.
            ulong milliseconds = (intPart * 1000 + (fractPart * 1000) / 0x100000000L);
            var netDateTime = new System.DateTime(1900, 1, 1, 0, 0, 0).AddMilliseconds((long)milliseconds);
            // Drops the reply if the fetch has already ended or another thread already succeeded.
            if (mGetingNetTimeCount <= 0 || mWorldTimeValid == true)
            {
                return;//超时
            }
            // The offset is positive when the local clock is behind network time.
            var calcloffsetTime = Utils.DateTimeToTimestamp(netDateTime, 0) - Utils.TimestampNow();
            var detalTime = System.Math.Abs(calcloffsetTime - mOffsetTime);
            // The stored offset changes only when the new one differs from it by more than 30000,
            // so small differences between fetches leave it unchanged.
            if (detalTime > 30000)
            {
                //误差较大,修改更新时间
                mOffsetTime = calcloffsetTime;
            }

            // Success is set before the valid flag, which ends the main thread's wait.
            mIsGetNetworkSuccess = true;
            mWorldTimeValid = true;
            mGetingNetTimeCount -= 1;
        }
        catch
        {
            // A failed lookup, connect or receive still counts as finished, so the wait can end
            // once all servers fail.
            mGetingNetTimeCount -= 1;//递减线程数
            Debug.LogWarning("GetRemoteTime:catch");
        }
    }



    /// <summary>
    /// 获取当前世界时间
    /// </summary>
    public long TimestampNow()
    {
        // Uses the offset from the last accepted reply, which is still applied while the time is
        // marked invalid.
        return Utils.TimestampNow() + mOffsetTime;
    }
    /// <summary>
    /// 当前世界时间是否有效
    /// </summary>
    public bool IsWorldTimeSafe()
    {
        return mWorldTimeValid;
    }

    public void MessageCallbackHandler(string route, object msg0, object msg1, object msg2)
    {
        if (route == CommonEventType.COMMON_EVENT_TYPE_GAME_SHOW)
        {
            // Only the flag is cleared; the offset is kept until a new reply replaces it.
            mWorldTimeValid = false;
            Debug.Log("非安全时间");
        }
    }


}
