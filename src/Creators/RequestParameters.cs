/*
 * Holds the settings for one JSON HTTP request: the endpoint, method, body, query parameters and
 * timeout.
 */
using DorleFen.BirokratSyncAgent.Helpers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Transactions;
using System.Windows.Forms;

namespace DorleFen.BirokratSyncAgent.Creators
{
    public class RequestParameters
    {
        /// <summary>
        /// QueryParameters starts as an empty dictionary, so callers can add entries without
        /// creating one.
        /// </summary>
        public RequestParameters()
        {
            QueryParameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// ApiVersion and Accept are get-only and keep these values. ContentType and RequestTimeout
        /// start at these defaults but can be changed.
        /// </summary>
        public string ApiVersion { get; } = "v1";
        public string EndPoint { get; set; }
        public string RequestMethod { get; set; }
        public string Accept { get; } = "application/json";
        public string ContentType { get; set; } = "application/json";
        public int RequestTimeout { get; set; } = 30000;
        public string RequestBody { get; set; }
        public Dictionary<string, string> QueryParameters { get; set; }
    }
}
