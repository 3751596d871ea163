/*
 * Updates a knowledge base post relation only when the caller can write both where it leads now
 * and where it will lead. Handle loads the stored relation and requires write access to its
 * current post, then to the post named in the request, then to the destination knowledge base and
 * optional category. A failed check, a missing relation, or a missing post id on either side
 * returns Forbidden; otherwise the base update handler does the work.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.CommandHandlers
{
    public class UpdateKnowledgeBasePostRelationCommandHandler  : UpdateCommandHandler<UpdateKnowledgeBasePostRelationCommand, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        private readonly DataPermissionService dataPermissionService;

        public UpdateKnowledgeBasePostRelationCommandHandler(DAOContext context, IMapper mapper,
                                                             DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        public override async Task<ICommandResult> Handle(UpdateKnowledgeBasePostRelationCommand request,
                                                          CancellationToken cancellationToken)
        {
            // Existing relation must lead to a post the caller can write.
            var existing = (await _context.KnowledgeBasePostRelationRepository.GetAsync(request.Id)).Data.FirstOrDefault();
            // A relation that does not exist returns Forbidden rather than NotFound, because the
            // null-conditional makes it look the same as a missing post id.
            if (existing?.KnowledgeBasePostId == null ||
                !await dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost,
                    existing.KnowledgeBasePostId.Value, AccessLevel.Write))
                return new BusinessLogic.Common.Commands.CommandResult(Utilities.ResultStatus.Forbidden);

            // New target post + destination KB/Category must be writable.
            if (!request.KnowledgeBasePostId.HasValue ||
                !await dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost,
                    request.KnowledgeBasePostId.Value, AccessLevel.Write))
                return new BusinessLogic.Common.Commands.CommandResult(Utilities.ResultStatus.Forbidden);

            // Checked last, so a caller without rights on either post never reaches this query.
            if (!await dataPermissionService.CanWriteKnowledgeBaseDestinationAsync(
                    request.KnowledgeBaseId, request.KnowledgeBaseCategoryId))
                return new BusinessLogic.Common.Commands.CommandResult(Utilities.ResultStatus.Forbidden);

            return await base.Handle(request, cancellationToken);
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }
    }
}
