/*
 * Drives SocketClient against a TcpListener that plays the peer, with a MessageHelper component in
 * the scene. Handlers record MessageManage's connect, message and close events as strings. The
 * connect event reaches the handlers only once a frame runs, so each test runs frames before
 * checking the list. Messages are framed by a four-byte big-endian length.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class SocketTests : IDisposable
{
    private Scene scene = new Scene();
    private TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    private List<string> events = new List<string>();

    public SocketTests()
    {
        listener.Start();
        // Cleared so that no socket from another test raises events here.
        MessageManage.Socket_Game = null;
        MessageManage.Socket_Role = null;
        new GameObject("net").AddComponent<MessageHelper>();
        MessageManage.event_OnConnected += OnConnected;
        MessageManage.event_OnClosed += OnClosed;
        MessageManage.event_OnMessage += OnMessage;
    }

    public void Dispose()
    {
        // The events are static, so without this they would keep calling into this instance in
        // later tests.
        MessageManage.event_OnConnected -= OnConnected;
        MessageManage.event_OnClosed -= OnClosed;
        MessageManage.event_OnMessage -= OnMessage;
        scene.Dispose();
        listener.Stop();
    }

    private void OnConnected(SocketClient s) { events.Add("connected"); }
    private void OnClosed(SocketClient s) { events.Add("closed"); }
    /// <summary>
    /// Records the payload as hex; for example, bytes 1, 2, 3 become "010203".
    /// </summary>
    private void OnMessage(SocketClient s, MessageDate msg) { events.Add(Convert.ToHexString(msg.data)); }

    private SocketClient Connect(out TcpClient peer)
    {
        SocketClient socket = new SocketClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        // Blocks until the client's connect reaches the listener, then waits up to five seconds
        // for the connected flag.
        peer = listener.AcceptTcpClient();
        Stopwatch time = Stopwatch.StartNew();
        while (!socket.connected && time.Elapsed.TotalSeconds < 5) Thread.Sleep(1);
        return socket;
    }

    [Fact]
    public void ASocketConnectsReceivesFramesInOrderAndCloses()
    {
        MessageManage.Socket_Game = Connect(out TcpClient peer);
        Assert.Empty(events);
        PlayerLoop.RunFrame();
        Assert.Equal(new[] { "connected" }, events);

        NetworkStream stream = peer.GetStream();
        // A length of 3 and its three bytes, then the first two bytes of the next length.
        stream.Write(new byte[] { 0, 0, 0, 3, 1, 2, 3, 0, 0 });
        stream.Flush();
        for (int i = 0; i < 3; i++) PlayerLoop.RunFrame();
        // Finishes that length as 2 and sends one of its two bytes, so the message must wait for
        // the final byte sent below.
        stream.Write(new byte[] { 0, 2, 9 });
        stream.Flush();
        Thread.Sleep(20);
        PlayerLoop.RunFrame();
        stream.Write(new byte[] { 8 });
        Assert.True(Scene.RunUntil(() => events.Count == 3));
        Assert.Equal(new[] { "connected", "010203", "0908" }, events);

        peer.Close();
        Assert.True(Scene.RunUntil(() => events.Count == 4));
        Assert.Equal("closed", events[3]);
        // A game socket closed by its peer is also removed from MessageManage.
        Assert.Null(MessageManage.Socket_Game);
    }

    [Fact]
    public void QuitClosesBothSocketsAndEndsTheirThreads()
    {
        SocketClient game = MessageManage.Socket_Game = Connect(out TcpClient gamePeer);
        SocketClient role = MessageManage.Socket_Role = Connect(out TcpClient rolePeer);
        PlayerLoop.RunFrame();
        Assert.Equal(new[] { "connected", "connected" }, events);
        PlayerLoop.Quit();
        Assert.True(game.closed && role.closed);
        // A zero-byte read means the peer saw the connection closed.
        Assert.Equal(0, gamePeer.GetStream().Read(new byte[1], 0, 1));
        Assert.Equal(0, rolePeer.GetStream().Read(new byte[1], 0, 1));

        MessageManage.Socket_Game = null;
        MessageManage.Socket_Role = null;
        // A new helper with no sockets must run a frame and quit without logging an error.
        new GameObject("net").AddComponent<MessageHelper>();
        PlayerLoop.RunFrame();
        PlayerLoop.Quit();
        Assert.DoesNotContain("Error", scene.log.ToString());
    }
}
