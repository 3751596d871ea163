/*
 * Exposes the agreements API through one client. The AgreementsClient is built on first access to
 * Agreements, cached in _agreements, and shares this instance's HttpClient and logger.
 */
using System.Net.Http;

using Microsoft.Extensions.Logging;

using Pelbefen.ExternalCommunication.CRU.Domain;

namespace Pelbefen.ExternalCommunication.CRU
{
    public sealed class CruClient : ICruClient
    {
        private readonly HttpClient _httpClient;
        private readonly ILogger _logger;

        private IAgreementsClient? _agreements;

        public CruClient(HttpClient httpClient, ILogger logger)
        {
            _httpClient = httpClient;
            _logger = logger;
        }

        public IAgreementsClient Agreements =>
            _agreements ??= new AgreementsClient(_httpClient, _logger);
    }
}
