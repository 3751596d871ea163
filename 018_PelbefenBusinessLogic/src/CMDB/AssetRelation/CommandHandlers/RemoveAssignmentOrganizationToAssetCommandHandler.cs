/*
 * Removes the link between an asset and an organization within a given relation context and logs
 * the removal in the asset's history. The asset and the organization must both exist; otherwise
 * NotFound is returned before any change. The relation is found by asset, organization and
 * AssetRelationContext, then deleted. An AssetHistory Delete entry naming the organization is
 * added, and one CommitAsync at the end saves the pending work.
 */
using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;

using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetRelation.CommandHandlers
{
    public class RemoveAssignmentOrganizationToAssetCommandHandler : DeleteCommandHandler<RemoveAssignmentOrganizationToAssetCommand, Domain.Entities.AssetManagement.Assets.AssetRelation>
    {

        private readonly ICallingUserService callingUserService;

        public RemoveAssignmentOrganizationToAssetCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetRelation> GetCRUDDAORepository()
        {
            return _context.AssetRelationRepository;
        }
        public override async Task<ICommandResult> Handle(RemoveAssignmentOrganizationToAssetCommand request, CancellationToken cancellationToken)
        {
            CommandResult result = new CommandResult(request.AssetId);

            if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
            {
                result.AddErrorMessage("", $"Asset with ID {request.AssetId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;

                return result;
            }
            if (!await _context.OrganizationsRepository.ExistsOrganization(request.OrganizationId))
            {
                result.AddErrorMessage("", $"Organization with ID {request.OrganizationId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;

                return result;
            }

            // The AssetRelationContext from the command narrows the match. The same organization
            // linked to the asset in another context is left alone.
            var r = await _context.AssetRelationRepository.GetAssetOrganizationRelation(request.AssetId, request.OrganizationId, request.AssetRelationContext);
            var variationToRemove = r.Data.FirstOrDefault();

            if (variationToRemove != null)
            {
                await GetCRUDDAORepository().RemoveAsync(variationToRemove.Id);

                // The organization is read again only to take its Name for the history entry.
                var org = (await this._context.OrganizationsRepository.GetAsync(request.OrganizationId)).Data.FirstOrDefault();

                // The entry is filed under the AssetServiceComapnies attribute code, with the
                // organization Id as the changed value.
                var history = await new AssetHistoryService(_context, callingUserService, null)
                    .PrepareAssetHistoryDO(request.AssetId, SystemAttributeCode.AssetServiceComapnies, request.OrganizationId, org.Name, null, null, changeType: AttributeChangeType.Delete);

                await _context.AssetHistoryRepository.AddAsync(history);
            }
            else
            {
                // A missing link yields an error message only; unlike the two existence checks,
                // the status is not set to NotFound.
                result.AddErrorMessage($"", $"Relationship between asset with ID {request.AssetId} and organization with ID {request.OrganizationId} does not exist anymore!");
            }

            // Runs whether or not a relation was removed.
            await _context.CommitAsync();

            return result;
        }
    }
}
