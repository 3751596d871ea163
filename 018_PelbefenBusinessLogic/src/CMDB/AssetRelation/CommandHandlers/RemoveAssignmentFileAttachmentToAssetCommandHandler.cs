/*
 * Removes the link between an asset and a file attachment and writes a Delete entry to the asset's
 * history. Only the asset's existence is checked up front. The file resource is read by Id after
 * the relation lookup, to name it in the history entry or in the error when no link exists. All
 * changes are saved by a single CommitAsync at the end.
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
    public class RemoveAssignmentFileAttachmentToAssetCommandHandler : DeleteCommandHandler<RemoveAssignmentFileAttachmentToAssetCommand, Domain.Entities.AssetManagement.Assets.AssetRelation>
    {

        private readonly ICallingUserService callingUserService;

        public RemoveAssignmentFileAttachmentToAssetCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetRelation> GetCRUDDAORepository()
        {
            return _context.AssetRelationRepository;
        }
        public override async Task<ICommandResult> Handle(RemoveAssignmentFileAttachmentToAssetCommand request, CancellationToken cancellationToken)
        {
            CommandResult result = new CommandResult(request.AssetId);

            if (!await _context.AssetRepository.ExistsAsset(request.AssetId))
            {
                result.AddErrorMessage("", $"Asset with ID {request.AssetId} does not exist!");
                result.CommandStatus = ResultStatus.NotFound;

                return result;
            }

            // Looks up the asset-to-attachment relation; only its first row is removed.
            var r = await _context.AssetRelationRepository.GetAssetFileAttachmentRelation(request.AssetId, request.FileAttachmentId);
            var variationToRemove = r.Data.FirstOrDefault();

            if (variationToRemove != null)
            {
                await GetCRUDDAORepository().RemoveAsync(variationToRemove.Id);

                // The file's Name is the value shown in the history record. It is logged under the
                // same AssetDocuments attribute that document links use.
                var file = _context.FileResourceRepository.Get(request.FileAttachmentId);

                var history = await new AssetHistoryService(_context, callingUserService, null)
                    .PrepareAssetHistoryDO(request.AssetId, SystemAttributeCode.AssetDocuments, request.FileAttachmentId, file.Name, null, null, changeType: AttributeChangeType.Delete);

                await _context.AssetHistoryRepository.AddAsync(history);
            }
            else
            {

                // Here the name is read null-safely, so a missing file gives an empty name in the
                // message.
                var file = _context.FileResourceRepository.Get(request.FileAttachmentId);
                // Unlike the asset check, this error is keyed by the asset Id string, and the
                // status is left as it was.
                result.AddErrorMessage(request.AssetId.ToString(), $"Relationship between asset with ID {request.AssetId} and attachment {file?.Name ?? ""} does not exist anymore!");
            }

            // Reached on both branches, so the commit runs even when only an error message was
            // added.
            await _context.CommitAsync();

            return result;
        }
    }
}
