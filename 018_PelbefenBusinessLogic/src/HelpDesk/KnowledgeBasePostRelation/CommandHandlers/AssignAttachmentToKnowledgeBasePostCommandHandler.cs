/*
 * Links a knowledge base post to a set of file attachments. It creates one relation row per
 * attachment id, each with a new Guid and the context's DralaDexId. All rows are saved with a
 * single commit, and the result carries the post id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.CommandHandlers
{
    public class AssignAttachmentToKnowledgeBasePostCommandHandler : CreateCommandHandler<AssignAttachmentToKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        public AssignAttachmentToKnowledgeBasePostCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }

        public async override Task<ICommandResult> Handle(AssignAttachmentToKnowledgeBasePostCommand request, CancellationToken cancellationToken)
        {
            // Existing relations are not checked, so an id already linked, or repeated in the
            // list, gets another row. An empty list adds nothing, but the commit still runs and
            // the post id is still returned.
            foreach (var attId in request.FileAttachmentIds)
            {
                var entity = new Domain.Entities.HelpDesk.KnowledgeBasePostRelation
                {
                    Id = Guid.NewGuid(),
                    KnowledgeBasePostId = request.KnowledgeBasePostId,
                    FileAttachmentId = attId,
                    DralaDexId = _context.DralaDexId,
                };

                await GetCRUDDAORepository().AddAsync(entity);
            }

            // One commit after the loop saves every added row together, so a caller never sees
            // only part of the list linked by this handler.
            await _context.CommitAsync();
            return new CommandResult(request.KnowledgeBasePostId);
        }
    }
}
