// The socket layer end to end: SocketNetCommand -> NetCallable -> GameServer stand-in -> callbacks on the main thread.
using System;
using System.Net;
using System.Net.Sockets;
using MiniJson;
using Xunit;

public class NetTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new NetTests for each test and calls Dispose after it, so every test gets its
    /// own harness and singletons and is torn down on its own.
    /// </summary>
    readonly GameHarness game = new GameHarness();

    public void Dispose() { game.Dispose(); }

    /// <summary>
    /// Sends the command, then lets the game run for half a second so the reply arrives and its
    /// callbacks run before the caller asserts.
    /// </summary>
    void Send(SocketNetCommand cmd)
    {
        SocketManager.GetInstance().Send(cmd);
        game.Wait(0.5f);
    }

    [Fact]
    public void ReplyReachesSuccessCallbackOnMainThread()
    {
        // The test's own thread id is taken before sending. The success callback records the
        // thread it ran on, so equal ids show the reply was handed back to the main thread rather
        // than run on the socket thread.
        int mainThread = Environment.CurrentManagedThreadId, thread = 0;
        JsonValue reply = null;
        SocketManager.GetInstance().Send(new SocketNetCommand(NetProtocol.PK_CREATE_ROOM_COIN, json => { reply = json; thread = Environment.CurrentManagedThreadId; }));
        // The wait layer is already open right after Send returns. After the reply it is closed
        // again.
        Assert.True(SocketManager.GetInstance().IsWaitLayerOpen());
        game.Wait(0.5f);
        Assert.Equal(mainThread, thread);
        // The coin value in the reply and the one in PlayerInfo are both 40, so handling the reply
        // also updates the local player.
        Assert.Equal(40, reply.Get("coin").GetInt());
        Assert.Equal(40, PlayerInfo.GetInstance().Coin);
        Assert.False(SocketManager.GetInstance().IsWaitLayerOpen());
    }

    [Fact]
    public void NotEnoughCoinGoesToFailCallbackAndOpensStore()
    {
        int sc = 0;
        // Each room creation costs coins until the server refuses. The fail callback keeps the
        // last status code and passes it to DisposeFailInfo, which is what shows the message and
        // the store checked below.
        for (int i = 0; i < 6; i++)
            Send(new SocketNetCommand(NetProtocol.PK_CREATE_ROOM_COIN, json => { }, json =>
            {
                sc = json.Get("sc").GetInt();
                NetSendFailManager.Instance().DisposeFailInfo(sc);
            }));
        Assert.Equal(NetSendFailManager.NO_COIN, sc);
        Assert.Equal(0, PlayerInfo.GetInstance().Coin);
        Assert.Contains("金币不足", game.Show());
        Assert.NotNull(game.Find("StorePanel(Clone)"));
    }

    [Fact]
    public void GlobalStatusShowsInfoDialogThenFailCallback()
    {
        JsonValue failed = null;
        // The success callback fails the test if it is reached, so only the fail path may run.
        Send(new SocketNetCommand(NetProtocol.EVERYDAY_TASK_ACHIEVE, json => Assert.Fail("no success expected"), json => failed = json));
        Assert.Equal(NetStatusCode.PARAM_ERROR, failed.Get("sc").GetInt());
        Assert.Contains("参数错误", game.Show());
    }

    [Fact]
    public void RefusedConnectionOffersToSendAgain()
    {
        // Port 0 makes the listener take a free port. Stopping it right after leaves a port where
        // the connection is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        SocketManager.GetInstance().SetIPAddress("127.0.0.1", ((IPEndPoint)closed.LocalEndpoint).Port);
        closed.Stop();
        int sc = 0;
        JsonValue reply = null;
        var cmd = new SocketNetCommand(NetProtocol.GUESS_JUMP_WINDOW, json => reply = json, json => sc = json.Get("sc").GetInt());
        // With IsSendAgain set, the failure shows the retry dialog instead of only failing.
        cmd.IsSendAgain = true;
        cmd.Add("type", 1);
        Send(cmd);
        Assert.Equal(NetSendFailManager.NO_NET, sc);
        Assert.Contains("网络错误，是否重试？", game.Show());

        SocketManager.GetInstance().SetIPAddress("127.0.0.1", game.Server.Port);
        game.Tap("confirmBtn");
        game.Wait(0.5f);
        Assert.Equal(20, reply.Get("propPrice").GetInt());
    }
}
