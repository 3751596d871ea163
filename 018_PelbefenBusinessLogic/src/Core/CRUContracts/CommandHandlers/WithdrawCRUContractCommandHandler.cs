/*
 * Withdraws a contract already sent to the CRU register. It loads the contract with its changes
 * and parties, then stops if the contract is missing or has no AgreementId. Next it moves OxStatus
 * through CRUContractWorkflow, calls the CRU agreements API and stores the reason. Each early
 * failure returns a PublishCRUContractDto with Success false inside a CommandResult, except a
 * missing API key, which returns a bare BadRequest. The database is written only after the remote
 * withdrawal returns, so an exception from that call leaves nothing committed by this handler.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.ExternalCommunication.CRU;
using Pelbefen.ExternalCommunication.CRU.Domain;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements.Requests;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers
{
    public class WithdrawCRUContractCommandHandler : IRequestHandler<WithdrawCRUContractCommand, ICommandResult>
    {
        private readonly DAOContext _context;
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ILogger<WithdrawCRUContractCommandHandler> _logger;

        public WithdrawCRUContractCommandHandler(
            DAOContext Context,
            IHttpClientFactory HttpClientFactory,
            ILogger<WithdrawCRUContractCommandHandler> Logger)
        {
            _context = Context;
            _httpClientFactory = HttpClientFactory;
            _logger = Logger;
        }

        public async Task<ICommandResult> Handle(WithdrawCRUContractCommand request, CancellationToken cancellationToken)
        {
            // The request also serves as the query passed to GetAsync, so these names make the
            // repository load the Changes and Parties relations.
            request.AddWith("Changes");
            request.AddWith("Parties");

            var result = await _context.CRUContractRepository.GetAsync(request.Id, request);
            var contract = result.Data.FirstOrDefault();
            var resultDto = new PublishCRUContractDto();

            if (contract == null)
            {
                resultDto.Success = false;
                resultDto.Message = "Nie znaleziono umowy!";
                return new CommandResult(new DataAccess.Core.Helpers.DataAccessResult<PublishCRUContractDto>(new List<PublishCRUContractDto> { resultDto }));
            }

            if (contract.AgreementId == null)
            {
                resultDto.Success = false;
                resultDto.Message = "Umowa nie jest przekazana do CRU!";
                return new CommandResult(new DataAccess.Core.Helpers.DataAccessResult<PublishCRUContractDto>(new List<PublishCRUContractDto> { resultDto }));
            }

            // Apply either returns the status that follows a Withdraw or throws
            // InvalidOperationException when the move isn't allowed. In that case the handler
            // returns before any remote call is made.
            var currentStatus = contract.OxStatus;
            var action = CRUContractAction.Withdraw;

            try
            {
                contract.OxStatus = CRUContractWorkflow.Apply(action, currentStatus);
            }
            catch (InvalidOperationException ex)
            {
                resultDto.Success = false;
                resultDto.Message = "Nie udało się zmienić statusu";
                return new CommandResult(new DataAccess.Core.Helpers.DataAccessResult<PublishCRUContractDto>(new List<PublishCRUContractDto> { resultDto }));
            }
            _logger.LogInformation("Rozpoczęto wycofywanie umowy CRU. ContractId={ContractId}",
                request.Id);
            // Both values come from stored configuration. A missing environment defaults to
            // "Development", which selects the test base address below; any other value selects
            // the production one.
            var apiKey = await _context.Configuration.GetValueByKey(ConfigurationKey.CRUApiKey, "");
            var baseUrl = await _context.Configuration.GetValueByKey(ConfigurationKey.CRUEnvironment, "Development");

            if (string.IsNullOrEmpty(apiKey))
            {
                _logger.LogWarning("Brak klucza API CRU. ContractId={ContractId}", request.Id);
                return new CommandResult(ResultStatus.BadRequest);
            }
            var httpClient = _httpClientFactory.CreateClient();
            httpClient.BaseAddress = new Uri(baseUrl == "Development"
                ? "https://jsfp-cru-test.mf.gov.pl/v1/api/"
                : "https://jsfp.rejestrumow.gov.pl/v1/api/");

            // The CRU API key travels in this header. A new client is created for each request, so
            // the header stays on this request's client.
            httpClient.DefaultRequestHeaders.Add("X-API-KEY", apiKey);

            ICruClient  client = new CruClient(httpClient, _logger);
            var _agreements = client.Agreements;

            // A one-element batch is sent, and AgreementId is non-null here because of the earlier
            // check.
            await _agreements.WithdrawAsync(new[]{new WithdrawAgreementRequest(
                AgreementId: contract.AgreementId.Value,
                Komentarz: request.Reason
            )}, cancellationToken);

            // The status set by Apply and the withdrawal reason are saved together in one commit.
            contract.WithdrawReason = request.Reason;
            await _context.CRUContractRepository.EditAsync(contract);
            await _context.CommitAsync();

            resultDto.Success = true;
            return new CommandResult(new DataAccess.Core.Helpers.DataAccessResult<PublishCRUContractDto>(new List<PublishCRUContractDto> { resultDto }));

        }
    }
}
