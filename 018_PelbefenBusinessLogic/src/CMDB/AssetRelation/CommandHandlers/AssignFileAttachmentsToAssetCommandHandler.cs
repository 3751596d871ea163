/*
 * Links file attachments to an existing asset and writes an asset history entry for each one.
 * After the asset existence check, one loop does three things per attachment ID: it adds a
 * relation, loads the file resource for its Name, and adds a history record under the
 * AssetAttachments attribute. One CommitAsync at the end saves all relations and history records
 * together.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Domain_Assets=Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.CMDB.AssetRelation.CommandHandlers;

/// <summary>
/// Assign document attachments to asset command handler. Handles assing documents attachments to asset through web API.
/// </summary>
public class AssignFileAttachmentsToAssetCommandHandler : CreateCommandHandler<AssignFileAttachmentsToAssetCommand, Domain_Assets.AssetRelation>
{
    /// <summary>
    /// Passed to each AssetHistoryService created in Handle, so history entries carry the calling
    /// user's data.
    /// </summary>
    private readonly ICallingUserService callingUserService;
    /// <summary>
    /// Constructor of AssignFileAttachmentsToAssetCommandHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    public AssignFileAttachmentsToAssetCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }
    /// <inheritdoc />
    protected override ICRUDDAORepository<Domain_Assets.AssetRelation> GetCRUDDAORepository() => _context.AssetRelationRepository;

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(AssignFileAttachmentsToAssetCommand request, CancellationToken cancellationToken)
    {
        var result = new CommandResult(request.AssetId);

        // An unknown asset returns NotFound with an empty message key before anything is added.
        if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
        {
            result.AddErrorMessage("", $"Asset with ID {request.AssetId} does not exist!");
            result.CommandStatus = Utilities.ResultStatus.NotFound;
            return result;
        }

        // Each iteration adds the relation first and then its history entry, and both wait in the
        // context until the commit below. An empty FileAttachmentIds list adds nothing, but the
        // commit still runs.
        foreach (var fileAttachmentId in request.FileAttachmentIds)
        {
            var assetDocumentRelationDO = new Domain.Entities.AssetManagement.Assets.AssetRelation
            {
                Id = Guid.NewGuid(),
                AssetId = request.AssetId,
                FileAttachmentId = fileAttachmentId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(assetDocumentRelationDO);

            // The file resource's Name becomes the displayed value recorded in the history entry.
            var fileResourceDO = _context.FileResourceRepository.Get(fileAttachmentId);

            var assetHistoryService = new AssetHistoryService(_context, callingUserService, null);

            var assetHistoryDO = await assetHistoryService.PrepareAssetHistoryDO(request.AssetId, SystemAttributeCode.AssetAttachments, null, null, fileAttachmentId, fileResourceDO.Name, AttributeChangeType.Create);

            await _context.AssetHistoryRepository.AddAsync(assetHistoryDO);
        }


        // A single commit saves all queued relations and history records at once.
        await _context.CommitAsync();

        return result;
    }
}
