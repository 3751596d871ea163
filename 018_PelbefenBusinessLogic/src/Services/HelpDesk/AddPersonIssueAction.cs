/*
 * Runs as a rule action that creates a help desk issue, either from a stored issue template or
 * from the type, category, subject, description and assignee group in AddPersonIssueActionParams.
 * DoActionAsync chooses the path by whether IssueTemplateId is set and saves the issue through the
 * shared DAOContext. It then completes the issue's auto numbers, raises RegisteredNewIssue and one
 * event for the issue's system type, and binds an SLA last. Every rule invoker and the SLA binder
 * reuse the same context and service provider the action was built with.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System.Security.Claims;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.HelpDesk
{
    /// <summary>
    /// Input for one issue-creating action. When IssueTemplateId is set, the template path reads
    /// only that id and ignores the other fields.
    /// </summary>
    public class AddPersonIssueActionParams
    {
        /// <summary>
        /// A system type code, resolved through GetBySystemTypeCode, rather than the id of an
        /// IssueType row.
        /// </summary>
        public Guid IssueTypeCode { get; set; }
        public Guid? IssueCategoryId { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        public List<Guid> AssigneePersons { get; set; }
        public Guid? AuthorId { get; set; }
        public Guid? IssueTemplateId { get; set; }
        public bool IsQueuable { get; set; }
    }

    public class AddPersonIssueAction : RuleActions.Common.PersonAction, IRuleAction
    {
        private readonly Pelbefen.BusinessLogic.Common.Services.ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly ILogger<RulesInvoker> logger;
        /// <summary>
        /// Stamped as CreatingRuleId on the new issue on both creation paths.
        /// </summary>
        private Guid? ruleId;

        protected AddPersonIssueActionParams _params { get; private set; }

        public bool IsQueuable { get; set; }
        private Guid RuleActionId { get; set; }

        /// <summary>
        /// The person id and context go to the base PersonAction; IsQueuable is copied from the
        /// params so callers can read it on the action itself.
        /// </summary>
        public AddPersonIssueAction(Guid personId, AddPersonIssueActionParams _params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId) : base(personId, context)
        {
            this._params = _params;
            this.IsQueuable = _params.IsQueuable;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
            this.ruleId = ruleId;
            this.RuleActionId = ruleActionId;
        }

        public Task AddToQueueAsync()
        {
            return null;
        }

        /// <summary>
        /// If creation returns null, no auto numbers, rule events or SLA binding happen. Only the
        /// template path can return null.
        /// </summary>
        public async Task DoActionAsync()
        {
            Issue newIssue;
            if (_params.IssueTemplateId != null)
            {
                newIssue = await AddNewIssueFromTemplate();
            }
            else
            {
                newIssue = await AddNewIssue();
            }

            if (newIssue != null)
            {
                // A missing type or category is passed as Guid.Empty through GetValueOrDefault
                // rather than as null.
                await context.IssueRepository.CompleteIssueAutoNumbers(newIssue.Id, newIssue.IssueTypeId.GetValueOrDefault(), newIssue.IssueCategoryId.GetValueOrDefault());

                // The type is loaded again by id because SystemTypeCode decides which
                // type-specific event to raise.
                var issueType = (await context.IssueTypeRepository.GetAsync(newIssue.IssueTypeId.Value)).Data.FirstOrDefault();
                    // RegisteredNewIssue fires for every created issue. At most one type-specific
                    // event follows. A type outside the five checked codes gets only the generic
                    // event.
                    await new RulesInvoker(EventType.RegisteredNewIssue, newIssue, context, serviceProvider).Invoke();

                if( issueType.SystemTypeCode == Shared.IssueTypeCode.Incident)
                {
                    await new RulesInvoker(EventType.RegisteredNewIcident, newIssue, context, serviceProvider).Invoke();
                    }
                else if (issueType.SystemTypeCode == Shared.IssueTypeCode.Task)
                {
                    await new RulesInvoker(EventType.RegisteredNewTask, newIssue, context, serviceProvider).Invoke();
                }
                else if (issueType.SystemTypeCode == Shared.IssueTypeCode.Request)
                {
                    await new RulesInvoker(EventType.RegisteredNewRequest, newIssue, context, serviceProvider).Invoke();
                }
                else if (issueType.SystemTypeCode == Shared.IssueTypeCode.Reservation)
                {
                    await new RulesInvoker(EventType.RegisteredNewReservation, newIssue, context, serviceProvider).Invoke();
                }
                else if (issueType.SystemTypeCode == Shared.IssueTypeCode.Problem)
                {
                    await new RulesInvoker(EventType.RegisteredNewProblem, newIssue, context, serviceProvider).Invoke();
                }

                // Bind SLA
                var sLABinder = new SLABinder(newIssue.Id, context, callingUserService, serviceProvider);
                // Binding runs after all rule invocations for the issue have completed.
                await sLABinder.Bind();
            }
        }

        /// <summary>
        /// Builds the issue from the template, adds it along with its template relations and an
        /// extra relation row, then commits everything once. Returns null when the commit reports
        /// zero changed rows.
        /// </summary>
        private async Task<Issue> AddNewIssueFromTemplate()
        {
            var issueBuilder = new IssueBuilder(context, callingUserService);
            var newIssue = await issueBuilder.BuildFromTemplateAsync(_params.IssueTemplateId.Value);

            newIssue.CreatingRuleId = ruleId;
            await context.IssueRepository.AddAsync(newIssue);

            // The relations come back attached to the built issue, and each one is added to its
            // repository explicitly.
            foreach (var issueRelation in newIssue.IssueRelationIssue)
            {
                await context.IssueRelationRepository.AddAsync(issueRelation);
            }

            // This relation row sets only IssueId and CreatedDate, with a UTC timestamp.
            var author = new IssueRelation();
            author.IssueId = newIssue.Id;
            author.CreatedDate = DateTime.UtcNow;
            await context.IssueRelationRepository.AddAsync(author);

            if (await context.CommitAsync() > 0)
            {
                return newIssue;
            }
            return null;
        }

        /// <summary>
        /// Unlike the template path, this returns the new issue whatever CommitAsync reports. The
        /// communication channel is always the one with the System code.
        /// </summary>
        private async Task<Issue> AddNewIssue()
        {

            var issueType = (await context.IssueTypeRepository.GetBySystemTypeCode(_params.IssueTypeCode)).Data.FirstOrDefault();
            Guid? currentUserId = null;

            var communicationChannel = (await context.CommunicationChanelRepository.GetBySystemCodeAsync(Shared.CommunicationChannelCode.System)).Data.FirstOrDefault();
            var newIssue = new Issue
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IssueTypeId = issueType.Id,
                IssueCategoryId = _params.IssueCategoryId,
                AssigneeGroupId = _params.AssigneeGroupId,
                CreatedDate = DateTime.Now,
                AuthorId = _params.AuthorId.HasValue ? _params.AuthorId : currentUserId,
                CreatingRuleId = ruleId,
                CommunicationChannelId = communicationChannel.Id
            };

            // Subject and description go through the base class's ReplacePlaceholderFields, and
            // the returned values are what is stored.
            var replacedFields = await ReplacePlaceholderFields(new PersonFieldsWithPlaceholders { Subject = _params.Subject, Contents = _params.Description });
            newIssue.Description = replacedFields.Contents;
            newIssue.Subject = replacedFields.Subject;

            // Use IssueBuilder for auto number generation and priority matrix
            var issueBuilder = new IssueBuilder(context, callingUserService);
            // Numbering and the priority matrix run on the in-memory issue before it is added and
            // committed. DoActionAsync calls CompleteIssueAutoNumbers afterwards, once the issue
            // is saved.
            await issueBuilder.GenerateIssueAutoNumber(newIssue);
            await issueBuilder.CheckIssuePriorityMatrix(newIssue);

            await context.IssueRepository.AddAsync(newIssue);
            await context.CommitAsync();

            return newIssue;
        }
    }
}
