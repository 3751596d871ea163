/*
 * Removes the link between an asset and a document and records the removal in the asset's history.
 * Both ids are checked first, and a missing asset or document ends the command with NotFound
 * before anything changes. The relation is then looked up and deleted through the AssetRelation
 * repository. A Delete history entry built by AssetHistoryService is added, and one CommitAsync at
 * the end saves the pending work.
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
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;

using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetRelation.CommandHandlers
{
    public class RemoveAssignmentDocumentToAssetCommandHandler : DeleteCommandHandler<RemoveAssignmentDocumentToAssetCommand, Domain.Entities.AssetManagement.Assets.AssetRelation>
    {

        private readonly ICallingUserService callingUserService;

        public RemoveAssignmentDocumentToAssetCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetRelation> GetCRUDDAORepository()
        {
            return _context.AssetRelationRepository;
        }
        public override async Task<ICommandResult> Handle(RemoveAssignmentDocumentToAssetCommand request, CancellationToken cancellationToken)
        {
            // Built with the asset Id up front, so every return below, the error ones included,
            // carries it.
            CommandResult result = new CommandResult(request.AssetId);

            if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
            {
                result.AddErrorMessage("", $"Asset with ID {request.AssetId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;

                return result;
            }
            if (!await _context.DocumentRepository.ExistsDocument(request.DocumentId))
            {
                result.AddErrorMessage("", $"Document with ID {request.DocumentId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;

                return result;
            }

            var r = await _context.AssetRelationRepository.GetAssetDocumentRelation(request.AssetId, request.DocumentId);
            // If the repository returns several matching relations, only the first one is removed.
            var variationToRemove = r.Data.FirstOrDefault();

            if (variationToRemove != null)
            {
                await GetCRUDDAORepository().RemoveAsync(variationToRemove.Id);

                // The document is read after the delete to put its Number into the history record.
                var doc = (await this._context.DocumentRepository.GetAsync(request.DocumentId)).Data.FirstOrDefault();

                // The history entry is filed under the AssetDocuments attribute, with the document
                // Id as the changed value.
                var history = await new AssetHistoryService(_context, callingUserService, null)
                    .PrepareAssetHistoryDO(request.AssetId, SystemAttributeCode.AssetDocuments, request.DocumentId, doc.Number, null, null, changeType: AttributeChangeType.Delete);

                await _context.AssetHistoryRepository.AddAsync(history);
            }
            else
            {
                // When the relation is already gone, an error message is added but the status is
                // left unchanged, and nothing is removed or logged.
                result.AddErrorMessage("", $"Relationship between asset with ID {request.AssetId} and document with ID {request.DocumentId} does not exist anymore!");
            }

            // Runs on both branches; the removal and the history row go to the same commit.
            await _context.CommitAsync();

            return result;
        }
    }
}
