using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and save folder, with the game scene built by the example's
/// builder; the stand-ins' log lines are captured.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        UnityEngine.Random.InitState(7);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid());
        Console.SetOut(log);
        Engine.Reset();
        AdsManager.OnRewardBasedVideo = null;
        SceneGame.Register();
        Engine.LoadScene("SceneGame");
    }

    public void Dispose() => Console.SetOut(console);

    protected string Log => log.ToString();
    protected static Snake Snake => SceneGame.snake;
    protected static GameManager Manager => SceneGame.gameManager;

    protected static GameObject Pool(int index, float x, float y) => Singleton<ObjectPools>.Instance.GetPooledObject(index, new Vector3(x, y), Quaternion.identity);

    /// <summary>A numbered block from its pool, as the generator places one.</summary>
    protected static BoxController Box(float x, float y, int number)
    {
        BoxController box = Pool(6, x, y).GetComponent<BoxController>();
        box.indext = box.indextDefault = number;
        box.GetTheSprite();
        return box;
    }

    protected static List<GameObject> Active(string name) => Engine.objects.Where(g => g.name == name && g.activeInHierarchy).ToList();

    protected static string Label(GameObject go) => go.transform.GetChild(0).GetChild(0).GetComponent<Text>().text;

    /// <summary>Runs a call and a frame; gives the network named by the first ad shown.</summary>
    protected string Shown(Action show)
    {
        int start = Log.Length;
        show();
        SceneGame.Frame();
        string line = Log.Substring(start).Split('\n').First(l => l.Contains(" shown"));
        return line.Substring(0, line.IndexOf(':'));
    }
}

/// <summary>Serves one body over HTTP on 127.0.0.1 and counts the requests.</summary>
public sealed class LocalServer : IDisposable
{
    private readonly HttpListener listener = new HttpListener();
    public readonly string url;
    public int requests;

    public LocalServer(byte[] body)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(url);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                requests++;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        });
    }

    public void Dispose() => listener.Stop();
}
