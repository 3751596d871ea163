/*
 * Adds comments to help desk issues, then writes history entries, runs the comment-added rules and
 * rebinds SLAs. The params-based AddComment first sends the same comment to a Problem issue's open
 * sub-issues. It then fills in placeholders and builds the entity in CreateComment, and persists
 * it through the entity-based AddComment. AddCommentWithSetStatus follows the same path but saves
 * a status change in the same commit and adds a status history entry.
 * AddCommentIfRequiredWithStatusAttributeRemove turns an attribute-edit payload into one of these
 * two calls and strips the entries it used from the caller's lists. All steps share one DAOContext
 * and save in two commits: first the comment, then its history.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    using IssueComment = Pelbefen.Domain.Entities.HelpDdesk.IssueComment;
    /// <summary>
    /// Each instance is bound to one issue id; sub-issue cascades create a new instance per
    /// sub-issue and hand it the same context.
    /// </summary>
    public class IssueCommentService
    {
        /// <summary>
        /// Every repository call and commit goes through this context, including those made by the
        /// sub-issue instances created in the cascades.
        /// </summary>
        private DAOContext context;

        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Resolved from the provider as ILogger&lt;RulesInvoker&gt;; it is used only to log
        /// failures of sub-issue comments.
        /// </summary>
        private readonly ILogger<RulesInvoker> logger;
        /// <summary>
        /// Target of every comment, status edit, last-comment update and history entry made by this
        /// instance.
        /// </summary>
        private Guid issueId;
        /// <summary>
        /// These three ids are set only by the second constructor and are passed into every history
        /// entry built in CreateIssueCommentHistory; otherwise they stay null.
        /// </summary>
        Guid? _ruleId;
        Guid? _actionId;
        Guid? _workflowNodeId;

        #region Constructors
        /// <summary>
        /// Leaves the rule, action and workflow node ids null; the sub-issue cascades use this
        /// constructor, so sub-issue history entries carry none of those ids.
        /// </summary>
        public IssueCommentService(
            Guid issueId,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            this.logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
            this.serviceProvider = serviceProvider;
            this.issueId = issueId;
        }
        /// <summary>
        /// Chains to the basic constructor, then stores the optional ids that tag history entries.
        /// </summary>
        public IssueCommentService(
            Guid issueId,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            Guid? ruleId = null,
            Guid? actionId = null,
            Guid? workflowNodeId = null
            ) : this(issueId,context,callingUserService,serviceProvider)
        {
            _ruleId = ruleId;
            _actionId = actionId;
            _workflowNodeId = workflowNodeId;
        }
        #endregion

        #region AddComment

        /// <summary>
        /// Adds a comment to an issue based on the provided parameters.
        /// </summary>
        /// <param name="_params">The parameters for the issue comment action.</param>
        /// <param name="issueTypeId">The ID of the issue type.</param>
        /// <returns>The added issue comment.</returns>
        public async Task<IssueComment> AddComment(
            AddCommentToIssueActionParams _params,
            Guid? issueTypeId
            )
        {
            // Sub-issues are handled before the parent comment is built; each runs its own full
            // pipeline, including rules and SLA binding, and its failures are only logged.
            await AddCommentToSubIssuesIfProblemType(_params, issueTypeId);
            AddCommentToIssueAction issueActionCommentAction = new AddCommentToIssueAction(this.issueId, _params, context, serviceProvider);
           
            // Placeholder replacement uses the context's user language; the returned params
            // replace _params from here on.
            var r = await issueActionCommentAction.ReplacePlaceholderFields(_params, context.UserLanguage);

            // The second pass fills placeholders tied to the currently logged user, and only when
            // a calling user service exists.
            if (callingUserService != null) r.Contents = await issueActionCommentAction.ReplaceTextPlaceholderFields_CurrentlyLogged(r.Contents, callingUserService);

            // CreateComment also stages the issue's last-comment date and author, so the commit
            // below saves them together with the comment.
            IssueComment comment = await CreateComment(r);

            return await AddComment(comment);
        }

        /// <summary>
        /// Returns null when the first commit reports zero updated rows; in that case no history is
        /// written, no rules run and no SLA binding happens.
        /// </summary>
        public async Task<IssueComment> AddComment(IssueComment comment)
        {
            await context.IssueCommentRepository.AddAsync(comment);
            var updatedRows = await context.CommitAsync();

            if (updatedRows != 0)
            {
                // History is built only after the comment is saved: one entry for the comment text
                // plus one per attachment.
                List<IssueHistory> list = await CreateIssueCommentHistory(comment);
                foreach (var issueHistory in list)
                {
                    await context.IssueHistoryRepository.AddAsync(issueHistory);
                }
                // Second commit, for the history entries only.
                await context.CommitAsync();
                // The issue is loaded after both commits so the rules invoker and SLA binder work
                // on the stored entity.
                DataAccessResult<Domain.Entities.HelpDdesk.Issue> issues = await context.IssueRepository.GetAsync(issueId);
                Domain.Entities.HelpDdesk.Issue? issue = issues.Data.FirstOrDefault();
                /* RULES INVOKER */
                RulesInvoker invoker = new RulesInvoker(EventType.AddedCommnetToIssue, issue, this.context, serviceProvider);
                await invoker.Invoke();
                SLABinder binder = new SLABinder(issue.Id, this.context, this.callingUserService,this.serviceProvider);
                await binder.Bind();

                return comment;
            }

            return null;
        }
        /// <summary>
        /// Adds a comment to the issue with the specified status ID and issue type ID.
        /// </summary>
        /// <param name="_params">The parameters for adding the comment to the issue.</param>
        /// <param name="issueStatusId">The ID of the issue status.</param>
        /// <param name="issueTypeId">The ID of the issue type.</param>
        /// <returns>The added issue comment.</returns>
        public async Task<IssueComment> AddCommentWithSetStatus(AddCommentToIssueActionParams _params, Guid? issueStatusId, Guid? issueTypeId)
        {
            // The same issueStatusId goes to each sub-issue call, so each sub-issue's status
            // history uses it as the old status.
            await AddCommentToSubIssuesWithSetStatusIfProblemType(_params, issueStatusId, issueTypeId);
            AddCommentToIssueAction issueActionCommentAction = new AddCommentToIssueAction(this.issueId, _params, context, serviceProvider);

            var r = await issueActionCommentAction.ReplacePlaceholderFields(_params, context.UserLanguage);

            if (callingUserService != null) r.Contents = await issueActionCommentAction.ReplaceTextPlaceholderFields_CurrentlyLogged(r.Contents, callingUserService);
            
            IssueComment comment = await CreateComment(r);

            await context.IssueCommentRepository.AddAsync(comment);
            // The status edit is staged next to the comment, so a single commit saves both.
            await context.IssueRepository.EditIssueStatus(this.issueId, _params.IssueStatusId);

            var updatedRows = await context.CommitAsync();

            if (updatedRows != 0)
            {

                // The old status comes from the argument and the new one from the params; a null
                // id gives an empty name.
                IssueHistory statusHistory = await CreateIssueStatusHistory(issueStatusId, _params.IssueStatusId);
                await context.IssueHistoryRepository.AddAsync(statusHistory);

                foreach (var issueHistory in await CreateIssueCommentHistory(comment))
                {
                    await context.IssueHistoryRepository.AddAsync(issueHistory);
                }

                // Commits the status entry together with the comment and attachment entries.
                await context.CommitAsync();

                DataAccessResult<Domain.Entities.HelpDdesk.Issue> issues = await context.IssueRepository.GetAsync(issueId);
                Domain.Entities.HelpDdesk.Issue? issue = issues.Data.FirstOrDefault();

                /* RULES INVOKER */
                RulesInvoker issueCommentInvoker = new RulesInvoker(EventType.AddedCommnetToIssue, issue, this.context, serviceProvider);
                await issueCommentInvoker.Invoke();
                // The issue is read again after the rules ran, so the status update and the SLA
                // binding use that reloaded entity.
                issues = await context.IssueRepository.GetAsync(issueId);
                issue = issues.Data.FirstOrDefault();

                // The status-update handling runs after the comment rules and before SLA binding.
                await RulesInvokerHelper.UpdatedIssueStatus(issue.Id, this.context, this.serviceProvider);
                SLABinder binder = new SLABinder(issue.Id, this.context, this.callingUserService, this.serviceProvider);
                await binder.Bind();



                return comment;
            }

            return null;
        }

        /// <summary>
        /// Adds a comment to an issue if required, with the attribute status removed.
        /// </summary>
        /// <param name="issue">The issue to which the comment will be added.</param>
        /// <param name="attributeValueList">The list of attribute values.</param>
        /// <param name="issueAttributes">The list of attribute definitions for the issue.</param>
        /// <returns>The ID of the added comment, or null if no comment was added.</returns>
        public async Task<Guid?> AddCommentIfRequiredWithStatusAttributeRemove(Domain.Entities.HelpDdesk.Issue issue,List<AttributeValueForManipulationDto> attributeValueList, List<AttributeDefinition> issueAttributes, Guid? priorityId = null)
        {
            Guid? result = null;
            // Picks the first value whose attribute definition has the IssueComment system code; a
            // null attributeValueList gives null here and the method returns null.
            AttributeValueForManipulationDto commentAttribute = attributeValueList?.FirstOrDefault(x => issueAttributes.Any(a => a.Id == x.AttributeId && a.SystemAttributeCode == SystemAttributeCode.IssueComment));

            // Empty comment text means nothing is added and both lists stay unchanged.
            if (commentAttribute != null && !string.IsNullOrEmpty(commentAttribute.FormattedTextValue))
            {           
                
                // Either the normal status or the close status attribute makes this a
                // status-setting comment.
                AttributeValueForManipulationDto issueStatusAttribute = attributeValueList?.FirstOrDefault(x => issueAttributes.Any(a => a.Id == x.AttributeId && (a.SystemAttributeCode == SystemAttributeCode.IssueStatus || a.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus)));

                List<IssueCommentAttachment> attachmentList = new List<IssueCommentAttachment>();

                // IdValueList holds file resource ids; each becomes an attachment, marked as
                // content attachment when the stored file name starts with "issueAtt".
                foreach (var fileIdentifier in commentAttribute.IdValueList ?? new List<Guid>())
                {
                    IssueCommentAttachment attachmentToAdd = new IssueCommentAttachment()
                    {
                        FileResourceId = fileIdentifier,
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        ContentAttachment = ((await context.FileResourceRepository.GetFileResourceName(fileIdentifier)).StartsWith("issueAtt") ? true : false)
                    };
                    attachmentList.Add(attachmentToAdd);
                }

                // The author is the calling user, BitValue gives the internal flag (false when
                // null) and IdValue gives the comment type.
                AddCommentToIssueActionParams paramsDTO = new AddCommentToIssueActionParams()
                {
                    Contents = commentAttribute.FormattedTextValue,
                    PersonId = callingUserService.UserId,
                    IsInternalEntry = commentAttribute.BitValue ?? false,
                    Attachments = attachmentList,
                    IssuePriorityId = priorityId,
                    IssueCommentTypeId = commentAttribute.IdValue
                };

                //dont check access rights, issue type should be checked in add attribute change, not in setting attributes up
                if (issueStatusAttribute == null)
                {
                    // The id is null when the commit saved nothing.
                    result = (await AddComment(paramsDTO, issue.IssueTypeId))?.Id;
                }
                else
                {
                    paramsDTO.IssueStatusId = issueStatusAttribute.IdValue;

                    // The issue's current status is passed as the old status for the history
                    // entry.
                    result = (await AddCommentWithSetStatus(paramsDTO, issue.IssueStatusId, issue.IssueTypeId))?.Id;

                    // The caller's issue gets the new status, its pending status changes are
                    // dropped and the status attribute is removed from the list, so that status
                    // change is taken as applied here.
                    issue.IssueStatusId = issueStatusAttribute.IdValue;
                    issue.Changes.RemoveAll(x => x.SystemAttributeCode == SystemAttributeCode.IssueStatus || x.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus);
                    attributeValueList.Remove(issueStatusAttribute);
                }

                // The comment attribute is removed in both branches.
                attributeValueList.Remove(commentAttribute);

            }
            return result;
        }

        /// <summary>
        /// Creates a new issue comment based on the provided parameters.
        /// </summary>
        /// <param name="_params">The parameters for creating the issue comment.</param>
        /// <returns>The created issue comment.</returns>
        private async Task<IssueComment> CreateComment(AddCommentToIssueActionParams _params)
        {
            // Builds the entity without adding it to a repository; the caller saves it.
            IssueComment comment = new IssueComment();

            comment.Id = Guid.NewGuid();

            // CreatedDate uses local time and is also the value written as the issue's last
            // comment date.
            comment.CreatedDate = DateTime.Now;
            comment.Content = _params.Contents;
            comment.IssueId = this.issueId;
            comment.DralaDexId = context.DralaDexId;


            comment.IsInternalEntry = _params.IsInternalEntry;
            comment.IssueStatusId = _params.IssueStatusId;
            comment.IssueCommentTypeId = _params.IssueCommentTypeId;
            comment.IssuePriorityId = _params.IssuePriorityId;
            comment.RecipientMails = _params.RecipientMails;
            comment.RecipientMailsCc = _params.RecipientMailsCc;
            comment.RecipientMailsBcc = _params.RecipientMailsBcc;
            comment.RecipientMailSubject = _params.RecipientMailSubject;

            // An empty JiraCommentId leaves the entity's own default in place.
            if (!string.IsNullOrEmpty(_params.JiraCommentId))
            {
                comment.JiraCommentId = _params.JiraCommentId;
            }


            // Identity resolution order: PersonId's identity first, then Author when it parses as
            // a Guid, then the calling user only when there is neither an author email nor an
            // identity. Example: an Author that is a Guid string sets UserIdentityId and is also
            // stored as AuthorEmail.
            var userIdentityId = (Guid?)null;

            if (_params.PersonId != null)
                userIdentityId = await context.PersonDAORepository.GetPersonUserIdentityId(_params.PersonId.Value);

            // if Author is not empty and is valid guid, use it as userIdentityId
            if (!string.IsNullOrEmpty(_params.Author) && _params.Author.IsGuid())
                userIdentityId = new Guid(_params.Author);

            comment.UserIdentityId = userIdentityId;

            comment.AuthorEmail = !string.IsNullOrEmpty(_params.Author) ? _params.Author : null;

            if (string.IsNullOrEmpty(comment.AuthorEmail) && comment.UserIdentityId == null)
                comment.UserIdentityId = callingUserService?.IdentityId;

            // prepare attachments (valid data)
            if (_params.Attachments != null)
            {
                // Each comment gets its own copies of the attachments, so the same params can be
                // reused for every sub-issue comment on a problem issue.
                comment.Attachments = _params.Attachments.Select(x => new IssueCommentAttachment()
                {
                    Id = Guid.NewGuid(),
                    FileResourceId = x.FileResourceId,
                    FileResource = x.FileResource,
                    DralaDexId = x.DralaDexId,
                    ContentAttachment = x.ContentAttachment
                }).ToList();
                // Links each copied attachment to this comment's id.
                comment.Attachments.ForEach(x => x.IssueCommentId = comment.Id);
            }

            // Update issue LastCommentDate & LastCommentBy columns
            await context.IssueRepository.EditIssueLastComment(this.issueId, comment.UserIdentityId, comment.CreatedDate);

            return comment;
        }

        /// <summary>
        /// Adds a comment to sub-issues if the issue type is "Problem".
        /// </summary>
        /// <param name="_params">The parameters for adding the comment.</param>
        /// <param name="issueTypeId">The ID of the issue type.</param>
        private async Task AddCommentToSubIssuesIfProblemType(AddCommentToIssueActionParams _params, Guid? issueTypeId)
        {
            // The cascade happens only when the given type id equals the Problem type id from the
            // system code.
            var issueTypeIdProblem = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Problem);
            if (issueTypeId == issueTypeIdProblem)
            {
                // Only open sub-issues are included; each sub-issue's own type is looked up, so a
                // Problem sub-issue sends the comment on to its own open sub-issues.
                var subIssueIds = await context.IssueRepository.GetAllOpenedSubIssueIds(this.issueId);
                foreach (var subIssueId in subIssueIds)
                {
                    var issueCommentService = new IssueCommentService(subIssueId, context, callingUserService, serviceProvider);
                    try
                    {
                        issueTypeId = await context.IssueRepository.GetIssueTypeId(subIssueId);

                        await issueCommentService.AddComment(_params, issueTypeId);
                    }
                    catch (Exception e)
                    {
                        // Only the exception message is logged, and the loop goes on to the next
                        // sub-issue.
                        logger.LogError(e.Message);
                    }
                }
            }

        }
        /// <summary>
        /// Adds a comment with setting the status to sub-issues if the issue type is "Problem".
        /// </summary>
        /// <param name="_params">The parameters for adding the comment to the issue.</param>
        /// <param name="issueStatusId">The ID of the issue status.</param>
        /// <param name="issueTypeId">The ID of the issue type.</param>
        private async Task AddCommentToSubIssuesWithSetStatusIfProblemType(AddCommentToIssueActionParams _params, Guid? issueStatusId, Guid? issueTypeId)
        {
            // Same cascade as the plain comment version, but each sub-issue also gets the status
            // from the params.
            var issueTypeIdProblem = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Problem);
            if (issueTypeId == issueTypeIdProblem)
            {
                var subIssueIds = await context.IssueRepository.GetAllOpenedSubIssueIds(this.issueId);
                foreach (var subIssueId in subIssueIds)
                {
                    var issueCommentService = new IssueCommentService(subIssueId, context, callingUserService, serviceProvider);
                    try
                    {
                        issueTypeId = await context.IssueRepository.GetIssueTypeId(subIssueId);
                        await issueCommentService.AddCommentWithSetStatus(_params, issueStatusId, issueTypeId);
                    }
                    catch (Exception e)
                    {
                        logger.LogError(e.Message);
                    }
                }
            }

        }
        #endregion

        #region History

        /// <summary>
        /// Creates an issue history entry for a change in issue status.
        /// </summary>
        /// <param name="oldStatusId">The ID of the old issue status.</param>
        /// <param name="newStatusId">The ID of the new issue status.</param>
        /// <returns>An <see cref="IssueHistory"/> object representing the issue history entry.</returns>
        private async Task<IssueHistory> CreateIssueStatusHistory(Guid? oldStatusId, Guid? newStatusId)
        {
            // A missing status id gives an empty name instead of a lookup.
            var oldStatusName = oldStatusId.HasValue ? await context.IssueStatusRepository.GetIssueStatusName(oldStatusId.Value) : "";
            var newStatusName = newStatusId.HasValue ? await context.IssueStatusRepository.GetIssueStatusName(newStatusId.Value) : "";

            var historyService = new IssueHistoryService(context, callingUserService);
            // Recorded as an update of the IssueStatus system attribute.
            return await historyService.PrepareIssueHistoryDO(this.issueId, SystemAttributeCode.IssueStatus, oldStatusId, oldStatusName, newStatusId, newStatusName, AttributeChangeType.Update);
        }
        /// <summary>
        /// Creates an issue history entry for a comment and its attachments.
        /// </summary>
        /// <param name="c">The issue comment.</param>
        /// <returns>A list of issue history entries.</returns>
        private async Task<List<IssueHistory>> CreateIssueCommentHistory(IssueComment c)
        {
            // The comment entry stores the plain-text content as its new value; each attachment
            // entry stores its file resource id and file name.
            var result = new List<IssueHistory>();
            var historyService = new IssueHistoryService(context, callingUserService);

            result.Add(
                await historyService.PrepareIssueHistoryDO(
                this.issueId, SystemAttributeCode.IssueComment, null, null, null, c.ContentPlainText, AttributeChangeType.Create, actionId: _actionId, ruleId: _ruleId, workflowNodeId: _workflowNodeId,userIdentityId: c.UserIdentityId)
                );

            foreach (var a in c.Attachments)
            {
                string name = await context.FileResourceRepository.GetFileResourceName(a.FileResourceId);
                result.Add(
                    await historyService.PrepareIssueHistoryDO(
                    this.issueId, SystemAttributeCode.IssueAttachments, null, null, a.FileResourceId, name, AttributeChangeType.Create, actionId: _actionId, ruleId: _ruleId, workflowNodeId: _workflowNodeId, userIdentityId: c.UserIdentityId)
                    );
            }

            return result;
        }
        #endregion
    }
}
