/*
 * Assigns people to a knowledge base post under a relation context, such as contributor, editor or
 * reviewer, after checking that the caller may write to the post. Each person is handled on their
 * own: a relation row is added unless one already exists for that post, context and person. If it
 * exists, an info message naming the context and the person is added to the result instead. The
 * handler commits after each person. When a commit reports saved changes, it raises the rules
 * event that matches the context's system code.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePostRelation.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePostRelation.CommandHandlers
{
    using KnowledgeBasePost = Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost;
    public class AssignPersonsToKnowledgeBasePostCommandHandler : CreateCommandHandler<AssignPersonsToKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePostRelation>
    {
        /// <summary>
        /// Supplies the write-access check on the parent post that runs before anything is added.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;
        public AssignPersonsToKnowledgeBasePostCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService) : base(context, mapper,serviceProvider)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePostRelation> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRelationRepository;
        }

        public async override Task<ICommandResult> Handle(AssignPersonsToKnowledgeBasePostCommand request, CancellationToken cancellationToken)
        {
            // Caller must be able to write to the parent post.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost,
                    request.KnowledgeBasePostId, AccessLevel.Write))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // The result is built before the loop so that info messages for people who are already
            // assigned collect on the same object that is returned.
            var result = new CommandResult(request.KnowledgeBasePostId);
            foreach (var personId in request.PersonIds)
            {
                // A relation counts as a duplicate only when post, context and person all match,
                // so the same person can hold several contexts on one post.
                if (!await _context.KnowledgeBasePostRelationRepository.ExistsPersonRelation(request.KnowledgeBasePostId, request.RelationContextId, personId))
                {
                    var entity = new Domain.Entities.HelpDesk.KnowledgeBasePostRelation
                    {
                        Id = Guid.NewGuid(),
                        KnowledgeBasePostId = request.KnowledgeBasePostId,
                        PersonId = personId,
                        DralaDexId = _context.DralaDexId,
                        KnowledgeBasePostRelationContextId = request.RelationContextId,
                    };

                    await GetCRUDDAORepository().AddAsync(entity);

                }
                else
                {
                    // The context name comes from the first matching context record. It is null
                    // when that record has no name or is not found.
                    string cotextName = (await _context.KnowledgeBasePostRelationContextRepository.GetAsync(request.RelationContextId)).Data.FirstOrDefault()?.Name;
                    var personName = await _context.PersonDAORepository.GetPersonFullName(personId);
                    result.AddInfoMessage(cotextName, personName);
                }

                // Committing inside the loop saves each person's row separately. A nonzero count
                // means something was written, which is what triggers a rules run. For example,
                // three new people give three commits and three rule runs.
                if (await _context.CommitAsync() != 0)
                {
                    // Context system codes other than Contributor, Editor and Reviewer raise no
                    // rules event.
                    var context = (await _context.KnowledgeBasePostRelationContextRepository.GetAsync(request.RelationContextId)).Data.FirstOrDefault();
                    if (context.SystemCode == KnowledgeBasePostPersonRelationContextCode.Contributor)
                    {
                        // The rules invoker receives a post entity that has only its Id set, not
                        // the post loaded from storage.
                        await new RulesInvoker(EventType.AssignedContributorToKnowledgeBasePost,
                        new KnowledgeBasePost { Id = request.KnowledgeBasePostId },
                        _context,
                        serviceProvider).Invoke();
                    }
                    else if (context.SystemCode == KnowledgeBasePostPersonRelationContextCode.Editor)
                    {
                        await new RulesInvoker(EventType.AssignedEditorToKnowledgeBasePost,
                        new KnowledgeBasePost { Id = request.KnowledgeBasePostId },
                        _context,
                        serviceProvider).Invoke();
                    }
                    else if (context.SystemCode == KnowledgeBasePostPersonRelationContextCode.Reviewer)
                    {
                        await new RulesInvoker(EventType.AssignedReviewerToKnowledgeBasePost,
                        new KnowledgeBasePost { Id = request.KnowledgeBasePostId },
                        _context,
                        serviceProvider).Invoke();
                    }
                }
            }
            // Skipped duplicates do not change the outcome: they only add info messages to a
            // result that still carries the post id.
            return result;
        }
    }
}
