// Stand-in for UnityEngine.Networking.UnityWebRequest: sends real HTTP (HttpClient) off the frame
// loop; the request's operation is done once the answer (or the failure) is in, and a coroutine
// that yields it waits until then. Also AndroidJavaClass/AndroidJavaObject: there is no Java here,
// so calls are recorded and answered by a registered stand-in of that Java class, or with defaults.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { payload = data; } }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly string url, method;
        UnityWebRequestAsyncOperation op;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public UploadHandler uploadHandler { get; set; }
        public bool isDone => op != null && op.isDone;
        public string error { get; private set; }
        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            op = new UnityWebRequestAsyncOperation();
            var msg = new HttpRequestMessage(new HttpMethod(method ?? "GET"), url);
            if (uploadHandler != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.payload ?? new byte[0]);
                if (headers.TryGetValue("Content-Type", out var ct))
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", ct);
            }
            foreach (var h in headers.Where(h => h.Key != "Content-Type")) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            Task.Run(async () =>
            {
                try
                {
                    var resp = await client.SendAsync(msg);
                    // A failed status gives only the code, such as "HTTP/1.1 404", whereas Unity's
                    // error text also carries the reason phrase.
                    if (!resp.IsSuccessStatusCode) error = "HTTP/1.1 " + (long)resp.StatusCode;
                }
                catch (Exception e) { error = e.Message; }
                op.m_Done = true;
            });
            return op;
        }
        /// <summary>
        /// Disposing does nothing in this stub, unlike Unity, which releases the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every call made: (class, method, arguments).</summary>
        public static readonly List<(string cls, string method, object[] args)> Calls = new List<(string, string, object[])>();
        static readonly Dictionary<string, Func<string, object[], object>> standIns = new Dictionary<string, Func<string, object[], object>>();
        static AndroidJavaObject() { Engine.Resetting += () => Calls.Clear(); }

        /// <summary>Registers the stand-in that answers calls on a Java class.</summary>
        public static void Register(string className, Func<string, object[], object> answer) => standIns[className] = answer;

        protected readonly string className;
        /// <summary>
        /// The constructor arguments are ignored in this stub, while Unity passes them to the Java
        /// constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        object Send(string method, object[] args)
        {
            Calls.Add((className, method, args ?? new object[0]));
            return standIns.TryGetValue(className, out var f) ? f(method, args ?? new object[0]) : null;
        }
        static T As<T>(object o) => o is T t ? t : default;
        public void CallStatic(string method, params object[] args) => Send(method, args);
        public T CallStatic<T>(string method, params object[] args) => As<T>(Send(method, args));
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
