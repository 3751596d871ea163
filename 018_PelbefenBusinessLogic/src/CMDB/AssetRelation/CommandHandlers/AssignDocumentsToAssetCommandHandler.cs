/*
 * Links one or more documents to an existing asset and records an asset history entry for each
 * link. Handle first checks that the asset exists, then checks that every document exists and is
 * not already linked. At the first failure it returns NotFound or Conflict, before any relation is
 * added. Only when all IDs pass does a second loop add each relation with its history record. A
 * single CommitAsync at the end saves them together.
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

namespace Pelbefen.BusinessLogic.CMDB.AssetRelation.CommandHandlers;

/// <summary>
/// Assign documenst to asset command handler. Handles assing documents to asset through web API.
/// </summary>
public class AssignDocumentsToAssetCommandHandler : CreateCommandHandler<AssignDocumentsToAssetCommand, Domain.Entities.AssetManagement.Assets.AssetRelation>
{
    /// <summary>
    /// Handed to each AssetHistoryService the handler creates, so history entries are built with
    /// the calling user's data.
    /// </summary>
    private readonly ICallingUserService callingUserService;
    /// <summary>
    /// Constructor of AssignDocumentsToAssetCommandHandler.
    /// </summary>
    /// <param name="context">Global DAO context.</param>
    /// <param name="mapper">Object type mapper.</param>
    /// <param name="callingUserService">Provides useful data about calling user</param>
    public AssignDocumentsToAssetCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
    {
        this.callingUserService = callingUserService;
    }

    /// <inheritdoc />
    protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetRelation> GetCRUDDAORepository() => _context.AssetRelationRepository;

    /// <inheritdoc />
    public override async Task<ICommandResult> Handle(AssignDocumentsToAssetCommand request, CancellationToken cancellationToken)
    {
        // The result carries the asset ID and is returned as is when no check fails.
        var result = new CommandResult(request.AssetId);

        if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
        {
            result.AddErrorMessage("", $"Asset with ID {request.AssetId} does not exist!");
            result.CommandStatus = Utilities.ResultStatus.NotFound;
            return result;
        }
        // Validation has its own loop so that one bad ID stops the command before anything is
        // added. For IDs [A, B] where B is unknown, A passes, B fails, and no relation for A is
        // queued.
        foreach (var documentId in request.DocumentIds)
        {
            if (!await _context.DocumentRepository.ExistsDocument(documentId))
            {
                result.AddErrorMessage("", $"Document with ID {documentId} does not exist!");
                result.CommandStatus = Utilities.ResultStatus.NotFound;
                return result;
            }

            // Unlike the not-found errors, this message is keyed by the document ID, so the caller
            // can tell which entry clashed.
            if (_context.AssetRelationRepository.ExistsIssueDocumentRelation(request.AssetId, documentId))
            {
                result.CommandStatus = Utilities.ResultStatus.Conflict;
                result.AddErrorMessage(documentId.ToString(), $"Document with ID {documentId} is already assigned to asset with ID {request.AssetId}!");
                return result;
            }
        }

        foreach (var documentId in request.DocumentIds)
        {
            var assetDocumentRelationDO = new Domain.Entities.AssetManagement.Assets.AssetRelation
            {
                Id = Guid.NewGuid(),
                AssetId = request.AssetId,
                DocumentId = documentId,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await GetCRUDDAORepository().AddAsync(assetDocumentRelationDO);

            // The document is loaded only so that its Number can be the value shown in the history
            // entry.
            var documentDO = (await _context.DocumentRepository.GetAsync(documentId)).Data.FirstOrDefault();

            var assetHistoryService = new AssetHistoryService(_context, callingUserService, null);

            var assetHistoryDO = await assetHistoryService.PrepareAssetHistoryDO(request.AssetId, SystemAttributeCode.AssetDocuments, null, null, documentId, documentDO.Number, AttributeChangeType.Create);

            await _context.AssetHistoryRepository.AddAsync(assetHistoryDO);
        }

        // One commit covers every relation and history record added above. With an empty
        // DocumentIds list it is still reached, with nothing added by this handler.
        await _context.CommitAsync();

        return result;
    }
}
