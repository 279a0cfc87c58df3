// Stand-in for the Proyecto26 RestClient for Unity plug-in: JSON requests through UnityWebRequest, answered by RSG promises.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using RSG;
using UnityEngine;
using UnityEngine.Networking;

namespace Proyecto26
{
    public static class RestClient
    {
        private static RestClientRunner runner;

        /// <summary>
        /// Sent with every request.
        /// </summary>
        public static Dictionary<string, string> DefaultRequestHeaders { get; set; } = new Dictionary<string, string>();

        public static IPromise<T> Get<T>(string url)
        {
            return Request<T>("GET", url, null);
        }

        public static IPromise<T> Post<T>(string url, object bodyJson)
        {
            return Request<T>("POST", url, bodyJson);
        }

        public static IPromise<T> Put<T>(string url, object bodyJson)
        {
            return Request<T>("PUT", url, bodyJson);
        }

        private static IPromise<T> Request<T>(string method, string url, object body)
        {
            var promise = new Promise<T>();
            if (!runner)
            {
                var go = new GameObject("RestClient");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<RestClientRunner>();
            }
            runner.StartCoroutine(Send(method, url, body, promise));
            return promise;
        }

        /// <summary>
        /// A string body goes out as it is, any other body as JsonUtility.ToJson. A network error or
        /// a status outside 2xx rejects; otherwise the reply is parsed with JsonUtility.FromJson.
        /// </summary>
        private static IEnumerator Send<T>(string method, string url, object body, Promise<T> promise)
        {
            using (var request = new UnityWebRequest(url, method))
            {
                if (body != null)
                {
                    string json = body as string ?? JsonUtility.ToJson(body);
                    request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
                    request.SetRequestHeader("Content-Type", "application/json");
                }
                request.downloadHandler = new DownloadHandlerBuffer();
                foreach (var header in DefaultRequestHeaders)
                {
                    request.SetRequestHeader(header.Key, header.Value);
                }

                yield return request.SendWebRequest();

                if (request.isNetworkError || request.responseCode < 200 || request.responseCode >= 300)
                {
                    promise.Reject(new Exception(request.error ?? "HTTP/1.1 " + request.responseCode));
                    yield break;
                }

                T result;
                try
                {
                    result = JsonUtility.FromJson<T>(request.downloadHandler.text);
                }
                catch (Exception ex)
                {
                    promise.Reject(ex);
                    yield break;
                }
                promise.Resolve(result);
            }
        }
    }

    /// <summary>
    /// The hidden object whose coroutines drive the requests; it survives scene loads.
    /// </summary>
    internal class RestClientRunner : MonoBehaviour
    {
    }
}
