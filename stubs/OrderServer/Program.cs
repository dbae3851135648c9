// Stand-in for the order-notification hub server that OrderHelper connects to. It speaks just
// enough of the ASP.NET SignalR 2 protocol (serverSentEvents transport) for the client package
// Microsoft.AspNet.SignalR.Client: negotiate, connect, start and abort. Each line read on its
// standard input goes to every connected client as simpleHub's notityMessage.
//   mono OrderServer.exe PORT
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using NorteNor.Encode;

namespace NorteNor.OrderServer
{
    class Client
    {
        public string Token;
        public HttpListenerResponse Response;
        public int MessageId;
    }

    class Program
    {
        static readonly List<Client> clients = new List<Client>();
        static Timer keepalive;

        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + int.Parse(args[0]) + "/");
            listener.Start();
            Console.WriteLine("listening on http://127.0.0.1:" + args[0] + "/signalr");
            new Thread(ReadInput) { IsBackground = true }.Start();
            keepalive = new Timer(o => Send(c => "{}"), null, 10000, 10000);
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(o => Handle(ctx));
            }
        }

        static void ReadInput()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                object[] message = { new { H = "simpleHub", M = "notityMessage", A = new[] { line } } };
                Send(c => JsonConvert.SerializeObject(new { C = (++c.MessageId).ToString(), M = message }));
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string token = ctx.Request.QueryString["connectionToken"];
            // Only negotiate, connect, start and abort are answered; requests that a SignalR 2
            // server also serves, such as ping, reconnect and send, get 404 in this stub.
            switch (path.Substring(path.LastIndexOf('/') + 1))
            {
                case "negotiate":
                    string json = DESEncoder.decodecmd(ctx.Request.QueryString["pubkey"] ?? "");
                    if (json.Length < 1 || Md5.MD5Encrypt32(json) != ctx.Request.QueryString["md5"])
                    {
                        Console.WriteLine("refused: " + ctx.Request.Url.Query);
                        Reply(ctx, 403, "");
                        return;
                    }
                    Console.WriteLine("negotiate: " + json);
                    // The negotiate reply sets TryWebSockets to false, where a SignalR 2 server
                    // offers WebSockets when it can, and it hands out a plain GUID as the
                    // connection token instead of a protected one.
                    Reply(ctx, 200, JsonConvert.SerializeObject(new
                    {
                        Url = "/signalr",
                        ConnectionToken = Guid.NewGuid().ToString("N"),
                        ConnectionId = Guid.NewGuid().ToString(),
                        KeepAliveTimeout = 20.0,
                        DisconnectTimeout = 30.0,
                        ConnectionTimeout = 110.0,
                        TryWebSockets = false,
                        ProtocolVersion = "2.1",
                        TransportConnectTimeout = 5.0,
                        LongPollDelay = 0.0
                    }));
                    return;
                case "connect":
                    // Any token is accepted on connect and the transport query value is ignored:
                    // the reply is always a server-sent event stream.
                    var client = new Client { Token = token, Response = ctx.Response };
                    ctx.Response.ContentType = "text/event-stream";
                    ctx.Response.SendChunked = true;
                    lock (clients)
                    {
                        Write(client, "initialized");
                        Write(client, "{\"C\":\"0\",\"S\":1,\"M\":[]}");
                        clients.Add(client);
                    }
                    return;
                case "start":
                    Reply(ctx, 200, "{\"Response\":\"started\"}");
                    return;
                case "abort":
                    lock (clients)
                    {
                        foreach (Client c in clients.FindAll(c => c.Token == token)) Close(c);
                    }
                    Reply(ctx, 200, "");
                    return;
                default:
                    Reply(ctx, 404, "");
                    return;
            }
        }

        static void Send(Func<Client, string> frame)
        {
            lock (clients)
            {
                foreach (Client c in clients.ToArray())
                {
                    try { Write(c, frame(c)); }
                    catch (Exception) { Close(c); }
                }
            }
        }

        static void Write(Client c, string data)
        {
            byte[] bytes = Encoding.UTF8.GetBytes("data: " + data + "\n\n");
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.OutputStream.Flush();
        }

        static void Close(Client c)
        {
            clients.Remove(c);
            try { c.Response.Close(); } catch (Exception) { }
        }

        static void Reply(HttpListenerContext ctx, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
