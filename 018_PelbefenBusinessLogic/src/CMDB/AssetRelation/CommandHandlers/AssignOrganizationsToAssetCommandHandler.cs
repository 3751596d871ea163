/*
 * Links organizations to an existing asset under a relation context chosen by system code, logging
 * an asset history entry for each. Handle validates the asset, then checks that each organization
 * exists and is not already linked. It returns NotFound or Conflict at the first failing ID,
 * before anything is added. The relation context is resolved once, after validation, and its ID is
 * shared by every new relation. A second loop adds each relation and its history record, and one
 * CommitAsync saves them all.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetRelation.CommandHandlers;

/// <summary>
/// Assign organizations attachments to asset command handler. Handles assing organizations attachments to asset through web API.
/// </summary>
public class AssignOrganizationsToAssetCommandHandler : CreateCommandHandler<AssignOrganizationsToAssetCommand, Domain.Entities.AssetManagement.Assets.AssetRelation>
{
    /// <summary>
    /// Given to each AssetHistoryService built in Handle so history entries carry the calling
    /// user's data.
    /// </summary>
    private readonly ICallingUserService callingUserService;
    /// <summary>
    /// Constructor of AssignOrganizationsToAssetCommandHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    public AssignOrganizationsToAssetCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }


    /// <inheritdoc />
    protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetRelation> GetCRUDDAORepository() => _context.AssetRelationRepository;

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(AssignOrganizationsToAssetCommand request, CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.AssetId);

        if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
        {
            result.AddErrorMessage("", $"Asset with ID {request.AssetId} does not exist!");
            result.CommandStatus = Utilities.ResultStatus.NotFound;
            return result;
        }
        // All IDs are checked before the adding loop. A failure on the third of three IDs
        // therefore leaves the first two unlinked as well.
        foreach (var organizationId in request.OrganizationIds)
        {
            if (!await _context.OrganizationsRepository.ExistsOrganization(organizationId))
            {
                result.AddErrorMessage("", $"Organization with ID {organizationId} does not exist!");
                result.CommandStatus = Utilities.ResultStatus.NotFound;
                return result;
            }

            if (_context.AssetRelationRepository.ExistsIssueDocumentRelation(request.AssetId, organizationId))
            {
                result.CommandStatus = Utilities.ResultStatus.Conflict;
                result.AddErrorMessage(organizationId.ToString(), $"Organization with ID {organizationId} is already assigned to asset with ID {request.AssetId}!");
                return result;
            }
        }

        // Looked up once, outside the loop, because every relation in this request gets the same
        // context.
        var assetRelationContextDO = await _context.AssetRelationContext.GetBySystemCodeAsync(request.AssetRelationContext);
        var relationContext = assetRelationContextDO.Data.FirstOrDefault();

        foreach (var organizationId in request.OrganizationIds)
        {
            // If no context matches the requested system code, relationContext is null. Each
            // relation is then stored with a null AssetRelationContextId instead of the command
            // failing.
            var assetOrganizationRelationDO = new Domain.Entities.AssetManagement.Assets.AssetRelation
            {
                Id = Guid.NewGuid(),
                AssetId = request.AssetId,
                OrganizationId = organizationId,
                AssetRelationContextId = relationContext?.Id,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(assetOrganizationRelationDO);

            // The organization's Name is the value shown in the history entry, which is recorded
            // under the AssetServiceComapnies attribute code.
            var organizationDO = (await _context.OrganizationsRepository.GetAsync(organizationId)).Data.FirstOrDefault();

            var assetHistoryService = new AssetHistoryService(_context, callingUserService, null);

            var assetHistoryDO = await assetHistoryService.PrepareAssetHistoryDO(request.AssetId, SystemAttributeCode.AssetServiceComapnies, null, null, organizationId, organizationDO.Name, AttributeChangeType.Create);

            await _context.AssetHistoryRepository.AddAsync(assetHistoryDO);
        }

        // One commit covers all relations and history records. An empty OrganizationIds list still
        // reaches it after the context lookup.
        await _context.CommitAsync();

        return result;
    }
}
