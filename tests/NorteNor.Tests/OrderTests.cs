/*
 * Each xunit test gets a fresh instance, so each test starts its own OrderServer.exe under mono on
 * a free loopback port and stops it in Dispose. The first test connects an OrderHelper, checks the
 * JSON it logged as sent, then writes a line to the server's standard input and waits for that
 * line in the message callback. The second test builds a HubConnection by hand whose md5 does not
 * match its pubkey and expects the start to fail with 403.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using NorteNor.Encode;
using NorteNor.Order;
using Xunit;

namespace NorteNor.Tests
{
    public class OrderTests : IDisposable
    {
        readonly int port = StandIn.FreePort();
        readonly StandIn server;

        public OrderTests()
        {
            // The StandIn constructor blocks until the server prints its first line, so the server
            // is up before a test runs.
            this.server = new StandIn("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OrderServer.exe"),
                this.port.ToString(), new Dictionary<string, string>());
        }

        public void Dispose()
        {
            this.server.Dispose();
        }

        string Url { get { return "http://127.0.0.1:" + this.port + "/"; } }

        [Fact]
        public void NotificationReachesTheCallback()
        {
            // A BlockingCollection lets the test thread wait, with a timeout, for a callback that
            // arrives on another thread.
            var messages = new BlockingCollection<string>();
            var logs = new List<string>();
            var helper = new OrderHelper();
            helper.Init(this.Url, new Dictionary<string, string> { { "userid", "u1" } }, messages.Add, logs.Add);
            helper.Connect();

            // Polls at most 100 × 100 ms, about 10 seconds, for the connection.
            for (int i = 0; i < 100 && helper.ConnectionStatus != "Connected"; i++) Thread.Sleep(100);
            Assert.Equal("Connected", helper.ConnectionStatus);
            Assert.NotEqual("", helper.ClientId);
            // The first log entry must be the JSON of the values sent: the given userid plus a
            // nowtime stamp.
            var sent = JsonConvert.DeserializeObject<Dictionary<string, string>>(logs[0]);
            Assert.Equal("u1", sent["userid"]);
            Assert.True(Math.Abs((DateTime.Now - DateTime.Parse(sent["nowtime"])).TotalMinutes) < 1);

            // Without Flush the line could sit in the writer's buffer and never reach the server
            // in time.
            this.server.Input.WriteLine("order 42 paid");
            this.server.Input.Flush();
            string got;
            // Waits up to 10000 ms for the pushed line.
            Assert.True(messages.TryTake(out got, 10000));
            Assert.Equal("order 42 paid", got);
            helper.connection.Stop();
        }

        [Fact]
        public void ConnectionWhoseMd5DoesNotMatchIsRefused()
        {
            string json = "{\"userid\":\"u1\"}";
            var conn = new HubConnection(this.Url, new Dictionary<string, string>
            {
                { "pubkey", Uri.EscapeDataString(DESEncoder.encodecmd(json)) },
                { "md5", Md5.MD5Encrypt32(json + " ") }
            });
            conn.CreateHubProxy("simpleHub");

            // Wait wraps the start failure in an AggregateException, whose inner message must
            // carry the 403.
            var e = Assert.Throws<AggregateException>(() => conn.Start().Wait(10000));
            Assert.Contains("403", e.InnerException.Message);
        }
    }
}
