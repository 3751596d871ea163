using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    /// <summary>
    /// Represents an HTTP request action queued for execution.
    /// </summary>
    public class HttpRequestActionQueue : BaseModel
    {
        /// <summary>Related issue identifier (optional).</summary>
        public Guid? IssueId { get; set; }

        /// <summary>Human-readable name of the request job.</summary>
        public string Name { get; set; }

        /// <summary>Target URL for the HTTP request.</summary>
        public string RequestUrl { get; set; }

        /// <summary>Request body / payload (JSON, XML, text, etc.).</summary>
        public string Content { get; set; }

        /// <summary>HTTP method type used for the request.</summary>
        public HttpMethodType HttpMethodType { get; set; }

        /// <summary>Authorization type (None, Basic, Bearer, etc.) with parameters provided separately.</summary>
        public HttpRequestAuthType AuthorizationType { get; set; }

        /// <summary>Headers as serialized JSON string.</summary>
        public string Headers { get; set; }

        /// <summary>Authorization parameters (e.g. credentials, tokens) serialized as JSON string.</summary>
        public string AuthorizationParameters { get; set; }

        /// <summary>Disable SSL/TLS validation for this request.</summary>
        public bool DisableSSL { get; set; }

        /// <summary>Status / execution status code of the queue item.</summary>
        public int Status { get; set; }

        /// <summary>Duration of the HTTP request in seconds.</summary>
        public double ExecutionTimeInSeconds { get; set; }

        /// <summary>Result (response body) of the HTTP request.</summary>
        public string Result { get; set; }

        /// <summary>Result error message for the HTTP request.</summary>
        public string Error { get; set; }


        /// <summary>When this queue item was created.</summary>
        public DateTime? CreatedDate { get; set; }

        /// <summary>When this queue item was executed (completed/failed).</summary>
        public DateTime? ExecutedDate { get; set; }

        /// <summary>Identifier of the rule definition that triggered this queue item.</summary>
        public Guid? RuleDefinitionId { get; set; }

        /// <summary>Identifier of the graph node that triggered this queue item.</summary>
        public Guid? NodeId { get; set; }

        /// <summary>Id of the parent queue item (e.g. graph run group). Null for top-level items.</summary>
        public Guid? ParentId { get; set; }

        /// <summary>When true, the worker will automatically retry this HTTP request on error.</summary>
        public bool RetryOnError { get; set; }

        /// <summary>Timeout in seconds for the HTTP request.</summary>
        public int RequestTimeoutSeconds { get; set; }

        /// <summary>Interval in seconds between consecutive retry attempts.</summary>
        public int RetryIntervalSeconds { get; set; }

        /// <summary>Maximum number of retry attempts per request execution.</summary>
        public int MaxRetryCount { get; set; }

        /// <summary>Comma-separated list of HTTP status codes that should trigger a retry, e.g. "500,503".</summary>
        public string RetryForStatuses { get; set; }

        /// <summary>How many times this HTTP request has already been retried.</summary>
        public int RetryCount { get; set; }

        /// <summary>When the next retry attempt should be executed. Null if no retry is scheduled.</summary>
        public DateTime? NextExecutionDate { get; set; }

        /// <summary>Sensitive JSON keys whose values must be masked before persisting to history tables.</summary>
        private static readonly HashSet<string> SensitiveKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "password", "passwd", "pwd", "secret", "clientSecret", "client_secret",
            "apiKey", "api_key", "accessToken", "access_token", "refreshToken", "refresh_token",
            "token", "bearerToken", "bearer_token", "jwt", "privateKey", "private_key",
            "certificatePassword", "certificate_password",
            "authorization", "proxy-authorization", "x-api-key", "api-key"
        };

        /// <summary>
        /// Creates a unified JSON representation of the HTTP request suitable for persisting to the history table.
        /// All request configuration keys reside on the same level: url, method, headers, body, auth, disableSSL.
        /// Sensitive values (passwords, tokens, secrets) are automatically masked with "***".
        /// </summary>
        public string ToUnifiedHttpJson()
        {
            // Unparsable or blank authorization parameters become an empty object, so a bad stored
            // value never stops the history copy from being built.
            JObject authObj;
            if (!string.IsNullOrWhiteSpace(this.AuthorizationParameters))
            {
                try { authObj = JObject.Parse(this.AuthorizationParameters); }
                catch { authObj = new JObject(); }
            }
            else
            {
                authObj = new JObject();
            }

            // Headers are expected as a JSON array of objects with Key and Value members; anything
            // else falls back to an empty array.
            JArray headersArr;
            if (!string.IsNullOrWhiteSpace(this.Headers))
            {
                try { headersArr = JArray.Parse(this.Headers); }
                catch { headersArr = new JArray(); }
            }
            else
            {
                headersArr = new JArray();
            }

            // The header list is flattened into a name-to-value object. Entries with a blank Key
            // are dropped, and a repeated Key keeps its last value.
            var headersDict = new JObject();
            foreach (var item in headersArr)
            {
                var key = item["Key"]?.ToString();
                if (!string.IsNullOrWhiteSpace(key))
                {
                    headersDict[key] = item["Value"]?.ToString();
                }
            }

            // A body that parses as JSON is nested as structured JSON so masking can reach keys
            // inside it. Otherwise it is kept as a plain string. An empty body stays null.
            JToken bodyToken = null;
            if (!string.IsNullOrWhiteSpace(this.Content))
            {
                try { bodyToken = JToken.Parse(this.Content); }
                catch { bodyToken = this.Content; }
            }

            // All request settings sit on one level so a single recursive pass can mask secrets
            // anywhere in url-independent parts: headers, body and auth.
            var obj = new JObject
            {
                ["url"] = this.RequestUrl,
                ["method"] = this.HttpMethodType.ToString(),
                ["headers"] = headersDict,
                ["body"] = bodyToken,
                ["auth"] = authObj,
                ["disableSSL"] = this.DisableSSL
            };

            // Masking must run after the object is fully assembled, or secrets added later would
            // be persisted unmasked.
            MaskPasswords(obj);

            return obj.ToString(Formatting.Indented);
        }

        /// <summary>
        /// Recursively traverses a JToken tree and replaces values of sensitive keys with "***".
        /// </summary>
        private static void MaskPasswords(JToken token)
        {
            // Key matching ignores case, so "Password" and "PASSWORD" are both masked. A matching
            // key has its whole value replaced, including nested objects, without descending
            // further.
            if (token is JObject obj)
            {
                // The properties are copied to a list first because assigning prop.Value while
                // enumerating the live property collection would modify it during iteration.
                foreach (var prop in obj.Properties().ToList())
                {
                    if (SensitiveKeys.Contains(prop.Name))
                    {
                        prop.Value = "***";
                    }
                    else
                    {
                        MaskPasswords(prop.Value);
                    }
                }
            }
            else if (token is JArray arr)
            {
                // Array elements have no key of their own, so only objects nested inside them can
                // be masked. A bare string inside an array is left as is.
                foreach (var item in arr)
                {
                    MaskPasswords(item);
                }
            }
        }
    }
}
