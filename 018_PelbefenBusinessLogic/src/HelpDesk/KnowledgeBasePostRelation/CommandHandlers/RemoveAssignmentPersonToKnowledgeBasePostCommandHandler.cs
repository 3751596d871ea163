/*
 * Removes the relation between a knowledge base post and a person within a given context id, once
 * the caller is confirmed to have write access to the post. The lookup uses post id, context id
 * and person id together, and a found relation is removed by its own id. When nothing matches,
 * nothing is removed and no error is added, so repeating the request returns the same result. The
 * context is committed in both cases.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.CommandHandlers
{
    public class RemoveAssignmentPersonToKnowledgeBasePostCommandHandler : DeleteCommandHandler<RemoveAssignmentPersonToKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        private readonly DataPermissionService dataPermissionService;

        public RemoveAssignmentPersonToKnowledgeBasePostCommandHandler(DAOContext context, IMapper mapper,
                                                                      DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentPersonToKnowledgeBasePostCommand request, CancellationToken cancellationToken)
        {
            // Caller must be able to write to the parent post.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost,
                    request.PostId, AccessLevel.Write))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // Built before the lookup; the post id is the result value whether or not a relation
            // existed.
            var result = new CommandResult(request.PostId);

            var relation = (await _context.KnowledgeBasePostRelationRepository.GetKnowledgeBasePostPersonRelation(request.PostId, request.ContextId, request.PersonId)).Data.FirstOrDefault();
            if (relation != null)
            {
                await GetCRUDDAORepository().RemoveAsync(relation.Id);
            }

            await _context.CommitAsync();
            return result;
        }
    }
}
