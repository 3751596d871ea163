/*
 * Creates CI relation permits that link one parent CI type to each of several child CI types under
 * a single relation type. The parent type and relation type are fetched once. Each child is then
 * loaded and checked for an existing permit before a new one is staged. The whole batch is
 * committed only if no child produced a conflict.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Runtime;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationPermit.CommandHandlers
{
    /// <summary>
    /// Command handler for creating a new <see cref="Domain.Entities.CMDB.Relations.CIRelationPermit"/> entity.
    /// Handles the creation of CI relation permits in the CMDB, including validation and persistence.
    /// </summary>
    public class CreateCIRelationPermitCommandHandler : CreateCommandHandler<CreateCIRelationPermitCommand, Domain.Entities.CMDB.Relations.CIRelationPermit>
    {
        public CreateCIRelationPermitCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// This supplies the base handler's repository, while Handle below calls the permit
        /// repository on the context directly.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationPermit> GetCRUDDAORepository()
        {
            var DAORepository = _context.CIRelationPermitRepository;
            return DAORepository;
        }


        public override async Task<ICommandResult> Handle(CreateCIRelationPermitCommand request, CancellationToken cancellationToken)
        {
            // This result collects a Conflict status and one error message for each child that
            // already has a permit.
            var result = new CommandResult();

            var parentResult = await _context.AssetCITypesRepository.GetAsync(request.ParentCITypeId);
            var parent = parentResult.Data.FirstOrDefault();
            var relationResult = await _context.CIRelationTypesRepository.GetAsync(request.RelationTypeId);
            var relation = relationResult.Data.FirstOrDefault();

            foreach (var childCITypeId in request.ChildCITypeIds)
            {
                var childResult = await _context.AssetCITypesRepository.GetAsync(childCITypeId);
                var child = childResult.Data.FirstOrDefault();
                // The duplicate check is by parent type id, child type id and relation type id,
                // and the names are used only to build the message.
                var exists = await _context.CIRelationPermitRepository.ExistsCIRelationPermit(request.ParentCITypeId, childCITypeId, request.RelationTypeId);
                if (exists == true)
                {
                    result.CommandStatus = Utilities.ResultStatus.Conflict;
                    result.AddErrorMessage($"", $"CI relation permit with name {relation.Name} and parent name {parent.Name} and child name {child.Name} already exists!");
                    // Continuing means the remaining children are still checked, so every
                    // duplicate in the request is reported in one response.
                    continue;
                }

                var model = new Pelbefen.Domain.Entities.CMDB.Relations.CIRelationPermit
                {
                    Id = Guid.NewGuid(),
                    ParentCIType = parent,
                    ChildCIType = child,
                    RelationType = relation
                };
                await _context.CIRelationPermitRepository.AddAsync(model);

            }
            // Any conflict returns before CommitAsync. For children A and B where B already
            // exists, A's permit is staged but not committed by this handler, and the response is
            // Conflict.
            if (result.CommandStatus == Utilities.ResultStatus.Conflict)
            {
                return result;
            }
            // With an empty ChildCITypeIds list the loop never runs, so this commits nothing new
            // and still returns OK.
            await _context.CommitAsync();


            // The success result carries only the status and none of the new permit ids.
            return new CommandResult
            {
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }

}
