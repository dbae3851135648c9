/*
 * Wraps a SignalR client connection to a hub named simpleHub and forwards its messages to
 * callbacks supplied by the caller. Init must run before Connect. Init builds a signed query
 * string, replaces any existing connection, creates the hub proxy and wires up event logging.
 * Connect then starts that connection and blocks until the start task completes. The status
 * properties read the current connection and report an empty string, "Null" or an exception when
 * it has not been created.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using NorteNor.Encode;
using System.Web;

namespace NorteNor.Order
{
    public class OrderHelper
    {
        private IHubProxy ordproxy;
        public HubConnection connection;

        /// <summary>
        /// Callers get an empty id until the connection reports Connected, including while it is
        /// connecting or reconnecting.
        /// </summary>
        public string ClientId
        {
            get
            {
                if (this.connection == null)
                    return "";

                if (this.connection.State != ConnectionState.Connected)
                    return "";

                return this.connection.ConnectionId;
            }
        }

        public string ConnectionStatus
        {
            get
            {
                if (this.connection == null)
                    return "Null";

                return this.connection.State.ToString();
            }
        }

        public string Url
        {
            get
            {
                try
                {
                    if (this.connection == null)
                        throw new Exception("链接对象没有进行初始化!");

                    return this.connection.Url.ToString();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Throws rather than returning false when Init has not been called; it returns false only
        /// when the stored URL is blank.
        /// </summary>
        public bool bInit
        {
            get
            {
                try
                {
                    if (this.connection == null)
                        throw new Exception("链接对象没有进行初始化!");

                    string url = this.connection.Url.ToString();

                    if (String.IsNullOrWhiteSpace(url))
                        return false;

                    return true;

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }


        public void Init(string url, IDictionary<string, string> dict, Action<string> callback, Action<string> logcallback)
        {
            // Copies the caller's dictionary, so adding nowtime leaves the original unchanged. A
            // nowtime supplied by the caller is overwritten with the current local time.
            IDictionary<string, string> param = new Dictionary<string, string>(dict ?? new Dictionary<string, string>());
            param["nowtime"] = string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
            string json = SerializersHelper.Object2String(param, false);
            // The MD5 is computed over the plain JSON and sent alongside the DES-encrypted copy,
            // as the md5 and pubkey query values.
            string md5 = Md5.MD5Encrypt32(json);

            string des = DESEncoder.encodecmd(json);
            string desEnc = HttpUtility.UrlEncode(des);

            logcallback("" + json);
            logcallback("" + md5);
            logcallback("" + des);
            logcallback("" + desEnc);

            var query = new Dictionary<string, string>();
            query.Add("pubkey", desEnc);
            query.Add("md5", md5);
            // Disposes the previous connection, so calling Init again replaces it instead of
            // leaving it running alongside the new one.
            if (this.connection != null) this.connection.Dispose();
            this.connection = new HubConnection(url ?? "", query);
            logcallback("" + this.connection.QueryString);


            // The proxy and the notityMessage handler are registered before Start, because the
            // SignalR client subscribes only to hubs whose proxies exist when the connection
            // starts.
            this.ordproxy = this.connection.CreateHubProxy("simpleHub");
            this.connection.Reconnecting += delegate
            {
                logcallback("" + this.connection.QueryString);
            };

            this.connection.Error += delegate (Exception ee)
            {
                logcallback("" + ee.Message);
                Console.WriteLine(ee.Message);
            };

            this.connection.Closed += delegate
            {
                logcallback("The server canceled the connection.");
            };

            this.connection.ConnectionSlow += delegate
            {
                logcallback("" + this.connection.ConnectionId + Environment.NewLine + this.connection.State.ToString());
            };

            this.ordproxy.On<string>("notityMessage", delegate (string message)
            {
                callback(message);
            });
        }

        /// <summary>
        /// Blocks the calling thread until the start finishes. It throws if Init has not set the
        /// connection, and start failures surface wrapped in an AggregateException from Wait.
        /// </summary>
        public void Connect()
        {
            this.connection.Start().Wait();
        }

    }
}
