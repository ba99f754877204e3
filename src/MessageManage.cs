using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The game's and the role server's sockets. The connection and its reads run on a background
/// thread; MessageHelper pumps the results on the main thread each frame.
/// </summary>
public class MessageManage
{
    public static SocketClient Socket_Game = null;
    public static SocketClient Socket_Role = null;

    public delegate void Event_Socket(SocketClient socket);
    public delegate void Event_Message(SocketClient socket, MessageDate msg);

    public static event Event_Socket event_OnConnected;
    public static event Event_Socket event_OnClosed;
    public static event Event_Message event_OnMessage;

    public static void OnSocketConnected(SocketClient socket)
    {
        if (event_OnConnected != null)
        {
            event_OnConnected(socket);
        }
    }

    public static void OnSocketClosed(SocketClient socket)
    {
        if (event_OnClosed != null)
        {
            event_OnClosed(socket);
        }
    }

    public static void OnMessage(SocketClient socket, MessageDate msg)
    {
        if (event_OnMessage != null)
        {
            event_OnMessage(socket, msg);
        }
    }

    /// <summary>
    /// Raises the connected event once for a socket that has just connected.
    /// </summary>
    public static void OnConnected()
    {
        foreach (SocketClient s in new SocketClient[] { Socket_Game, Socket_Role })
        {
            if (s != null && s.connected && !s.connectRaised)
            {
                s.connectRaised = true;
                OnSocketConnected(s);
            }
        }
    }

    /// <summary>
    /// Raises the closed event for a socket whose connection dropped, once its frames are decoded,
    /// and clears its field.
    /// </summary>
    public static void OnClosed()
    {
        if (Socket_Game != null && Socket_Game.closed && Socket_Game.frames.IsEmpty)
        {
            SocketClient s = Socket_Game;
            Socket_Game = null;
            OnSocketClosed(s);
        }
        if (Socket_Role != null && Socket_Role.closed && Socket_Role.frames.IsEmpty)
        {
            SocketClient s = Socket_Role;
            Socket_Role = null;
            OnSocketClosed(s);
        }
    }

    /// <summary>
    /// Turns each queued frame into a MessageDate and raises the message event.
    /// </summary>
    public static void pre_Decode()
    {
        foreach (SocketClient s in new SocketClient[] { Socket_Game, Socket_Role })
        {
            byte[] frame;
            while (s != null && s.frames.TryDequeue(out frame))
            {
                OnMessage(s, new MessageDate(frame));
            }
        }
    }
}

/// <summary>
/// A TCP connection that reads frames of a 4-byte big-endian length and that many bytes.
/// </summary>
public class SocketClient
{
    private TcpClient client = new TcpClient();
    private Thread thread;
    public volatile bool connected = false;
    public volatile bool closed = false;
    public bool connectRaised = false;
    public ConcurrentQueue<byte[]> frames = new ConcurrentQueue<byte[]>();

    public SocketClient(string host, int port)
    {
        thread = new Thread(() => Run(host, port));
        thread.IsBackground = true;
        thread.Start();
    }

    private void Run(string host, int port)
    {
        try
        {
            client.Connect(host, port);
            connected = true;
            NetworkStream stream = client.GetStream();
            byte[] head = new byte[4];
            while (true)
            {
                stream.ReadExactly(head, 0, 4);
                byte[] frame = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                stream.ReadExactly(frame, 0, frame.Length);
                frames.Enqueue(frame);
            }
        }
        catch (Exception)
        {
        }
        closed = true;
    }

    public void Close()
    {
        client.Close();
    }

    /// <summary>
    /// Ends the reading thread.
    /// </summary>
    public void ExitAPP()
    {
        Close();
        thread.Join();
    }
}
