using System;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace Project9Android.Util
{
    public partial class VALSAVANSocketManager
    {
        /// <summary>
        /// SignalR negotiate over HTTP: the server issues the connection token that the connect and
        /// reconnect URLs carry.
        /// </summary>
        private void InitializeConnection()
        {
            string negotiateUrl = socketUrl + "signalr/negotiate?clientProtocol=1.3&connectionData=" + Uri.EscapeDataString("[{\"name\":\"VALSAVANCommEngine\"}]");
            using (var client = new HttpClient())
            {
                JObject negotiation = JObject.Parse(client.GetStringAsync(negotiateUrl).GetAwaiter().GetResult());
                connectionToken = negotiation["ConnectionToken"].ToString();
            }
        }
    }
}
