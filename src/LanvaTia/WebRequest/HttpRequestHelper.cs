using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using LanvaTia.App.Core;

namespace LanvaTia.WebRequest
{
    /// <summary>
    /// Plain GET requests, each run as a coroutine on the app's hub; the callbacks run on the main
    /// thread once the request ends.
    /// </summary>
    public static class HttpRequestHelper
    {
        public class Response
        {
            public bool success;
            public byte[] bytes;
            public string error;
        }

        /// <summary>
        /// Filled by the boot scene's ContextInstaller.
        /// </summary>
        public class RequestDependencies
        {
            [Inject]
            public AppHub appHub;
        }

        public static readonly RequestDependencies Dependencies = new RequestDependencies();

        /// <summary>
        /// onProgress (may be null) gets the download progress in [0, 1], 1 last.
        /// </summary>
        public static void GetBytes(string url, Action<float> onProgress, Action<Response> onCompleted)
        {
            Dependencies.appHub.StartCoroutine(Get(url, onProgress, onCompleted));
        }

        static IEnumerator Get(string url, Action<float> onProgress, Action<Response> onCompleted)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            request.SendWebRequest();
            while (!request.isDone)
            {
                if (onProgress != null) onProgress(request.downloadProgress);
                yield return null;
            }
            if (onProgress != null) onProgress(1f);

            Response response = new Response();
            response.error = request.error;
            response.success = string.IsNullOrEmpty(request.error);
            response.bytes = response.success ? request.downloadHandler.data : null;
            onCompleted(response);
        }
    }
}
