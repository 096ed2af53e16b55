using System;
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
            connectionToken = JObject.Parse(PCLCrypto.WebUtility.HttpGetAsync(negotiateUrl, "InitializeConnection"))["ConnectionToken"].ToString();
        }
    }
}
