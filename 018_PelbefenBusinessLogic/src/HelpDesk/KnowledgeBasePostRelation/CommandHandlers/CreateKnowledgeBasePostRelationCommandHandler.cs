/*
 * Creates a relation from a knowledge base post to a knowledge base and optional category, after
 * two permission checks through DataPermissionService. The caller needs write access to the post
 * and must be allowed to write to the destination knowledge base and category. Either failure, or
 * a missing post id, returns Forbidden before the base create handler runs. The base handler works
 * on the post relation repository supplied here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.CommandHandlers
{
    public class CreateKnowledgeBasePostRelationCommandHandler  : CreateCommandHandler<CreateKnowledgeBasePostRelationCommand, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        private readonly DataPermissionService dataPermissionService;

        public CreateKnowledgeBasePostRelationCommandHandler(DAOContext context, IMapper mapper,
                                                             DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        public override async Task<ICommandResult> Handle(CreateKnowledgeBasePostRelationCommand request,
                                                          CancellationToken cancellationToken)
        {
            // Caller must be able to write to the parent post.
            if (!request.KnowledgeBasePostId.HasValue ||
                !await dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost,
                    request.KnowledgeBasePostId.Value, AccessLevel.Write))
                return new BusinessLogic.Common.Commands.CommandResult(Utilities.ResultStatus.Forbidden);

            // Destination tree: KB and (optional) category must be writable by
            // the caller.
            if (!await dataPermissionService.CanWriteKnowledgeBaseDestinationAsync(
                    request.KnowledgeBaseId, request.KnowledgeBaseCategoryId))
                return new BusinessLogic.Common.Commands.CommandResult(Utilities.ResultStatus.Forbidden);

            // Reached only when both checks pass; the creation itself and its result come from the
            // base create handler.
            return await base.Handle(request, cancellationToken);
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }
    }
}
