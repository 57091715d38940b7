// Replacement for the Unity Socket.IO client (SocketIO.SocketIOComponent, SocketIO.SocketIOEvent).
// It speaks Socket.IO 2 text frames over .NET's ClientWebSocket: "0{...}" open, "40" connect, "2"
// ping every 25 s answered by "3", events as 42["NAME",{...}]. Emits made before the connection is
// open are queued; frames arrive on WebSocket threads and reach the handlers in Update, on the main
// loop. (WebSocketSharp's client stops delivering frames after its first connection on .NET, whose
// delegates lack BeginInvoke, so it is not used.)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using System.Net.WebSockets;
using System.Text;
using System.Threading.Tasks;

namespace SocketIO
{
    public class SocketIOEvent
    {
        public string name;
        public JSONObject data;

        public SocketIOEvent(string name, JSONObject data = null)
        {
            this.name = name;
            this.data = data;
        }
    }

    public class SocketIOComponent : MonoBehaviour
    {
        public string url = "ws://localhost:4567/socket.io/?EIO=3&transport=websocket";
        /// <summary>
        /// Both values are fixed here, while the library's component has reconnectDelay and
        /// pingInterval as public fields.
        /// </summary>
        const float mfReconnectDelay = 5f;
        const float mfPingInterval = 25f;

        readonly Dictionary<string, List<Action<SocketIOEvent>>> mHandlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        readonly ConcurrentQueue<SocketIOEvent> mReceived = new ConcurrentQueue<SocketIOEvent>();
        readonly ConcurrentQueue<string> mPending = new ConcurrentQueue<string>();
        readonly object mSendLock = new object();
        ClientWebSocket mSocket;
        volatile bool mbClosed;
        Timer mPingTimer;
        volatile bool mbConnected;
        float mfLastConnectAttempt;

        void Start()
        {
            // This stub always connects on Start; the library's component connects here only when
            // autoConnect is set.
            Connect();
        }

        void Connect()
        {
            mbClosed = false;
            mfLastConnectAttempt = Time.time;
            ClientWebSocket socket = new ClientWebSocket();
            mSocket = socket;
            Task.Run(() => Run(socket));
        }

        async Task Run(ClientWebSocket socket)
        {
            try
            {
                await socket.ConnectAsync(new Uri(url), CancellationToken.None);
                byte[] buffer = new byte[8192];
                StringBuilder frame = new StringBuilder();
                while (socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    frame.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (result.EndOfMessage)
                    {
                        OnFrame(frame.ToString());
                        frame.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("Socket: " + e.Message);
            }
            mbConnected = false;
            mPingTimer?.Dispose();
            mbClosed = true;
            mReceived.Enqueue(new SocketIOEvent("disconnect"));
        }

        void OnFrame(string frame)
        {
            if (frame.StartsWith("0"))
            {
                // Pongs are not checked. The library closes the socket after pingTimeout without
                // one, but this stub keeps waiting.
                mPingTimer = new Timer(_ => SendFrame("2"), null, TimeSpan.FromSeconds(mfPingInterval), TimeSpan.FromSeconds(mfPingInterval));
            }
            else if (frame.StartsWith("40"))
            {
                lock (mSendLock)
                {
                    mbConnected = true;
                    while (mPending.TryDequeue(out string pending))
                    {
                        SendFrame(pending);
                    }
                }
                mReceived.Enqueue(new SocketIOEvent("connect"));
            }
            else if (frame.StartsWith("2"))
            {
                SendFrame("3");
            }
            else if (frame.StartsWith("42"))
            {
                JSONObject packet = new JSONObject(frame.Substring(2));
                mReceived.Enqueue(new SocketIOEvent(packet.list[0].str, packet.list.Count > 1 ? packet.list[1] : null));
            }
        }

        void SendFrame(string frame)
        {
            lock (mSendLock)
            {
                try
                {
                    mSocket.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                }
                catch (Exception e)
                {
                    Debug.Log("Socket send failed: " + e.Message);
                }
            }
        }

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            if (!mHandlers.ContainsKey(ev))
            {
                mHandlers[ev] = new List<Action<SocketIOEvent>>();
            }
            mHandlers[ev].Add(callback);
        }

        public void Emit(string ev)
        {
            EmitPacket("42[" + JsonSerializer.Serialize(ev) + "]");
        }

        public void Emit(string ev, JSONObject data)
        {
            EmitPacket("42[" + JsonSerializer.Serialize(ev) + "," + data + "]");
        }

        void EmitPacket(string packet)
        {
            lock (mSendLock)
            {
                if (mbConnected)
                {
                    SendFrame(packet);
                }
                else
                {
                    mPending.Enqueue(packet);
                }
            }
        }

        /// <summary>Runs the local handlers of that name; nothing is sent.</summary>
        public void EmitEvent(string ev)
        {
            Dispatch(new SocketIOEvent(ev));
        }

        void Dispatch(SocketIOEvent ev)
        {
            if (mHandlers.TryGetValue(ev.name, out List<Action<SocketIOEvent>> handlers))
            {
                foreach (Action<SocketIOEvent> handler in handlers.ToArray())
                {
                    try
                    {
                        handler(ev);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        void Update()
        {
            while (mReceived.TryDequeue(out SocketIOEvent ev))
            {
                Dispatch(ev);
            }
            if (mbClosed && Time.time - mfLastConnectAttempt >= mfReconnectDelay)
            {
                Connect();
            }
        }

        void OnDestroy()
        {
            mPingTimer?.Dispose();
            ClientWebSocket socket = mSocket;
            if (socket != null)
            {
                Task.Run(() => socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None));
            }
        }
    }
}
