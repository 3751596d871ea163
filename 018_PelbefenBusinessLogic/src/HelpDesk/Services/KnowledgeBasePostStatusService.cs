/*
 * Changes the status of a knowledge base post and saves it through DAOContext. The post can have
 * its status record set directly, be published, scheduled or archived. State lives in instance
 * fields, set by the constructors or by UpdateAsync(Guid, EKnowledgeBasePostStatus), and the
 * parameterless methods read them. Publishing a post that has a ParentId copies its dates,
 * version, localized texts, tags and audience groups onto the parent post. The publish rules then
 * run for that parent. Status updates, publishing and archiving invoke rules only after a commit
 * that saved changes, while scheduling invokes none.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    using KnowledgeBasePost = Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost;
    public class KnowledgeBasePostStatusService
    {
        private readonly DAOContext _context;
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// An explicit status record id; UpdateAsync replaces it whenever _systemStatusCode is set.
        /// </summary>
        private Guid? _statusId;
        private Guid _postId;
        /// <summary>
        /// When set, this takes precedence over _statusId because UpdateAsync resolves it to an id
        /// first.
        /// </summary>
        private EKnowledgeBasePostStatus? _systemStatusCode;

        public KnowledgeBasePostStatusService(Guid postId, Guid? statusId, DAOContext context,
            ICallingUserService callingUserService, IServiceProvider serviceProvider)
        {
            this._postId = postId;
            this._context = context;
            this._callingUserService = callingUserService;
            this._serviceProvider = serviceProvider;
            this._statusId = statusId;
        }

        public KnowledgeBasePostStatusService(Guid postId, EKnowledgeBasePostStatus systemStatusCode, DAOContext context,
            ICallingUserService callingUserService, IServiceProvider serviceProvider)
            : this(postId, null, context, callingUserService, serviceProvider)
        {
            this._systemStatusCode = systemStatusCode;
        }

        /// <summary>
        /// This constructor sets no post id or status, so the post and status arrive through
        /// UpdateAsync(Guid, EKnowledgeBasePostStatus).
        /// </summary>
        public KnowledgeBasePostStatusService(DAOContext context, IServiceProvider serviceProvider)
        {
            this._context = context;
            this._serviceProvider = serviceProvider;
        }

        /// <summary>
        /// A system code is turned into a status id first. With no resulting id, no post is loaded
        /// and nothing is saved. With no matching post, nothing changes either.
        /// </summary>
        public async Task UpdateAsync()
        {
            KnowledgeBasePost? post = null;

            if (_systemStatusCode.HasValue)
            {
                _statusId = await _context.KnowledgeBasePostStatusRepository.GetIdBySystemCodeAsync(_systemStatusCode.Value);
            }

            if (_statusId.HasValue)
            {
                var postResult = await _context.KnowledgeBasePostRepository.GetAsync(_postId);
                post = postResult.Data.FirstOrDefault();
            }

            if (post != null)
            {
                post.PostStatusId = this._statusId;
                await _context.KnowledgeBasePostRepository.EditAsync(post);
                if (await _context.CommitAsync() > 0)
                {
                    // The rules receive a new object carrying only the post id, not the edited
                    // post.
                    await new RulesInvoker(EventType.KnowledgeBasePostStatusUpdate, new KnowledgeBasePost
                    {
                        Id = this._postId,
                    }, _context, serviceProvider: this._serviceProvider).Invoke();
                }
            }
        }

        /// <summary>
        /// These fields stay set on the instance, so later parameterless calls act on this post and
        /// code.
        /// </summary>
        public async Task UpdateAsync(Guid postId, EKnowledgeBasePostStatus systemStatusCode)
        {
            this._postId = postId;
            this._systemStatusCode = systemStatusCode;
            await UpdateAsync();
        }

        /// <summary>
        /// The title, body and summary entries are loaded with the post so that, for a child post,
        /// UpdateParentArticle can copy them. A null publish date means now, and a null expiration
        /// date keeps the stored one.
        /// </summary>
        public async Task PublishAsync(DateTime? publishDate, DateTime? expirationDate)
        {
            DataQuery dataQuery = new DataQuery()
                     .AddWith("Title.Entries")
                     .AddWith("Body.Entries")
                     .AddWith("Summary.Entries");

            _systemStatusCode = EKnowledgeBasePostStatus.Published;
            var postResult = await _context.KnowledgeBasePostRepository.GetAsync(_postId, dataQuery);
            var post = postResult.Data.FirstOrDefault();

            // Only a post without a parent is refused when it is already published; a child post
            // can be published again.
            if (post.ParentId == null && await _context.KnowledgeBasePostRepository.IsPublished(this._postId))
            {
                throw new Exception("Knowledgebase post has already been published!");
            }

            post.LastAuthorId = _callingUserService.UserId;
            post.PublishDate = publishDate.HasValue ? publishDate.Value : DateTime.Now;
            post.ExpirationDate = expirationDate ?? post.ExpirationDate;
            post.Status = EKnowledgeBasePostStatus.Published;
            post.UpdatedDate = DateTime.Now;

            await _context.KnowledgeBasePostRepository.EditAsync(post);

            if (post.ParentId != null)
            {
                // UpdateParentArticle commits the parent's cleared tags and groups itself. The new
                // tag and group rows it adds are saved by the commit that follows.
                KnowledgeBasePost parentPost = await UpdateParentArticle(post, post.ParentId.Value);

                if (await _context.CommitAsync() != 0)
                {
                    // For a child post, the rules run on the parent, which now carries the child's
                    // content.
                    await new RulesInvoker(EventType.PublishedKnowledgeBasePost, parentPost, _context, serviceProvider: _serviceProvider).Invoke();
                }
            }
            else
            {
                if (await _context.CommitAsync() != 0)
                {
                    await new RulesInvoker(EventType.PublishedKnowledgeBasePost, post, _context, serviceProvider: _serviceProvider).Invoke();
                }
            }
        }

        /// <summary>
        /// Overwrites the parent with the child's author, dates, status, version and localized
        /// texts, then replaces its tags and audience groups with copies of the child's. The parent
        /// must exist, since Data[0] is read without a check.
        /// </summary>
        public async Task<KnowledgeBasePost> UpdateParentArticle(KnowledgeBasePost post, Guid parentId)
        {
            DataQuery dataQuery = new DataQuery()
                    .AddWith("Title.Entries")
                    .AddWith("Body.Entries")
                    .AddWith("Summary.Entries")
                    .AddWith("Tags")
                    .AddWith("EligibleUserConditionalGroups");


            var postResult = await _context.KnowledgeBasePostRepository.GetAsync(new List<Guid>() { parentId }, dataQuery);
            KnowledgeBasePost parentPost = postResult.Data[0];

            //Do not update existing parentPost.ArchiveDate since archived was triggered to version before
            parentPost.LastAuthorId = post.LastAuthorId;
            parentPost.PublishDate = post.PublishDate;
            parentPost.ExpirationDate = post.ExpirationDate;
            parentPost.Status = post.Status;
            parentPost.UpdatedDate = post.UpdatedDate;
            parentPost.Version = post.Version;
            parentPost.Title.Assign(post.Title);
            parentPost.Body.Assign(post.Body);
            parentPost.Summary.Assign(post.Summary);

            //clear old shared tags and audiance groups.
            parentPost.Tags?.Clear();
            parentPost.EligibleUserConditionalGroups?.Clear();

            await _context.KnowledgeBasePostRepository.EditAsync(parentPost);
            // This commit saves the cleared links before the copies are added, so old and new
            // links are never saved together. The copies stay unsaved until the caller commits.
            await _context.CommitAsync();

            //Update shared tags and audiance groups.
            var postTagsResult = await _context.KnowledgeBasePostTag.GetAllForPostAsNoTrackingAsync(post.Id);
            // The child's tags are read without tracking and copied with new ids, so the child
            // keeps its own rows and each copy points to the parent.
            List<KnowledgeBasePostTag>? tags = (from t in postTagsResult.Data
                                                select new KnowledgeBasePostTag
                                                {
                                                    Id = Guid.NewGuid(),
                                                    DralaDexId = _context.DralaDexId,
                                                    KnowledgeBasePostId = parentPost.Id,
                                                    TagId = t.TagId
                                                }).ToList();
            foreach (KnowledgeBasePostTag t in tags)
            {
                await _context.KnowledgeBasePostTag.AddAsync(t);
            }

            var postGroupsResult = await _context.KnowledgeBasePostUserConditionalGroupRepository.GetAllForPostAsNoTrackingAsync(post.Id);
            var userconditionalgroups = (from t in postGroupsResult.Data
                                           select new KnowledgeBasePostUserConditionalGroup
                                           {
                                               Id = Guid.NewGuid(),
                                               KnowledgeBasePostId = parentPost.Id,
                                               UserConditionalGroupId = t.UserConditionalGroupId,
                                           }).ToList();
            foreach (KnowledgeBasePostUserConditionalGroup t in userconditionalgroups)
            {
                await _context.KnowledgeBasePostUserConditionalGroupRepository.AddAsync(t);
            }

            return parentPost;
        }

        /// <summary>
        /// Scheduling sets both Status and PostStatusId, using the Scheduled system code. It
        /// commits but invokes no rules.
        /// </summary>
        public async Task ScheduleAsync(DateTime? publishDate, DateTime? expirationDate)
        {
            _systemStatusCode = EKnowledgeBasePostStatus.Scheduled;

            var postResult = await _context.KnowledgeBasePostRepository.GetAsync(_postId);
            var post = postResult.Data.FirstOrDefault();

            post.LastAuthorId = _callingUserService.UserId;
            post.PublishDate = publishDate.HasValue ? publishDate.Value : DateTime.Now;
            post.ExpirationDate = expirationDate ?? post.ExpirationDate;
            post.Status = EKnowledgeBasePostStatus.Scheduled;
            post.UpdatedDate = DateTime.Now;
            // The id lookup uses _systemStatusCode, which is set to Scheduled above.
            var result = await _context.KnowledgeBasePostStatusRepository.GetIdBySystemCodeAsync(this._systemStatusCode.Value);
            post.PostStatusId = result;
            await _context.KnowledgeBasePostRepository.EditAsync(post);
            await _context.CommitAsync();
        }

        /// <summary>
        /// A post that is already archived throws before anything changes. Otherwise the archive
        /// date is set to now and the rules run on the edited post once the commit saves it.
        /// </summary>
        public async Task ArchiveAsync()
        {
            if (await _context.KnowledgeBasePostRepository.IsArchived(_postId))
            {
                throw new Exception("Knowledgebase post has already been archived!");
            }

            _systemStatusCode = EKnowledgeBasePostStatus.Archived;
            var postResult = await _context.KnowledgeBasePostRepository.GetAsync(_postId);
            var post = postResult.Data.FirstOrDefault();

            post.LastAuthorId = _callingUserService.UserId;
            post.ArchiveDate = DateTime.Now;
            post.Status = EKnowledgeBasePostStatus.Archived;
            post.UpdatedDate = DateTime.Now;

            await _context.KnowledgeBasePostRepository.EditAsync(post);

            if (await _context.CommitAsync() != 0)
            {
                await new RulesInvoker(EventType.ArchivedKnowledgeBasePost, post, _context, serviceProvider: this._serviceProvider).Invoke();
            }
        }
    }
}
