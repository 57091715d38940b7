// Plain stand-in for the game server, which is not rebuilt here: it holds no game rules. It serves
// Socket.IO 2 text frames on /socket.io/, answers USER_CONNECT with USER_CONNECTED and
// ON_CHECK_CONNECTION with CONNECTION_CONFIRMATION, reports each event a client sends as
// "<- NAME {json}", sends what it is told to every client as "-> NAME {json}", and serves
// GET /api/getProfilePic/<id> with the URL of its own blank PNG. The WebSocket server side runs on
// .NET's HttpListener: WebSocketSharp's server needs delegate BeginInvoke, which .NET does not have.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    public class StandInServer
    {
        static readonly byte[] sBlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");
        readonly HttpListener mListener = new HttpListener();
        readonly List<(string name, string json)> mReceived = new List<(string, string)>();
        readonly List<Client> mClients = new List<Client>();

        /// <summary>Each line the server prints: what arrived ("<- ") and what it sent ("-> ").</summary>
        public Action<string> Output = line => { };

        public int Port { get; }

        public StandInServer(int port)
        {
            Port = port;
            mListener.Prefixes.Add("http://*:" + port + "/");
        }

        public void Start()
        {
            mListener.Start();
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            try
            {
                mListener.Close();
            }
            catch (ObjectDisposedException)
            {
                // A client closed its socket while the listener was closing its connections; the
                // port is already released by then.
            }
        }

        /// <summary>The events the clients have sent so far, oldest first.</summary>
        public List<(string name, string json)> Received()
        {
            lock (mReceived)
            {
                return new List<(string, string)>(mReceived);
            }
        }

        /// <summary>Sends the event to every client; json may be empty for an event without data.</summary>
        public void Send(string name, string json)
        {
            Output("-> " + name + " " + json);
            Client[] clients;
            lock (mClients)
            {
                clients = mClients.ToArray();
            }
            foreach (Client client in clients)
            {
                client.Send(Packet(name, json));
            }
        }

        static string Packet(string name, string json)
        {
            return "42[" + JsonSerializer.Serialize(name) + (string.IsNullOrWhiteSpace(json) ? "" : "," + json) + "]";
        }

        async Task AcceptLoop()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await mListener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        async Task Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.IsWebSocketRequest && path.StartsWith("/socket.io"))
            {
                WebSocket socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                await Serve(new Client(socket));
                return;
            }
            byte[] body;
            if (path.StartsWith("/api/getProfilePic/"))
            {
                string picUrl = "http://" + context.Request.Url.Authority + "/blank.png";
                body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { profilePic = picUrl }));
                context.Response.ContentType = "application/json";
            }
            else if (path == "/blank.png")
            {
                body = sBlankPng;
                context.Response.ContentType = "image/png";
            }
            else
            {
                context.Response.StatusCode = 404;
                body = Encoding.UTF8.GetBytes("Not found");
            }
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        async Task Serve(Client client)
        {
            client.Send("0" + JsonSerializer.Serialize(new { sid = Guid.NewGuid().ToString("N"), upgrades = new string[0], pingInterval = 25000, pingTimeout = 60000 }));
            client.Send("40");
            lock (mClients)
            {
                mClients.Add(client);
            }
            try
            {
                string frame;
                while ((frame = await client.Receive()) != null)
                {
                    if (frame == "2")
                    {
                        client.Send("3");
                    }
                    else if (frame.StartsWith("42"))
                    {
                        OnEvent(client, frame.Substring(2));
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (mClients)
            {
                mClients.Remove(client);
            }
        }

        void OnEvent(Client client, string packetJson)
        {
            string name, json;
            using (JsonDocument doc = JsonDocument.Parse(packetJson))
            {
                name = doc.RootElement[0].GetString();
                json = doc.RootElement.GetArrayLength() > 1 ? doc.RootElement[1].GetRawText() : "";
            }
            lock (mReceived)
            {
                mReceived.Add((name, json));
            }
            Output("<- " + name + " " + json);
            if (name == "USER_CONNECT")
            {
                client.Send(Packet("USER_CONNECTED", "{}"));
            }
            else if (name == "ON_CHECK_CONNECTION")
            {
                client.Send(Packet("CONNECTION_CONFIRMATION", "{}"));
            }
        }

        class Client
        {
            readonly WebSocket mSocket;
            readonly SemaphoreSlim mSendLock = new SemaphoreSlim(1, 1);

            public Client(WebSocket socket)
            {
                mSocket = socket;
            }

            public void Send(string frame)
            {
                mSendLock.Wait();
                try
                {
                    mSocket.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
                }
                catch (Exception)
                {
                }
                finally
                {
                    mSendLock.Release();
                }
            }

            /// <summary>The next text frame, or null once the client has gone.</summary>
            public async Task<string> Receive()
            {
                byte[] buffer = new byte[8192];
                StringBuilder frame = new StringBuilder();
                WebSocketReceiveResult result;
                do
                {
                    result = await mSocket.ReceiveAsync(buffer, CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        await mSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                        return null;
                    }
                    frame.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                }
                while (!result.EndOfMessage);
                return frame.ToString();
            }
        }
    }
}
