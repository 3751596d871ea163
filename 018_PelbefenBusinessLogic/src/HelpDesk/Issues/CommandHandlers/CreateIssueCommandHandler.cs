/*
 * Creates a help-desk issue from a command and returns its id, or a failed command result. For
 * reservation-type requests it first checks for booking conflicts. It then builds the issue
 * through IssueBuilder, validates its attribute values, fills reporter and organization data, adds
 * it and stores each of its relation collections. For a non-template issue whose first commit
 * wrote changes, it then fills auto numbers, fires creation rules, binds SLAs and runs workflow
 * automation. The steps share one DAOContext, and a final commit saves the work of all of them
 * before the hub notification and the access-calculation queueing.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Command handler for CreateIssueCommand on top of CreateCommandHandler; the base class
    /// receives the context, mapper and service provider, and this class adds the issue-specific
    /// creation pipeline in AddIssue.
    /// </summary>
    public class CreateIssueCommandHandler : CreateCommandHandler<CreateIssueCommand, Issue>
    {
        private readonly ICallingUserService _callingUserService;
        private readonly PersonAbsenceService _absenceService;
        private readonly IItemChangeHubService _issueHubService;
        private readonly ILogger<RulesInvoker> _logger;
        private readonly IStringLocalizer<CreateIssueCommandHandler> _localizer;

        /// <summary>
        /// Passed to IssueUserAccessService when the new issue is queued for access calculation at
        /// the end of AddIssue.
        /// </summary>
        private readonly ILogger<IssueUserAccessCalculationService> _loggerIssueUserAccessCalculationService;

        public CreateIssueCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider,
            IStringLocalizer<CreateIssueCommandHandler> localizer) : base(context, mapper, serviceProvider)
        {
            // These collaborators are resolved from the service provider instead of being
            // constructor parameters; _callingUserService supplies the UserId and LoginId used for
            // the author, the reporter fallback and the agent lookup.
            _callingUserService = serviceProvider.GetService<ICallingUserService>();
            _absenceService = (PersonAbsenceService)serviceProvider.GetService(typeof(PersonAbsenceService));
            _logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
            _issueHubService = (IItemChangeHubService)serviceProvider.GetService(typeof(IItemChangeHubService));
            _localizer = localizer;
            _loggerIssueUserAccessCalculationService =
                (ILogger<IssueUserAccessCalculationService>)serviceProvider.GetService(
                    typeof(ILogger<IssueUserAccessCalculationService>));
        }

        /// <summary>
        /// Gives the base handler the issue repository as its CRUD repository.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Issue> GetCRUDDAORepository() =>
            _context.IssueRepository;

        /// <summary>
        /// Every outcome is returned as a command result: conflict and validation failures come
        /// back from AddIssue directly, while thrown errors are converted here.
        /// </summary>
        public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(CreateIssueCommand request,
            CancellationToken cancellationToken)
        {
            try
            {
                return await AddIssue(request);
            }
            catch (HttpException httpex)
            {
                // The HResult carried by an HttpException is cast to ResultStatus, so the
                // exception decides the returned status; any other exception becomes
                // InternalServerError with its message.
                return new CommandResult((ResultStatus)httpex.HResult, httpex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// Order matters: the conflict check runs before anything is built, validation runs before
        /// the issue is added, relations are stored after AddAsync, and rules, SLA and workflow run
        /// only after the first commit.
        /// </summary>
        private async Task<CommandResult> AddIssue(CreateIssueCommand request)
        {
            var agentId = await GetAuthorAgentId(request);

            // The lookup can yield null when no issue type carries the reservation system code;
            // the conflict check and the date check both require a non-null value that matches the
            // request's type.
            var reservationTypeId = await _context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Reservation);

            // A conflicting reservation returns Conflict before the builder runs, so nothing is
            // added to the context.
            if (reservationTypeId is not null && reservationTypeId == request.IssueTypeId)
                if (!await HasNoReservationConflictsAsync(request))
                    return new CommandResult(ResultStatus.Conflict, _localizer["There is a conflict with others reservations."].Value);


            // Attribute definitions read with an empty DataQuery are given to the builder together
            // with the raw attribute values from the request.
            var attributeDefinitions = (await _context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new DataQuery()))
                .Data;

            // The author is always the calling user and the communication channel is fixed to
            // System; the agent id comes from the fallback chain in GetAuthorAgentId.
            var issueBuilder = new IssueBuilder(_context, _callingUserService)
                .AddAuthorId(_callingUserService.UserId)
                .AddAuthorAgentId(agentId)
                .AddAuthorIPAddress(request.AuthorIPAddress)
                .AddIssueTypeId(request.IssueTypeId)
                .AddIssueCategory(request.IssueCategoryId)
                .AddMailBoxConfigurationId(request.MailBoxConfigurationId)
                .AddCommunicationChannel(CommunicationChannelCode.System)
                .AddAttributes(request.AttributeValueList)
                .AddAttributeDefinitions(attributeDefinitions)
                .AddExternalKey(request.ExternalKey);

            var issue = await issueBuilder.BuildAsync(request.IsTemplate, true);

            // Validation runs on the built issue against the request's values; a non-empty message
            // returns UnprocessableEntity before the issue is added.
            var errorMessage = await new AttributeService(_context, MHModule.CMDB, Shared.Common.BusinessObjectType.Issue)
                .Validate(issue, request.AttributeValueList);
            if (!string.IsNullOrEmpty(errorMessage))
                return new CommandResult(ResultStatus.UnprocessableEntity, errorMessage);

            //Get SubAttributes for AttributesAssets and AttributesConfigurationItems
            var attributeIds = request.AttributeValueList
                .Where(x => x.IdValueWithAttributesList != null)
                .SelectMany(x => x.IdValueWithAttributesList)
                .SelectMany(x => x.Attributes)
                .Select(x => x.AttributeId).Distinct().ToList();

            // These definitions are handed to every relation update below that also receives the
            // request's attribute values.
            var subAttributes = (await _context.AttributeDefinitionDAORepository.GetAsync(attributeIds, new DataQuery())).Data;

            //If no reporter is specified, then the author is indicated as the person-reporter
            if (issue.ReporterId == Guid.Empty)
                issue.ReporterId = null;
            if (issue.ReporterId == null && String.IsNullOrEmpty(issue.ReporterEmail) && !request.IsTemplate)
                issue.ReporterId = issue.AuthorId;

            // These updates run after the reporter has been settled, so they work on the final
            // ReporterId.
            await issueBuilder.UpdateIssueReporterParams(issue);
            await issueBuilder.UpdateIssueAuthorOrganizationAndOrganizationalStructure(issue);
            await issueBuilder.UpdateIssueServiceRecipientParams(issue);

            // Reservation dates are checked only for reservation-type requests, after the builder
            // has set the attributes.
            if (reservationTypeId is not null && reservationTypeId == request.IssueTypeId)
                await issueBuilder.CheckReservationDates(issue);

            // The issue is added before the relation updates, which all receive issue.Id.
            await _context.IssueRepository.AddAsync(issue);
            var issueRelationService = new IssueRelationService(_context, _callingUserService, serviceProvider);
            // Each relation update is skipped only when its collection is null; an empty
            // collection is still passed on. Most updates get just the related ids.
            if (issue.Documents != null)
                await issueRelationService.UpdateDocuments(issue.Id, issue.Documents.Select(x => x.Id).ToList());

            if (issue.CostCenters != null)
                await issueRelationService.UpdateCostCenters(issue.Id, issue.CostCenters.Select(x => x.Id).ToList());

            if (issue.Products != null)
                await issueRelationService.UpdateProducts(issue.Id, issue.Products.Select(x => x.Id).ToList());

            if (issue.Projects != null)
                await issueRelationService.UpdateProjects(issue.Id, issue.Projects.Select(x => x.Id).ToList());

            if (issue.ServiceCompanies != null)
                await issueRelationService.UpdateServiceCompanies(issue.Id,
                    issue.ServiceCompanies.Select(x => x.Id).ToList());

            if (issue.FileAttachments != null)
                await issueRelationService.UpdateFileAttachments(issue.Id,
                    issue.FileAttachments.Select(x => x.Id).ToList());

            // Attribute-linked relations such as assets also receive the request's attribute
            // values and the sub-attribute definitions collected above.
            if (issue.Assets != null)
                await issueRelationService.UpdateAssets(issue.Id, issue.Assets.Select(x => x.Id).ToList(),
                    request.AttributeValueList, subAttributes);

            if (issue.ConfigurationItems != null)
                await issueRelationService.UpdateConfigurationItems(issue.Id,
                    issue.ConfigurationItems.Select(x => x.Id).ToList(), request.AttributeValueList, subAttributes);

            // The attribute link objects themselves are passed here rather than a list of ids.
            if (issue.AttributesAssets != null)
                await issueRelationService.UpdateAttributesAssets(issue.Id, issue.AttributesAssets,
                    request.AttributeValueList, subAttributes);

            if (issue.AttributesConfigurationItems != null)
                await issueRelationService.UpdateAttributesConfigurationItems(issue.Id, issue.AttributesConfigurationItems,
                    request.AttributeValueList, subAttributes);

            if (issue.AttributesPersons != null)
                await issueRelationService.UpdateAttributesPersons(issue.Id, issue.AttributesPersons);

            if (issue.Issues != null)
                await issueRelationService.UpdateIssues(issue.Id, issue.Issues.Select(x => x.Id).ToList(),
                    request.AttributeValueList, subAttributes);

            if (issue.ChildIssues != null)
                await issueRelationService.UpdateChildIssues(issue.Id, issue.ChildIssues.Select(x => x.Id).ToList(),
                    request.AttributeValueList, subAttributes);

            if (issue.ParentIssues != null)
                await issueRelationService.UpdateParentIssues(issue.Id, issue.ParentIssues.Select(x => x.Id).ToList(),
                    request.AttributeValueList, subAttributes);

            if (issue.AssigneePersons != null)
                await issueRelationService.UpdateAssigneePersons(issue.Id, issue.AssigneePersons.Select(x => x.Id).ToList());

            if (issue.ObserverPersons != null)
                await issueRelationService.UpdateObserverPersons(issue.Id, issue.ObserverPersons.Select(x => x.Id).ToList());

            if (issue.ReporterOrganizationContacts != null)
                await issueRelationService.UpdateReporterOrganizationContacts(issue.Id,
                    issue.ReporterOrganizationContacts.Select(x => x.Id).ToList());

            // Tags are identified by TagId rather than Id.
            if (issue.Tags != null)
                await issueRelationService.UpdateTags(issue.Id, issue.Tags.Select(x => x.TagId).ToList());

            // Content attachments come from the request rather than the built issue and go through
            // the same attachment update with the contentAttachments flag set, after the regular
            // attachments.
            if (request.ContentAttachmentIds != null)
                await issueRelationService.UpdateFileAttachments(issue.Id, request.ContentAttachmentIds, contentAttachments: true);

            if (issue.Organizations != null)
                await issueRelationService.UpdateOrganizations(issue.Id, issue.Organizations.Select(x => x.Id).ToList());

            if (issue.AttributesLocationStructures != null)
                await issueRelationService.UpdateAttributesLocationStructures(issue.Id, issue.AttributesLocationStructures);

            if (issue.AttributesOrganizationalStructures != null)
                await issueRelationService.UpdateAttributesOrganizationalStructures(issue.Id,
                    issue.AttributesOrganizationalStructures);

            if (issue.KnowledgeBasePosts != null)
                await issueRelationService.UpdateAttributesKnowledgeBasePost(issue.Id, issue.KnowledgeBasePosts);

            // Post-creation processing runs only when this commit reports a non-zero result and
            // the issue is not a template; otherwise auto numbers, rules, SLA binding and workflow
            // are all skipped.
            if (await _context.CommitAsync() != 0 && !request.IsTemplate)
            {
                // GetValueOrDefault passes Guid.Empty when the type or category is null.
                await _context.IssueRepository.CompleteIssueAutoNumbers(issue.Id, issue.IssueTypeId.GetValueOrDefault(), issue.IssueCategoryId.GetValueOrDefault());
                // The issue is re-read without tracking after numbering, and that copy is the one
                // handed to the rules, SLA binding and workflow automation.
                var issueResult = await _context.IssueRepository.GetAsNoTrackingAsync(issue.Id);
                var addedIssue = issueResult.Data.FirstOrDefault();
                var incidentTypeId = await _context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Incident);
                var taskTypeId = await _context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Task);
                var requestTypeId = await _context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Request);
                var problemTypeId = await _context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Problem);

                // Executing Rules for creation Hooks
                await new RulesInvoker(EventType.RegisteredNewIssue, addedIssue, _context, serviceProvider)
                    .Invoke(); //Fire business rules processing

                if (addedIssue.IssueTypeId == incidentTypeId)
                    await new RulesInvoker(EventType.RegisteredNewIcident, addedIssue, _context, serviceProvider)
                        .Invoke(); //Fire business rules processing for incident
                else if (issue.IssueTypeId == taskTypeId)
                    await new RulesInvoker(EventType.RegisteredNewTask, addedIssue, _context, serviceProvider)
                        .Invoke(); //Fire business rules processing for task
                else if (issue.IssueTypeId == requestTypeId)
                    await new RulesInvoker(EventType.RegisteredNewRequest, addedIssue, _context, serviceProvider)
                        .Invoke(); //Fire business rules processing for request
                else if (issue.IssueTypeId == reservationTypeId)
                    await new RulesInvoker(EventType.RegisteredNewReservation, addedIssue, _context, serviceProvider).Invoke(); //Fire business rules processing for reservation
                else if (issue.IssueTypeId == problemTypeId)
                    await new RulesInvoker(EventType.RegisteredNewProblem, addedIssue, _context, serviceProvider)
                        .Invoke(); //Fire business rules processing for problem

                // The service-company event fires only when at least one service company is
                // linked.
                if (issue.ServiceCompanies != null && issue.ServiceCompanies.Count > 0)
                    await new RulesInvoker(EventType.AssignedServiceCompanyToIssue, addedIssue, _context, serviceProvider)
                        .Invoke();

                // SLA binding runs after the rules and before workflow assignment, and both
                // receive the shared context.
                await new SLABinder(addedIssue.Id, _context, _callingUserService, serviceProvider).Bind();
                await new WorkflowAutomator(addedIssue, _context, serviceProvider).AssignAndAutomate();
            }

            // This second commit also runs for templates and zero-change commits; it saves
            // whatever the rules, SLA binder and workflow automator changed on the shared context.
            await _context.CommitAsync();
            // The hub is notified with local time.
            await _issueHubService.NotiffyCreatedIssue(DateTime.Now);

            // The issue is queued for user access calculation only after the final commit, and its
            // id becomes the command result.
            await new IssueUserAccessService(_context, _loggerIssueUserAccessCalculationService).AddIssueToQueue(issue.Id);

            return new CommandResult(issue.Id);
        }

        /// <summary>
        /// Builds a conflict query from the reservation attribute values in the request and returns
        /// true when the repository reports no conflicting reservations.
        /// </summary>
        public async Task<bool> HasNoReservationConflictsAsync(CreateIssueCommand request)
        {
            // The all-day, date, start and end attributes are each resolved to a single id by
            // system code, while assets and configuration items are resolved to sets of ids.
            var allDayReservationAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueAllDayReservation);
            var dateReservationAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueReservationDate);
            var startDateReservationAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueReservationFrom);
            var endDateReservationAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueReservationTo);
            var assetsReservatioonAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdsBySystemCode(SystemAttributeCode.IssueAssets);
            var cisReservatioonAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdsBySystemCode(SystemAttributeCode.IssueConfigurationItems);
            // For each field, the first matching value in the request is used. A missing value
            // gives AllDay false, null dates and null asset or configuration-item lists; for
            // assets and configuration items, only the first matching value's IdValueList is
            // taken.
            var queryParams = new GetReservationConflictListQuery
            {
                AllDay = request.AttributeValueList.Where(x => x.AttributeId == allDayReservationAttributeId.Value).FirstOrDefault()?.BitValue ?? false,
                Date = request.AttributeValueList.Where(x => x.AttributeId == dateReservationAttributeId.Value).FirstOrDefault()?.DateTimeValue,
                StartDate = request.AttributeValueList.Where(x => x.AttributeId == startDateReservationAttributeId.Value).FirstOrDefault()?.DateTimeValue,
                EndDate = request.AttributeValueList.Where(x => x.AttributeId == endDateReservationAttributeId.Value).FirstOrDefault()?.DateTimeValue,
                Assets = request.AttributeValueList.Where(x => assetsReservatioonAttributeId.Contains(x.AttributeId)).FirstOrDefault()?.IdValueList.ToList(),
                ConfigurationItems = request.AttributeValueList.Where(x => cisReservatioonAttributeId.Contains(x.AttributeId)).FirstOrDefault()?.IdValueList.ToList()
            };
            var resultConflicts = await _context.IssueRepository.GetReservationConflictAsync(queryParams);

            // For example, two conflicting reservations give a count of 2, so the method returns
            // false and AddIssue answers Conflict.
            return resultConflicts.Data.Count == 0 ? true : false;
        }

        /// <summary>
        /// Tries each source in turn and stops at the first one that returns an id. The order is
        /// the agent mapped from the request's AuthorAgentId, the agent tied to the caller's login,
        /// and the last-seen workstation agent used by the caller. Last comes the last-seen Windows
        /// agent at the author's IP address, tried only when an address is given; null is returned
        /// when none of them match.
        /// </summary>
        public async Task<Guid?> GetAuthorAgentId(CreateIssueCommand request)
        {
            Guid? agentId = null;
            if (request.AuthorAgentId.HasValue)
                agentId = await _context.AgentRepository.GetWindowsAgentIdByITMId(request.AuthorAgentId.Value);
            if (!agentId.HasValue)
                agentId = await _context.AgentRepository.GetAgentIdByUserLoginId(_callingUserService.LoginId);
            if (!agentId.HasValue)
                agentId = await _context.AssetRepository.GetLastSeenWorkstationAgentIdByUsedById(_callingUserService.UserId);
            if (!agentId.HasValue && !String.IsNullOrEmpty(request.AuthorIPAddress))
                agentId = await _context.AgentRepository.GetLastSeenWindowsAgentIdByIPAddress(request.AuthorIPAddress);
            return agentId;
        }
    }
}
