/*
 * Wraps the HTTP agreement endpoints of CRU: one GET that reads a single agreement by id, and two
 * POSTs that publish or withdraw a batch. Each method sends through the shared HttpClient and
 * reads the whole body as text. A non-success status throws AgreementsApiException; otherwise the
 * body is deserialized with Newtonsoft.Json, and a null result throws InvalidOperationException.
 * Request bodies are written with System.Text.Json using camelCase names. Once a response has been
 * received it is disposed in a finally block on every path, and logging is skipped wherever the
 * logger is null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using Newtonsoft.Json;

using Pelbefen.ExternalCommunication.CRU.Domain;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements.Requests;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements.Response;
using Pelbefen.ExternalCommunication.CRU.Models.Exceptions;

namespace Pelbefen.ExternalCommunication.CRU
{
    internal sealed class AgreementsClient : IAgreementsClient
    {
        /// <summary>
        /// Requests use relative paths such as "publish/{id}", so this client needs its BaseAddress
        /// set beforehand, as the registration extension does.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly ILogger _logger;

        /// <summary>
        /// Both arguments are stored as given. A null logger is tolerated by the null-conditional
        /// logging calls, but a null client fails on the first request.
        /// </summary>
        public AgreementsClient(HttpClient httpClient, ILogger logger)
        {
            _httpClient = httpClient;
            _logger = logger;
        }

        public async Task<AgreementResponse> GetAsync(
                    Guid id,
                    CancellationToken cancellationToken = default)
        {
            _logger?.LogInformation(
                "Getting agreement from CRU. AgreementId={AgreementId}",
                id);

            // Only this await sits outside the try, so a failure while sending leaves no response
            // to dispose.
            var response = await _httpClient.GetAsync(
                $"publish/{id}",
                cancellationToken);

            try
            {
                // The body is read before the status check so that an error response can carry its
                // text into both the log and the exception.
                var responseBody = await response.Content.ReadAsStringAsync(cancellationToken);

                _logger?.LogInformation(
                    "CRU responded with status code {StatusCode}.",
                    (int)response.StatusCode);

                if (!response.IsSuccessStatusCode)
                {
                    _logger?.LogError(
                        "CRU returned error while getting agreement. AgreementId={AgreementId}, StatusCode={StatusCode}, Response={Response}",
                        id,
                        (int)response.StatusCode,
                        responseBody);

                    // This type lets callers tell API errors apart from deserialization failures,
                    // because it keeps both the status code and the raw body.
                    throw new AgreementsApiException(
                        response.StatusCode,
                        responseBody);
                }

                _logger?.LogDebug(
                    "CRU GET response: {Response}",
                    responseBody);

                // A body holding the JSON literal null deserializes to null, so it ends here in
                // InvalidOperationException instead of being returned as null.
                var result = JsonConvert.DeserializeObject<AgreementResponse>(responseBody)
                    ?? throw new InvalidOperationException("Cannot deserialize response.");

                _logger?.LogDebug(
                    "CRU agreement result {@Result}",
                    result);

                return result;
            }
            finally
            {
                response.Dispose();
            }
        }

        public async Task<PublishAgreementsResponse> PublishAsync(
            IReadOnlyCollection<Agreement> agreements,
            CancellationToken cancellationToken = default)
        {
            // The camelCase policy turns NumerPorzadkowy into numerPorzadkowy. Properties that are
            // null are left out of the body entirely instead of being sent as null.
            var options = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };

            // This string is used only for the debug log. PostAsJsonAsync below serializes the
            // collection again with the same options, so the logged text matches the body that is
            // sent.
            var payloadJson = System.Text.Json.JsonSerializer.Serialize(agreements, options);

            _logger?.LogInformation(
                "Publishing {Count} agreement(s) to CRU.",
                agreements.Count);

            _logger?.LogDebug(
                "CRU request payload: {Payload}",
                payloadJson);

            // System.Text.Json ignores the Newtonsoft JsonProperty attributes on Agreement, so the
            // field names here come from the naming policy alone.
            var response = await _httpClient.PostAsJsonAsync(
                "publish/agreements",
                agreements,
                options,
                cancellationToken);

            try
            {
                var responseBody = await response.Content.ReadAsStringAsync(cancellationToken);

                _logger?.LogInformation(
                    "CRU responded with status code {StatusCode}.",
                    (int)response.StatusCode);

                if (!response.IsSuccessStatusCode)
                {
                    _logger?.LogError(
                        "CRU returned error. StatusCode={StatusCode}, Response={Response}",
                        (int)response.StatusCode,
                        responseBody);

                    throw new AgreementsApiException(
                        response.StatusCode,
                        responseBody);
                }

                // A 2xx status does not mean every agreement was accepted. The result splits them
                // into Success and Errors maps, both keyed by the value logged as Number.
                var result = JsonConvert.DeserializeObject<PublishAgreementsResponse>(responseBody)
                    ?? throw new InvalidOperationException("Cannot deserialize response.");

                _logger?.LogDebug(
                    "CRU publish result {@Result}",
                    result);

                // Each accepted agreement is logged with the agreement id and external system id
                // returned for it.
                foreach (var success in result.Success)
                {
                    _logger?.LogInformation(
                        "CRU agreement processed successfully. Number={Number}, Status={Status}, AgreementId={AgreementId}, ExternalSystemId={ExternalSystemId}",
                        success.Key,
                        success.Value.Status,
                        success.Value.AgreementId,
                        success.Value.ExternalSystemId);
                }

                // Rejected agreements only produce warnings here and raise no exception; they
                // reach the caller through result.Errors. Fields is serialized to one JSON string
                // so it fits a single log value.
                foreach (var error in result.Errors)
                {
                    _logger?.LogWarning(
                        "CRU agreement processing failed. Number={Number}, Status={Status}, Message={Message}, Fields={Fields}",
                        error.Key,
                        error.Value.Status,
                        error.Value.Message,
                        JsonConvert.SerializeObject(error.Value.Fields));
                }

                return result;
            }
            finally
            {
                response.Dispose();
            }
        }

        /// <summary>
        /// Unlike PublishAsync, this method logs no request payload or status line. It sends the
        /// requests wrapped in a body object rather than as a bare JSON array.
        /// </summary>
        public async Task<PublishAgreementsResponse> WithdrawAsync(
            IReadOnlyCollection<WithdrawAgreementRequest> agreements,
            CancellationToken cancellationToken = default)
        {
            var options = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            };

            // dodanie opakowania
            var payload = new WithdrawAgreementRequestBody(agreements);

            var response = await _httpClient.PostAsJsonAsync(
                "publish/withdraw",
                payload,
                options,
                cancellationToken);

            try
            {
                var responseBody = await response.Content.ReadAsStringAsync(cancellationToken);

                if (!response.IsSuccessStatusCode)
                {
                    _logger?.LogError(
                        "CRU returned error. StatusCode={StatusCode}, Response={Response}",
                        (int)response.StatusCode,
                        responseBody);

                    throw new AgreementsApiException(
                        response.StatusCode,
                        responseBody);
                }

                // The same response type and handling as in PublishAsync apply here, so withdrawn
                // agreements come back in the same Success and Errors maps.
                var result = JsonConvert.DeserializeObject<PublishAgreementsResponse>(responseBody) ?? throw new InvalidOperationException("Cannot deserialize response.");

                foreach (var success in result.Success)
                {
                    _logger?.LogInformation(
                        "CRU agreement processed successfully. Number={Number}, Status={Status}, AgreementId={AgreementId}, ExternalSystemId={ExternalSystemId}",
                        success.Key,
                        success.Value.Status,
                        success.Value.AgreementId,
                        success.Value.ExternalSystemId);
                }

                foreach (var error in result.Errors)
                {
                    _logger?.LogWarning(
                        "CRU agreement processing failed. Number={Number}, Status={Status}, Message={Message}, Fields={Fields}",
                        error.Key,
                        error.Value.Status,
                        error.Value.Message,
                        JsonConvert.SerializeObject(error.Value.Fields));
                }

                return result;
            }
            finally
            {
                response.Dispose();
            }
        }
    }
}
