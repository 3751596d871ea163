/*
 * Deletes a billing rate unit multiplier only when nothing references it. Two repository checks
 * run in turn, one for user group assignments and one for issue work log assignments. Each failing
 * check sets the result to Conflict and adds a localized message, so a multiplier used in both
 * places gets two messages. The inherited delete runs only when neither check fails.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands;

namespace Pelbefen.BusinessLogic.CMDB.TaskSchedulerDefinition.CommandHandlers
{
    /// <summary>
    /// Obsługuje komendę usunięcia mnożnika jednostki rozliczeniowej kontraktu.
    /// Blokuje usunięcie mnożnika przypisanego do grup użytkowników lub wpisów czasu pracy zgłoszeń.
    /// </summary>
    internal class DeleteOrganizationContractBillingRateUnitMultiplierCommandHandler : DeleteCommandHandler<DeleteOrganizationContractBillingRateUnitMultiplierCommand, OrganizationContractBillingRateUnitMultiplier>
    {
        /// <summary>
        /// This translates the conflict messages; the English texts passed to the indexer act as
        /// the lookup keys.
        /// </summary>
        private readonly IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource> _localizer;

        public DeleteOrganizationContractBillingRateUnitMultiplierCommandHandler(
            DAOContext context,
            IMapper mapper,
            IStringLocalizer<Pelbefen.BusinessLogic.Common.SharedResource> localizer)
            : base(context, mapper)
        {
            _localizer = localizer;
        }

        protected override ICRUDDAORepository<OrganizationContractBillingRateUnitMultiplier> GetCRUDDAORepository()
        {
            return _context.OrganizationContractBillingRateUnitMultiplierRepository;
        }

        public override async Task<ICommandResult> Handle(DeleteOrganizationContractBillingRateUnitMultiplierCommand request, CancellationToken cancellationToken)
        {
            // The result is created up front with the requested id, so both checks can add to it
            // before the handler decides whether to return it.
            var result = new CommandResult(request.Id);
            if (await _context.OrganizationContractBillingRateUnitMultiplierRepository.HasAnyUserGroupAssigned(request.Id))
            {
                result.CommandStatus = ResultStatus.Conflict;
                result.AddErrorMessage("", _localizer["The billing unit multiplier cannot be deleted because it is assigned to one or more user groups."].Value);
            }
            // This check runs even after the first one has failed, so both reasons can be reported
            // in a single response.
            if (await _context.OrganizationContractBillingRateUnitMultiplierRepository.HasAnyIssueWorkLogAssigned(request.Id))
            {
                result.CommandStatus = ResultStatus.Conflict;
                result.AddErrorMessage("", _localizer["The billing unit multiplier cannot be deleted because it is assigned to one or more issue work logs."].Value);
            }

            // For example, a multiplier assigned to a user group but to no work logs produces one
            // message and Conflict. The base delete is never called, so nothing is removed.
            if (result.CommandStatus==ResultStatus.Conflict)
            {
                return result;
            }

            // The base delete receives the same request, and its result is returned in place of
            // the one built above.
            return await base.Handle(request, cancellationToken);
        }
    }
}
