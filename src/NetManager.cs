/*
 * Sends JSON HTTP requests with UnityWebRequest as coroutines on this persistent object and
 * reports the outcome through callbacks. Get and Post start _Get or _Post, which wait for the
 * response. On a connection or protocol error they call fail with the error text; otherwise they
 * parse the body with Newtonsoft.Json and call success. Each request times out after Timeout
 * seconds.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class NetManager : CustomBehaviour
{
	public static NetManager Instance = null;
	
	/// <summary>
	/// In seconds, as UnityWebRequest.timeout measures it, and shared by all requests.
	/// </summary>
	static int Timeout = 10;

	void Awake()
	{
		Instance = this;
		// Kept across scene loads so running request coroutines are not stopped along with a
		// scene.
		DontDestroyOnLoad(this.gameObject);
	}

	IEnumerator _Get(string url, Action<object> success, Action<string> fail)
	{
		using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
		{
			webRequest.SetRequestHeader("Content-Type", "application/json");
			webRequest.timeout = Timeout;
			// Execution resumes here once the request completes, fails or times out.
			yield return webRequest.SendWebRequest();
			if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError)
			{
				Debug.LogError(webRequest.error + "\n" + webRequest.downloadHandler.text);
				if (fail != null)
				{
					fail(webRequest.error);
				}
			
			} else
			{
				// The untyped parse gives Json.NET's JObject or JArray for objects and arrays; an
				// empty body gives null, which still reaches success after the warning.
				var result = JsonConvert.DeserializeObject(webRequest.downloadHandler.text);
				if (result == null)
				{
					Debug.LogWarning("数据为空");
				}
                success?.Invoke(result);
			}
		}
	}

	/// <summary>
	/// Callbacks run on the main thread inside the coroutine, after the response arrives.
	/// </summary>
	public void Get(string url, Action<object> success, Action<string> fail)
	{
        StartCoroutine(_Get(url, success, fail));
	}

    IEnumerator _Post(string url, object body, Action<JObject> success, Action<string> fail)
    {
        // The body is serialized to JSON text and sent as UTF-8 bytes with a matching content
        // type.
        string data = JsonConvert.SerializeObject(body);
        Debug.Log("请求地址:" + url);
        Debug.Log("请求的数据：" + data);

        using (UnityWebRequest webRequest = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            webRequest.uploadHandler = new UploadHandlerRaw(bytes);
            // This constructor creates no download handler, and one is needed to read the reply
            // text.
            webRequest.downloadHandler = new DownloadHandlerBuffer();

            webRequest.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
            webRequest.timeout = Timeout;

            yield return webRequest.SendWebRequest();
            if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogWarning(webRequest.error + "\n" + webRequest.downloadHandler.text);
                if (fail != null)
                {
                    fail(webRequest.error);
                }
            }
            else
            {
                string str = webRequest.downloadHandler.text;
                Debug.Log("返回数据：" + str);
                // The reply is parsed as a JSON object.
                var result = JsonConvert.DeserializeObject<JObject>(str);
                if (result == null)
                {
                    Debug.LogWarning("数据为空");
                }
                success?.Invoke(result);
            }
        }
    }



    /// <summary>
    /// Unlike Get, success receives a JObject.
    /// </summary>
    public void Post(string url, object body, Action<JObject> success, Action<string> fail)
	{
        StartCoroutine(_Post(url, body, success, fail));
    }
}
