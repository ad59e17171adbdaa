/*
 * Static helpers that a game calls directly. They cover loading sprites from prefabs under "Res/",
 * picking random values and list items, and reading text from StreamingAssets, an absolute path or
 * a remote URL. They also send email on a background thread, fade UI hierarchies with DOTween,
 * load scenes behind the TransitionScene mask and do 2D line geometry. Most failures are logged
 * with Debug and turned into null, zero or empty-string results rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Image = UnityEngine.UI.Image;

public class UnityHelper
{
    /// <summary>
    /// 通过路径更新图片UI
    /// </summary>
    /// <param name="resPath">图片路径</param>
    /// <param name="image">装载的Image处理</param>
    public static void UpdateSprite(string resPath, Image image)
    {
        try
        {
            // The sprite is taken from the SpriteRenderer on a prefab loaded under "Res/". If that
            // component is missing, the exception is caught below and the image keeps its current
            // sprite.
            GameObject obj = ResourceManager.Instance.LoadResource<GameObject>("Res/" + resPath);
            if (obj == null)
            {
                Debug.LogWarning("未找到图片:" + resPath);
                // Clearing overrideSprite makes the Image fall back to its own sprite.
                image.overrideSprite = null;
                return;
            }

            image.overrideSprite = obj.GetComponent<SpriteRenderer>().sprite;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    /// <summary>
    /// 通过路径更新图片UI
    /// </summary>
    /// <param name="resPath">图片路径</param>
    /// <param name="spriteRenderer">装载的Image处理</param>
    public static void UpdateSprite(string resPath, SpriteRenderer spriteRenderer)
    {
        try
        {
            GameObject obj = ResourceManager.Instance.LoadResource<GameObject>("Res/" + resPath);
            if (obj == null)
            {
                Debug.LogWarning("未找到图片:" + resPath);
                // Unlike the Image overload, this leaves the renderer with no sprite at all.
                spriteRenderer.sprite = null;
                return;
            }

            spriteRenderer.sprite = obj.GetComponent<SpriteRenderer>().sprite;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public static T RandomItem<T>(System.Collections.Generic.List<T> list, int min = 0, int max = -1)
    {
        if (list == null || list.Count == 0)
        {
            // A null or empty list yields default(T), for example null for reference types and 0
            // for int.
            return default;
        }

        if (max == -1)
        {
            max = list.Count;
        }

        // Picks from index min up to max, exclusive; max -1 means the whole list, e.g. max 3 on ten
        // items picks among the first three. A max above Count throws.
        var index = RandomRange(min, max);
        return list[index];
    }

    /// <summary>
    /// 返回范围随机数 Inclusive min, exclusive max
    /// </summary>
    /// <param name="min">最小整数 包含</param>
    /// <param name="max">最大整数 不包含</param>
    public static int RandomRange(int min, int max)
    {
        // Unity's int Range excludes max, so Range(0, 3) returns 0, 1 or 2.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// 随机浮点
    /// </summary>
    public static float RandomRange(float min, float max)
    {
        // Unlike the int overload, the float Range can return max itself.
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// 跨平台访问streamingAssetsPath
    /// 路径都在streamingAssetsPath文件夹下
    /// </summary>
    public static string GetTextForStreamingAssets(string fullPath)
    {
        string url;
        if (Application.platform == RuntimePlatform.Android)
        {
            url = fullPath;
        }
        else
        {
            url = "file://" + Application.streamingAssetsPath + "/" + fullPath + ".csv";
        }

        var request = UnityWebRequest.Get(url);
        request.timeout = 5;

        request.SendWebRequest();
        // Polls in a tight loop on the calling thread, so the method returns only once the request
        // has finished or hit a connection error.
        while (!request.isDone && request.result != UnityWebRequest.Result.ConnectionError)
        {
        }

        if (request.result == UnityWebRequest.Result.ConnectionError ||
            request.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError("error while reading files : " + url);
            Debug.LogError(request.error);
            // Errors come back as an empty string, the same result as an empty file.
            return "";
        }

        return request.downloadHandler.text;
    }

    /// <summary>
    /// 获取绝对路径的文件
    /// </summary>
    public static string GetTextForFullPath(string fullPath)
    {
        try
        {
            // FileShare.ReadWrite lets the file be opened while other handles have it open for
            // reading or writing.
            using (FileStream fileStream = new FileStream(fullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                StreamReader streamReader = new StreamReader(fileStream);
                return streamReader.ReadToEnd();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return "";
        }
    }

    /// <summary>
    /// 远程访问
    /// </summary>
    public static System.Collections.IEnumerator GetTextForRemote(string url, Action<string> callback)
    {
        Debug.Log("url:" + url);
        UnityWebRequest request = UnityWebRequest.Get(url);
        request.timeout = 30;
        // Must be run as a coroutine. The callback fires once, with the downloaded text or with ""
        // on a connection or protocol error.
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.ConnectionError ||
            request.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError("UnityWebRequest file : " + url);
            Debug.LogError(request.error);
            callback?.Invoke("");
        }
        else
        {
            callback?.Invoke(request.downloadHandler.text);
        }
    }

    /// <summary>
    /// 发送邮件
    /// </summary>
    public static void SendEmail(string smtpAddress, int port, string subject, string toEmail, string fromEmail, string password, string content)
    {
        // Sending runs on a background thread, so the caller is not blocked and the thread does
        // not keep the process alive. Failures are only logged from that thread.
        Thread th = new Thread(new ThreadStart(Send));
        th.IsBackground = true;
        th.Start();

        void Send()
        {
            try
            {
                // 创建邮件消息对象
                System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
                message.From = new MailAddress(fromEmail);
                message.To.Add(toEmail);
                message.Subject = subject;
                message.Body = content;

                // 创建SMTP客户端对象
                SmtpClient smtpClient = new SmtpClient(smtpAddress);
                smtpClient.Port = port;
                smtpClient.Credentials = new NetworkCredential(fromEmail, password);
                // The SMTP login uses fromEmail as the user name, and the connection uses SSL.
                smtpClient.EnableSsl = true;
                // 发送邮件
                smtpClient.Send(message);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// 设置物体透明
    /// </summary>
    public static void SetObjectFadeOut(GameObject gameObj, float time, Action callBack)
    {
        var transform = gameObj.transform;

        // Fades to alpha 0 the root Image, each leaf child Image and each child Text. Every faded
        // component gets its own sequence, so callBack runs once per component. For example, a
        // root Image with two Text children calls it three times, and a hierarchy with nothing to
        // fade never calls it.
        Image image = gameObj.GetComponent<Image>();
        if (image != null)
        {
            Tweener tweener = image.DOFade(0, time);
            Sequence sequence = DOTween.Sequence();
            sequence.Append(tweener);
            sequence.AppendCallback((() => { callBack(); }));
            sequence.SetLoops(1);
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            Image cimage = child.gameObject.GetComponent<Image>();
            if (cimage != null && child.childCount == 0)
            {
                Tweener tweener = cimage.DOFade(0, time);
                Sequence sequence = DOTween.Sequence();
                sequence.Append(tweener);
                sequence.AppendCallback((() => { callBack(); }));
                sequence.SetLoops(1);
            }

            Text text = child.gameObject.GetComponent<Text>();
            if (text != null)
            {
                Tweener tweener = text.DOFade(0, time);
                Sequence sequence = DOTween.Sequence();
                sequence.Append(tweener);
                sequence.AppendCallback((() => { callBack(); }));
                sequence.SetLoops(1);
            }

            if (child.childCount > 0)
            {
                // Recursion covers the child's own Image and its children.
                SetObjectFadeOut(child.gameObject, time, callBack);
            }
        }
    }

    /// <summary>
    /// 直接加载立即加载下一个场景
    /// </summary>
    /// <param name="sceneName"></param>
    public static void LoadSceneAsync(string sceneName, Action completed = null)
    {
        // The mask is shown before loading starts, and completed runs when the async load
        // finishes; nothing here hides the mask.
        TransitionScene.Instance.ShowMask();
        AsyncOperation asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        asyncOperation.completed += (UnityEngine.AsyncOperation e) =>
        {
            completed?.Invoke();
        };
    }

    /// <summary>
    /// 等待Tween事件完成后继续执行默认协同
    /// </summary>
    public static System.Collections.IEnumerator WaitUntilTweenCompeletd(Tween tween)
    {
        bool finished = false;
        // Replaces any onComplete already set on the tween. The wait ends only when the tween
        // actually completes.
        tween.onComplete = (() => { finished = true; });
        yield return new UnityEngine.WaitUntil(() => { return finished; });
    }

    /// <summary>
    /// 获取两根线是否相交线
    /// </summary>
    public static Vector2 GetIntersection(Vector2 lineAStart, Vector2 lineAEnd, Vector2 lineBStart, Vector2 lineBEnd, bool isInside = true)
    {
        float fLinkXA1 = lineAStart.x;
        float fLinkYA1 = lineAStart.y;
        float fLinkXA2 = lineAEnd.x;
        float fLinkYA2 = lineAEnd.y;

        float fLinkXB1 = lineBStart.x;
        float fLinkYB1 = lineBStart.y;
        float fLinkXB2 = lineBEnd.x;
        float fLinkYB2 = lineBEnd.y;
        // Overlapping or parallel vertical or horizontal lines return zero. Callers get zero both
        // for no intersection and for a real crossing at the origin.
        if (fLinkXA1 == fLinkXA2 && fLinkXB1 == fLinkXB2 && fLinkXA1 == fLinkXB1)
        {
            return Vector3.zero;
        }

        if (fLinkYA1 == fLinkYA2 && fLinkYB1 == fLinkYB2 && fLinkYA1 == fLinkYB1)
        {
            return Vector3.zero;
        }

        if (fLinkXA1 == fLinkXA2 && fLinkXB1 == fLinkXB2)
        {
            return Vector3.zero;
        }

        if (fLinkYA1 == fLinkYA2 && fLinkYB1 == fLinkYB2)
        {
            return Vector3.zero;
        }

        float fInterX;
        float fInterY;
        // When line A is vertical, x is A's x and y comes from B's slope-intercept form. For
        // example, A from (1,0) to (1,4) and B from (0,0) to (2,2) give slope 1, intercept 0 and
        // the point (1,1).
        if (fLinkXA1 == fLinkXA2)
        {
            float fKB = (fLinkYB2 - fLinkYB1) / (fLinkXB2 - fLinkXB1);
            float fBB = -fKB * fLinkXB1 + fLinkYB1;
            fInterX = fLinkXA1;
            fInterY = fBB + fKB * fLinkXA1;
        }
        else if (fLinkXB1 == fLinkXB2)
        {
            float fKA = (fLinkYA2 - fLinkYA1) / (fLinkXA2 - fLinkXA1);
            float fBA = -fKA * fLinkXA1 + fLinkYA1;
            fInterX = fLinkXB1;
            fInterY = fBA + fKA * fLinkXB1;
        }
        else
        {
            float fKA = (fLinkYA2 - fLinkYA1) / (fLinkXA2 - fLinkXA1);
            float fBA = -fKA * fLinkXA1 + fLinkYA1;

            float fKB = (fLinkYB2 - fLinkYB1) / (fLinkXB2 - fLinkXB1);
            float fBB = -fKB * fLinkXB1 + fLinkYB1;
            // Solves kA·x + bA = kB·x + bB for x, then takes y from line B.
            fInterX = (fBA - fBB) / (fKB - fKA);
            fInterY = fBB + fKB * fInterX;
        }

        // With isInside, the point must lie within both segments' coordinate ranges; without it,
        // the infinite lines are intersected.
        if (isInside)
        {
            if (IsInsideLine(lineAStart, lineAEnd, fInterX, fInterY) &&
                IsInsideLine(lineBStart, lineBEnd, fInterX, fInterY))
            {
                return new Vector3(fInterX, fInterY, 0);
            }
        }
        else
        {
            return new Vector3(fInterX, fInterY, 0);
        }

        return Vector3.zero;
    }

    static bool IsInsideLine(Vector2 start, Vector2 end, float x, float y)
    {
        // Range checks are inclusive and accept endpoints in either order, so a point on an
        // endpoint counts as inside.
        return (x >= start.x && x <= end.x || x >= end.x && x <= start.x) &&
               (y >= start.y && y <= end.y || y >= end.y && y <= start.y);
    }

    /// <summary>
    /// 点到线段的距离
    /// </summary>
    public double PointToLine(Vector2 point1, Vector2 point2, Vector2 position)
    {
        double lineDistance = Vector2.Distance(point1, point2);
        double p1Distance = Vector2.Distance(point1, position);
        double p2Distance = Vector2.Distance(point2, position);

        // A position on either endpoint has distance 0, and a zero-length segment gives the
        // distance to point1.
        if (p2Distance <= 0.000001 || p1Distance <= 0.000001)
        {
            return 0;
        }

        if (lineDistance <= 0.000001)
        {
            return p1Distance;
        }

        // By the law of cosines, this means the angle at point1 is right or obtuse, so point1 is
        // the nearest point of the segment.
        if (p2Distance * p2Distance >= lineDistance * lineDistance + p1Distance * p1Distance)
        {
            return p1Distance;
        }

        if (p1Distance * p1Distance >= lineDistance * lineDistance + p2Distance * p2Distance)
        {
            return p2Distance;
        }

        // Heron's formula gives the triangle area, and the height over the segment is
        // 2·area/length. For example, (0,0), (4,0) and position (2,3) give sides 4, 3.606 and
        // 3.606, half-perimeter 5.606, area 6 and distance 3.
        double p = (lineDistance + p1Distance + p2Distance) / 2;
        double area = Math.Sqrt(p * (p - lineDistance) * (p - p1Distance) * (p - p2Distance));
        return 2 * area / lineDistance;
    }

    /// <summary>
    /// 获取Resources路径下的asset文件(返回的的引用)
    /// </summary>
    public static T GetAssetConfig<T>(string path) where T : Object
    {
        // The path is relative to a Resources folder and has no extension; Resources.Load returns
        // null when nothing matches.
        return Resources.Load<T>(path);
    }

    public static string GetMacAddress()
    {
        string physicalAddress = "";

        // Takes the adapter described as "en0" at once, otherwise the first adapter with a
        // non-empty address. It returns "" when there is none, and each description is logged.
        NetworkInterface[] nice = NetworkInterface.GetAllNetworkInterfaces();
        foreach (NetworkInterface adaper in nice)
        {
            Debug.Log(adaper.Description);
            if (adaper.Description == "en0") //Wifi
            {
                physicalAddress = adaper.GetPhysicalAddress().ToString();
                break;
            }
            else
            {
                physicalAddress = adaper.GetPhysicalAddress().ToString();

                if (physicalAddress != "")
                {
                    break;
                }
            }
        }

        return physicalAddress;
    }

    /// <summary>
    /// 层级事件穿透
    /// </summary>
    public static void PassEvent<T>(PointerEventData data, UnityEngine.EventSystems.ExecuteEvents.EventFunction<T> function)
        where T : UnityEngine.EventSystems.IEventSystemHandler
    {
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(data, list);
        // Delivers the event to only the first raycast hit, in RaycastAll order, that is not the
        // object currently under the pointer, then stops.
        GameObject current = data.pointerCurrentRaycast.gameObject;
        for (int i = 0; i < list.Count; i++)
        {
            if (current != list[i].gameObject)
            {
                UnityEngine.EventSystems.ExecuteEvents.Execute<T>(list[i].gameObject, data, function);
                break;
            }
        }
    }
}
