// Stand-in for Unity's UI and web modules (UnityEngine.UI Image and Text, UnityEngine.EventSystems,
// UnityEngine.Networking): values are kept, nothing is drawn; a web request is a real HTTP GET.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class AsyncOperation { }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        /// <summary>Set by the host while the finger is on a UI element.</summary>
        public bool pointerOverGameObject;

        private void Awake()
        {
            current = this;
        }

        public bool IsPointerOverGameObject() => pointerOverGameObject;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
    }

    /// <summary>GET only; the request completes within SendWebRequest, so one yield waits for it.</summary>
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private string url;
        public bool isNetworkError, isHttpError;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public AsyncOperation SendWebRequest()
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(url).Result;
                downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                isHttpError = !response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
            return new AsyncOperation();
        }

        public void Dispose() => downloadHandler = null;
    }
}
