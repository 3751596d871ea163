/*
 * Creates a knowledge base post together with its placement in a knowledge base and category, its
 * attachment links and its tags, then runs the status rules once the data is saved. The caller
 * must first be allowed to write to the target knowledge base and category. If not, nothing is
 * queued and Forbidden is returned. Every new row gets a fresh Guid and the context's DralaDexId,
 * is queued on its repository, and is saved by one CommitAsync call.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.CommandHandlers
{
    using KnowledgeBasePostRelation = Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePostRelation;
    public class CreateKnowledgeBasePostCommandHandler : CreateCommandHandler<CreateKnowledgeBasePostCommand, Domain.Entities.HelpDesk.KnowledgeBasePost>
    {

        public CreateKnowledgeBasePostCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService) : base(context, mapper, serviceProvider)
        {
            this.dataPermissionService = dataPermissionService;
            this.callingUserService = callingUserService;
        }


        private readonly DataPermissionService dataPermissionService;
        private readonly ICallingUserService callingUserService;

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBasePost> GetCRUDDAORepository()
        {
            return _context.KnowledgeBasePostRepository;
        }

        public override async Task<ICommandResult> Handle(CreateKnowledgeBasePostCommand request, CancellationToken cancellationToken)
        {
            // The check comes before any mapping or queuing, so a refused request has no side
            // effects.
            if (!await dataPermissionService.CanWriteKnowledgeBaseDestinationAsync(request.KnowledgeBaseId, request.KnowledgeBaseCategoryId))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            var dao = mapper.Map<Domain.Entities.HelpDesk.KnowledgeBasePost>(request);
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = _context.DralaDexId;
            // Version is "1." followed by the local date as eight digits in year, month, day
            // order. Two posts created on the same day therefore get the same version.
            dao.Version = "1." + DateTime.Now.ToString("yyyyMMdd");
            dao.AuthorId = callingUserService.UserId;
            // Both stamps use local time, each from its own DateTime.Now call.
            dao.CreatedDate =  DateTime.Now;
            dao.UpdatedDate = DateTime.Now;
            dao.PostStatusId = request.PostStatusId;
            // ConvertAll builds one group link per id, and an empty list gives no links. This
            // list, FileAttachmentIds and TagIds must not be null.
            dao.EligibleUserConditionalGroups = request.EligibleUserConditionalGroupIds.ConvertAll(groupId => new KnowledgeBasePostUserConditionalGroup
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                UserConditionalGroupId = groupId
            });
            // This runs before AddAsync, so the count used for the number does not include this
            // post.
            await GeneratePostAutoNumer(dao);

            await GetCRUDDAORepository().AddAsync(dao);

            var relationForm = new KnowledgeBasePostRelation
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                KnowledgeBasePostId = dao.Id,
                KnowledgeBaseId = request.KnowledgeBaseId,
                KnowledgeBaseCategoryId = request.KnowledgeBaseCategoryId
            };
            await _context.KnowledgeBasePostRelationRepository.AddAsync(relationForm);
            // Each attachment gets its own relation row that sets only the post and the
            // attachment, leaving the knowledge base and category unset.
            foreach (var attachmentId in request.FileAttachmentIds)
            {
                var attachmentRelation = new KnowledgeBasePostRelation
                {
                    Id = Guid.NewGuid(),
                    KnowledgeBasePostId = dao.Id,
                    FileAttachmentId = attachmentId,
                    DralaDexId = _context.DralaDexId
                };
                await _context.KnowledgeBasePostRelationRepository.AddAsync(attachmentRelation);
            }


            var tags = request.TagIds.ConvertAll(tagId => new KnowledgeBasePostTag
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                TagId = tagId,
                KnowledgeBasePostId = dao.Id
            });


            foreach (var tag in tags)
            {
                await _context.KnowledgeBasePostTag.AddAsync(tag);
            }
            // Rules run only when the commit reports saved rows. They receive a new post object
            // that carries just the id, not the mapped entity. The id is returned either way.
            if (await _context.CommitAsync() > 0)
            {
                var rulesInvoker = new RulesInvoker(EventType.KnowledgeBasePostStatusUpdate,
                    new Domain.Entities.HelpDesk.KnowledgeBasePost { Id = dao.Id },_context, serviceProvider);
                await rulesInvoker.Invoke();
            }

            return new CommandResult(dao.Id);
        }
        /// <summary>
        /// The number comes from the current total count. With 41 posts stored, the new post
        /// becomes KB0000041. The 0000000 format pads to seven digits and shows every digit once
        /// the count grows past that.
        /// </summary>
        private async Task GeneratePostAutoNumer(Domain.Entities.HelpDesk.KnowledgeBasePost dao)
        {
            var result = await _context.KnowledgeBasePostRepository.GetTotalCount();
            dao.Number = $"KB{result:0000000}";
        }
    }
}
