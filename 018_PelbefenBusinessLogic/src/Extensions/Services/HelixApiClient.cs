/*
 * Wraps a Helix HTTP endpoint that takes text commands instead of REST routes: each public method
 * builds a body of the form "FC=<command>;RE=<n>;" and, where there is a payload, appends
 * "Data:T=<UTF-8 byte length>" plus the payload in quotes, then POSTs it to the base address.
 * CreateDefaultAsync reads the URL and TLS flag from configuration and builds the underlying
 * client. Replies are taken as raw text and either returned as they are or cut down to a GUID or a
 * JSON array. Any non-OK status becomes a generic Exception carrying the reply body.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Automation;
using System.Net;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Text;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Extensions.Services
{
    public class HelixApiClient : IDisposable
    {
        public class RemoteConnectionParams
        {
            public int ITMAgentId { get; set; }
            public string ITMActionName { get; set; }
            public string OperatorFullName { get; set; }
            public string OperatorUserLogin { get; set; }
            public Guid? OperatorId { get; set; }
        }

        /// <summary>
        /// Owned by this instance: Dispose disposes it, even when it was passed in through the
        /// constructor.
        /// </summary>
        private HttpClient client;


        public HelixApiClient(HttpClient client)
        {
            this.client = client;
        }

        /// <summary>
        /// Both configuration values are awaited before the client is built, so the base URL must
        /// be a valid absolute URI or the Uri constructor throws.
        /// </summary>
        public static async Task<HelixApiClient> CreateDefaultAsync(DAOContext context)
        {
            var tls = await context.Configuration.GetBoolValue(ConfigurationKey.HelixApiTLSEnabled);
            return new HelixApiClient(CreateHttpClient(await context.Configuration.GetValueByKey(ConfigurationKey.HelixApiURL), tls));
        }

        public async Task<Guid?> GetRemoteConnectionId(RemoteConnectionParams p)
        {
            string strJson = "{";
            // Only OperatorId is quoted here; the other values are already JSON string literals
            // from JsonConvert.ToString. For example, name "Run", agent 5 and a null OperatorId
            // give {"Method":"Run","AgentId":5,...,"OperatorId":""}.
            string strSubJson = "\"Method\":{0},\"AgentId\":{1},\"OperatorFullName\":{2},\"OperatorUserLogin\":{3},\"OperatorId\":\"{4}\"";
            strJson += string.Format(strSubJson,
                JsonConvert.ToString(p.ITMActionName ?? string.Empty),
                p.ITMAgentId,
                JsonConvert.ToString(p.OperatorFullName ?? string.Empty),
                JsonConvert.ToString(p.OperatorUserLogin ?? string.Empty),
                p.OperatorId) + "}";

            // The T= length counts UTF-8 bytes, not characters, so non-ASCII text such as "é" adds
            // 2.
            var content = new StringContent("FC=CreateInlineAction;RE=1;Data:T=" + Encoding.UTF8.GetByteCount(strJson).ToString() + "\"" + strJson + "\";", Encoding.UTF8);
            content.Headers.ContentType.Parameters.Add(new NameValueHeaderValue("Content-Type", "RTC"));

            // An empty relative URI resolves to the client's BaseAddress.
            var response = await client.PostAsync("", content);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var reqReply = await response.Content.ReadAsStringAsync();

                // The first brace-delimited run is taken lazily and its braces are stripped, so a
                // reply like ...{1b4e...}... yields the bare GUID text.
                MatchCollection matches = Regex.Matches(reqReply, @"{.*?}");

                string responseGuid = matches.FirstOrDefault()?.Value.Replace("{", "").Replace("}", "");

                // A 200 reply with no parsable GUID falls through to the exception below.
                if (Guid.TryParse(responseGuid, out var key))
                    return key;
            }

            var strError = await response.Content?.ReadAsStringAsync();
            throw new Exception("Helix server problem: " + (strError ?? "Unknown error"));
        }

        public async Task<List<ITMTaskTemplateDto>?> GetPublicTaskTemplates()
        {
            var content = new StringContent("FC=GetPublicTaskTemplates;RE=0;", Encoding.UTF8);
            content.Headers.ContentType.Parameters.Add(new NameValueHeaderValue("Content-Type", "RTC"));

            var response = await client.PostAsync("", content);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var reqReply = await response.Content.ReadAsStringAsync();

                // This keeps everything after the first double quote and drops the last two
                // characters, which for a reply like X"[...]"; leaves the JSON array. With no
                // quote, IndexOf returns -1 and the whole reply is kept; a remainder shorter than
                // two characters makes Substring throw.
                int startIndex = reqReply.IndexOf("\"") + 1;

                reqReply = reqReply.Substring(startIndex, reqReply.Length - startIndex);
                reqReply = reqReply.Substring(0, reqReply.Length - 2);

                return JsonConvert.DeserializeObject<List<ITMTaskTemplateDto>>(reqReply);
            }

            var strError = await response.Content?.ReadAsStringAsync();
            throw new Exception("Helix server problem: " + (strError ?? "Unknown error"));
        }

        public async Task<string> IntegrationAction(string message)
        {
            // This is a byte count, matching the framing used in GetRemoteConnectionId; the
            // message goes in unescaped between the quotes.
            int len = Encoding.UTF8.GetBytes(message).Length;

            var content = new StringContent("FC=IntegrationAction;RE=1;Data:T=" + len + "\"" + message + "\"" + ";", Encoding.UTF8);
            content.Headers.ContentType.Parameters.Add(new NameValueHeaderValue("Content-Type", "RTC"));

            var response = await client.PostAsync("", content);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return await response.Content.ReadAsStringAsync();
            }

            var strError = await response.Content?.ReadAsStringAsync();
            throw new Exception("Helix server problem: " + (strError ?? "Unknown error"));
        }

        public async Task<string> AddAgentToTaskTemplate(string message)
        {
            int len = Encoding.UTF8.GetBytes(message).Length;

            var content = new StringContent("FC=AddAgentToTaskTemplate;RE=1;Data:T=" + len + "\"" + message + "\"" + ";", Encoding.UTF8);
            content.Headers.ContentType.Parameters.Add(new NameValueHeaderValue("Content-Type", "RTC"));

            var response = await client.PostAsync("", content);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return await response.Content.ReadAsStringAsync();
            }

            var strError = await response.Content?.ReadAsStringAsync();
            throw new Exception("Helix server problem: " + (strError ?? "Unknown error"));
        }

        private static HttpClient CreateHttpClient(string baseUrl, bool tls) 
        { 
            // Requests send the process's default credentials, and no client certificate is
            // attached automatically.
            var clientHandler = new HttpClientHandler
            {
                UseDefaultCredentials = true,
                ClientCertificateOptions = ClientCertificateOption.Manual,
            };
            // When tls is false, the handler keeps its default protocol selection.
            if (tls) clientHandler.SslProtocols = SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12;

            return new HttpClient(clientHandler)
            {
                BaseAddress = new Uri(baseUrl),
                // Setting default version for request - while HTTP/2 is not supported - it will use previous version
                DefaultRequestVersion = new Version(2, 0)
            };
        }

        /// <summary>
        /// This also disposes the handler that CreateHttpClient created, since HttpClient owns it
        /// by default.
        /// </summary>
        public void Dispose()
        {
            client.Dispose();
        }
    }
}
