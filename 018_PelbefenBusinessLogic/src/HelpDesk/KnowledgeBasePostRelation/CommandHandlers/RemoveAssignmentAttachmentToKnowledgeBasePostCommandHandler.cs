/*
 * Removes the relation linking a knowledge base post to a file attachment. Handle looks the
 * relation up by post id and attachment id and, when found, removes it by the relation's own id.
 * Otherwise it adds an error message keyed by the post id that names the file. The result always
 * carries the post id, and the context is committed on both paths.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.CommandHandlers
{
    public class RemoveAssignmentAttachmentToKnowledgeBasePostCommandHandler : DeleteCommandHandler<RemoveAssignmentAttachmentToKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        public RemoveAssignmentAttachmentToKnowledgeBasePostCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) {}

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveAssignmentAttachmentToKnowledgeBasePostCommand request, CancellationToken cancellationToken)
        {
            var result = new CommandResult(request.PostId);

            var relation = (await _context.KnowledgeBasePostRelationRepository.GetKnowledgeBasePostFileAttachmentRelation(request.PostId, request.FileAttachmentId)).Data.FirstOrDefault();
            if (relation != null)
            {
                await GetCRUDDAORepository().RemoveAsync(relation.Id);
            }
            else
            {
                var fileEntry = _context.FileResourceRepository.Get(request.FileAttachmentId);
                // A missing relation is reported through an error message rather than an early
                // return, so the commit below still runs.
                result.AddErrorMessage(request.PostId.ToString(), "Relationship between this post and attachment " + fileEntry.Name + " does not exist anymore!");
            }

            await _context.CommitAsync();
            return result;
        }
    }
}
