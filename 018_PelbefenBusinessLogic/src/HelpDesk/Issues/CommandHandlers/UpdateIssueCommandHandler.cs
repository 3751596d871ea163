/*
 * Applies an update command to an existing help-desk issue and returns a command result carrying a
 * status or the issue id. The handler first rejects the request if the caller lacks write access,
 * the workflow form is canceled, or the issue is confirmed or closed. It then checks reservation
 * conflicts and validates the attribute values, and cleans the HTML in the description. Changed
 * key fields are detected by comparing the stored issue with a scratch issue built from the
 * request. The values are then mapped onto the stored issue, and each relation collection is
 * synchronised while its change records are collected. After committing, it notifies listeners,
 * writes history, runs rules, rebinds SLAs, drives workflow automation and queues an access
 * recalculation; template requests skip history, per-field rules, SLA binding and the priority
 * matrix.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.SLAs;
using Pelbefen.BusinessLogic.Services.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DataQuery = Pelbefen.Utilities.DataQueries.DataQuery;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Update handler for issues. Beyond the base handler's persistence, it coordinates validation,
    /// relation syncing, history, rule invocation and workflow automation around a single issue.
    /// </summary>
    public class UpdateIssueCommandHandler : UpdateCommandHandler<UpdateIssueCommand, Issue>
    {
        private readonly ICallingUserService callingUserService = null;

        private readonly PersonAbsenceService absenceService;
        private readonly IssueHistoryService historyService;
        private readonly ILogger<RulesInvoker> logger;
        private readonly IItemChangeHubService itemChangeHub;
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<UpdateIssueCommandHandler> localizer;
        private readonly ILogger<IssueUserAccessCalculationService> loggerIssueUserAccessCalculationService;
        public UpdateIssueCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, IItemChangeHubService itemChangeHub, DataPermissionService dataPermissionService, IStringLocalizer<UpdateIssueCommandHandler> localizer) : base(context, mapper, serviceProvider)
        {
            // Services not passed to the constructor are resolved through
            // IServiceProvider.GetService, which yields null for an unregistered service instead
            // of throwing, so these fields may be null at run time.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();

            this.absenceService = (PersonAbsenceService)serviceProvider.GetService(typeof(PersonAbsenceService));
            this.historyService = (IssueHistoryService)serviceProvider.GetService(typeof(IssueHistoryService));
            this.logger = (ILogger<RulesInvoker>)serviceProvider.GetService(typeof(ILogger<RulesInvoker>));
            this.itemChangeHub = itemChangeHub;
            this.dataPermissionService = dataPermissionService;
            this.localizer = localizer;
            this.loggerIssueUserAccessCalculationService = (ILogger<IssueUserAccessCalculationService>)serviceProvider.GetService(typeof(ILogger<IssueUserAccessCalculationService>));
        }

        /// <summary>
        /// Supplies the issue repository to the base update handler.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Issue> GetCRUDDAORepository()
        {
            return _context.IssueRepository;
        }

        /// <summary>
        /// Steps run in a fixed order: permission and state checks, validation, change detection,
        /// mapping, relation sync, commit, history, rules, SLA, then workflow. Change flags must be
        /// computed before MapAttributes mutates the stored issue.
        /// </summary>
        public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(UpdateIssueCommand request, CancellationToken cancellationToken)
        {
            // Write access is checked before the issue is loaded, so a caller without access gets
            // Forbidden and learns nothing about the issue's state.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Write))
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }

            // An update submitted through a workflow form that has already been canceled is
            // refused with Conflict before any data is touched.
            if (request.IssueWorkflowFormId.HasValue &&
                await _context.IssueWorkflowFormRepository.IsCanceled(request.IssueWorkflowFormId.Value))
            {
                return new CommandResult(Utilities.ResultStatus.Conflict);
            }

            // Finds the description attribute by its system code. If the request has no attribute
            // list or omits the description, the null-conditional lookup yields null and this step
            // is skipped.
            var descriptionAttribute = await _context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.IssueDescription);
            var descriptionAttributeValue = request.AttributeValueList?.FirstOrDefault(x => x.AttributeId == descriptionAttribute.Id);
            if (descriptionAttributeValue != null) {
                if (!string.IsNullOrWhiteSpace(descriptionAttributeValue.StringValue))
                {
                    try
                    {
                        // The sanitizer's output replaces the submitted text. If it returns null,
                        // the raw text is HTML-encoded instead, so the markup is stored as literal
                        // characters.
                        var safeHtml = Pelbefen.Utilities.Others.HtmlSanitizer.SanitizeHtmlMail(
                            descriptionAttributeValue.StringValue, null);
                        descriptionAttributeValue.StringValue = safeHtml ?? System.Net.WebUtility.HtmlEncode(descriptionAttributeValue.StringValue);
                    }
                    catch
                    {
                        /* on sanitization errors store the description as encoded plain text */
                        descriptionAttributeValue.StringValue = System.Net.WebUtility.HtmlEncode(descriptionAttributeValue.StringValue);
                    }
                }
            }

            // Loads the issue together with its attribute values and the attribute values of
            // related issues, which the later mapping and relation updates work on.
            var query = new DataQuery()
            .AddWith(nameof(Issue.AttributeValues))
            .AddWith("IssueRelationIssue.AttributeValues");

            var _result = await _context.IssueRepository.GetAsync(request.Id, query);
            // The issue is taken as the first result; the null-forgiving operator only silences
            // the compiler and does not check for a missing issue.
            Issue issue = _result.Data.FirstOrDefault()!;

            if (issue.IsConfirmed())
            {
                // The localized message uses a literal {0} placeholder that is filled by string
                // replacement rather than by format arguments.
                return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already confirmed!"].Value.Replace("{0}", issue.Number));
            }

            if (issue.IsClosed())
            {
                return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Ticket with number {0} is already closed!"].Value.Replace("{0}", issue.Number));
            }

            // The reservation type id may be absent. In that case the reservation conflict check
            // and the date check below are both skipped.
            var reservationTypeId = await _context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Reservation);
            if (reservationTypeId.HasValue && reservationTypeId.Value == issue.IssueTypeId)
            {

                // Conflicts are checked against the requested values before they are mapped. The
                // helper ignores the issue's own stored booking.
                if (!await HasNoReservationConflictsAsync(request))
                {
                    return new CommandResult(Utilities.ResultStatus.Conflict, localizer["There is a conflict with others reservations."].Value);
                }
            }

            // Validate returns an error text, and an empty or null result means the values passed.
            string validateResult = await new AttributeService(_context, MHModule.HelpDesk, BusinessObjectType.Issue).Validate(issue, request.AttributeValueList);
            if (!string.IsNullOrEmpty(validateResult))
            {
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validateResult);
            }
            // Collects the distinct attribute ids found in the nested attribute lists of multi-id
            // values, such as per-asset attributes. Their definitions are passed to the relation
            // updates that accept sub-attributes.
            var subAttributesIds = request.AttributeValueList.Where(x => x.IdValueWithAttributesList != null).SelectMany(x=>x.IdValueWithAttributesList).SelectMany(x=>x.Attributes).Select(x=>x.AttributeId).Distinct().ToList();
            var subAttributes = (await _context.AttributeDefinitionDAORepository.GetAsync(subAttributesIds, new())).Data;

            // This definition list drives both the value mapping and every lookup of a system
            // attribute by its code below.
            var issueAttributes = (await _context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new())).Data;
            var commentService = new IssueCommentService(request.Id, _context, callingUserService, this.iss);
            // The returned value is kept as the new comment's id and is used near the end to link
            // an approval to that comment.
            var commentChanges = await commentService.AddCommentIfRequiredWithStatusAttributeRemove(issue, request.AttributeValueList, issueAttributes);
            var newCommentId = commentChanges;
            // The scratch issue holds only the requested values, with every other field left at
            // its default. That is why each change flag below also requires the request to contain
            // the attribute with that system code.
            var newIssue = GetIssue(request.AttributeValueList, issueAttributes);
            // Worked example: the stored status is 3 and the request omits the status attribute.
            // The scratch issue's status is then its default, so the ids differ, but the Any check
            // fails and statusChanged stays false.
            var statusChanged = issue.IssueStatusId != newIssue.IssueStatusId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueStatus)?.Id);
            var priorityChanged = issue.IssuePriorityId != newIssue.IssuePriorityId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssuePriority)?.Id);
            var urgencyChanged = issue.IssueUrgencyId != newIssue.IssueUrgencyId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueUrgency)?.Id);
            var impactChanged = issue.IssueImpactId != newIssue.IssueImpactId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueImpact)?.Id);
            var categoryChanged = issue.IssueCategoryId != newIssue.IssueCategoryId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueCategory)?.Id);
            var assigneeGroupChange = issue.AssigneeGroupId != newIssue.AssigneeGroupId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup)?.Id);

            // These two flags cannot be derived from scalar fields. They are set later from the
            // number of change records returned by the observer-group and service-company relation
            // updates.
            bool observerGroupChange = false;
            var reporterChange = issue.ReporterId != newIssue.ReporterId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueReporter)?.Id);
            var serviceRecipientChange = issue.ServiceRecipientId != newIssue.ServiceRecipientId && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipient)?.Id);

            bool serviceCompaniesChange = false;
            

            var dueDateChanged = issue.DueDate != newIssue.DueDate && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueDueDate)?.Id);

            // Writes the requested values onto the tracked issue. From here on the issue reflects
            // the new state, so the comparisons above could not be made after this point.
            MapAttributes(issue, request.AttributeValueList, issueAttributes);

            // The non-short-circuit | gives the same result as || for booleans. The priority
            // matrix is re-evaluated when urgency or impact changed, except for templates.
            if ((urgencyChanged | impactChanged) && !request.IsTemplate)
            {
                await new IssueBuilder(_context, callingUserService).CheckIssuePriorityMatrix(issue);
            }

            // The reservation date check runs on the mapped values and compares the type against
            // the issue's IssueTypeId as it stands after mapping.
            if (reservationTypeId.HasValue && reservationTypeId.Value == issue.IssueTypeId)
            {
                await new IssueBuilder(_context, callingUserService).CheckReservationDates(issue);
            }

            // When the reporter changes, the builder receives the request values and definitions
            // so that it can recompute the fields that depend on the reporter.
            if (reporterChange)
            {
                await new IssueBuilder(_context, callingUserService)
                    .AddAttributes(request.AttributeValueList)
                    .AddAttributeDefinitions(issueAttributes)
                    .UpdateIssueReporterParams(issue);
            }

            if (serviceRecipientChange)
            {
                await new IssueBuilder(_context, callingUserService)
                    .AddAttributes(request.AttributeValueList)
                    .AddAttributeDefinitions(issueAttributes)
                    .UpdateIssueServiceRecipientParams(issue);
            }

                 
            // The relation change lists below are added to the changes recorded during mapping.
            // The combined list drives the UpdateIssue rules and the history entries.
            var attributeChanges = issue.Changes;
            var relationService = new IssueRelationService(_context, callingUserService, this.iss);
            // Each relation sync runs only when the mapped collection is non-null. The service
            // receives the desired ids and returns the resulting change records.
            if (issue.Documents != null)
            {
                var changes = await relationService.UpdateDocuments(issue.Id, issue.Documents.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }

            if (issue.CostCenters != null)
            {
                var changes = await relationService.UpdateCostCenters(issue.Id, issue.CostCenters.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }

            if (issue.Products != null)
            {
                var changes = await relationService.UpdateProducts(issue.Id, issue.Products.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }

            if (issue.Projects != null)
            {
                var changes = await relationService.UpdateProjects(issue.Id, issue.Projects.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }

            if (issue.Assets != null)
            {
                // Asset, configuration-item and issue-link updates also receive the request values
                // and sub-attribute definitions so that per-item attributes can be stored.
                var changes = await relationService.UpdateAssets(issue.Id, issue.Assets.Select(x => x.Id).ToList(), request.AttributeValueList, subAttributes);
                attributeChanges.AddRange(changes);
            }

            if (issue.ConfigurationItems != null)
            {
                var changes = await relationService.UpdateConfigurationItems(issue.Id, issue.ConfigurationItems.Select(x => x.Id).ToList(), request.AttributeValueList, subAttributes);
                attributeChanges.AddRange(changes);
            }

            if (issue.AttributesAssets != null)
            {
                var changes = await relationService.UpdateAttributesAssets(issue.Id, issue.AttributesAssets, request.AttributeValueList, subAttributes);
                attributeChanges.AddRange(changes);
            }

            if (issue.AttributesConfigurationItems != null)
            {
                var changes = await relationService.UpdateAttributesConfigurationItems(issue.Id, issue.AttributesConfigurationItems, request.AttributeValueList, subAttributes);
                attributeChanges.AddRange(changes);
            }            
            if (issue.AttributesPersons != null)
            {                
                var changes = await relationService.UpdateAttributesPersons(issue.Id, issue.AttributesPersons);
                attributeChanges.AddRange(changes);
            }

            if (issue.Issues != null)
            {
                var changes = await relationService.UpdateIssues(issue.Id, issue.Issues.Select(x => x.Id).ToList(), request.AttributeValueList, subAttributes);
                attributeChanges.AddRange(changes);
            }

            if (issue.ChildIssues != null)
            {
                var changes = await relationService.UpdateChildIssues(issue.Id, issue.ChildIssues.Select(x => x.Id).ToList(), request.AttributeValueList, subAttributes);
                attributeChanges.AddRange(changes);
            }

            if (issue.ParentIssues != null)
            {
                var changes = await relationService.UpdateParentIssues(issue.Id, issue.ParentIssues.Select(x => x.Id).ToList(), request.AttributeValueList, subAttributes);
                attributeChanges.AddRange(changes);
            }

            if (issue.AssigneePersons != null)
            {
                var changes = await relationService.UpdateAssigneePersons(issue.Id, issue.AssigneePersons.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }

            if (issue.ObserverPersons != null)
            {
                var changes = await relationService.UpdateObserverPersons(issue.Id, issue.ObserverPersons.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }

            if (issue.ObserverGroups != null)
            {
                var changes = await relationService.UpdateObserverGroups(issue.Id, issue.ObserverGroups.Select(x => x.Id).ToList());
                // The observer-group flag is true only when the sync actually produced changes,
                // not merely when the collection was present.
                observerGroupChange = changes.Count > 0;
                attributeChanges.AddRange(changes);
            }

            if (issue.ReporterOrganizationContacts != null)
            {
                var changes = await relationService.UpdateReporterOrganizationContacts(issue.Id, issue.ReporterOrganizationContacts.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }

            if (issue.Tags != null)
            {
                var changes = await relationService.UpdateTags(issue.Id, issue.Tags.Select(x => x.TagId).ToList());
                attributeChanges.AddRange(changes);
            }

            // Attachments referenced from content are synced from the request ids with the flag
            // set to true. The attachments attribute is handled separately below with the flag set
            // to false.
            if (request.ContentAttachmentIds != null)
            {
                var changes = await relationService.UpdateFileAttachments(issue.Id, request.ContentAttachmentIds, true);
                attributeChanges.AddRange(changes);
            }

            if (issue.ServiceCompanies != null)
            {
                var changes = await relationService.UpdateServiceCompanies(issue.Id, issue.ServiceCompanies.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
                // The service-company flag is set only when changes were returned, and the rule
                // further down also requires the issue to keep at least one company.
                serviceCompaniesChange = changes != null && changes.Count > 0;
            }
            if (issue.Organizations != null)
            {
                var changes = await relationService.UpdateOrganizations(issue.Id, issue.Organizations.Select(x => x.Id).ToList());
                attributeChanges.AddRange(changes);
            }
            // Plain file attachments are synced only when the request includes the attachments
            // attribute, so leaving it out does not touch the existing files.
            if (issue.FileAttachments != null && request.AttributeValueList.Any(x => x.AttributeId == issueAttributes.FirstOrDefault(y => y.SystemAttributeCode == SystemAttributeCode.IssueAttachments)?.Id))
            {
                var changes = await relationService.UpdateFileAttachments(issue.Id, issue.FileAttachments.Select(x => x.Id).ToList(), false);
                attributeChanges.AddRange(changes);
            }

            if (issue.AttributesLocationStructures != null)
            {
                var changes = await relationService.UpdateAttributesLocationStructures(issue.Id, issue.AttributesLocationStructures);
                attributeChanges.AddRange(changes);
            }

            if (issue.AttributesOrganizationalStructures != null)
            {
                var changes = await relationService.UpdateAttributesOrganizationalStructures(issue.Id, issue.AttributesOrganizationalStructures);
                attributeChanges.AddRange(changes);
            }

            if (issue.KnowledgeBasePosts != null)
            {
                var changes = await relationService.UpdateAttributesKnowledgeBasePost(issue.Id, issue.KnowledgeBasePosts);
                attributeChanges.AddRange(changes);
            }


            // Change listeners are notified only when CommitAsync reports at least one written
            // entry.
            await _context.IssueRepository.EditAsync(issue);
            if (await _context.CommitAsync() > 0)
            {
                await itemChangeHub.NotiffyItemChanged(BusinessObjectType.Issue, issue.Id, ItemChangeType.Update);
            }

            // The general update rules run only when mapping or relation syncing recorded at least
            // one change.
            if (attributeChanges.Any())
            {
                await new RulesInvoker(EventType.UpdateIssue, issue, _context, this.iss).Invoke();
            }        
            // History is built from the combined change list. It is stored and committed in a
            // second commit, except for template requests.
            var history = await historyService.GetIssueHistory(issue, attributeChanges, issueAttributes);
            if (history.Any() && !request.IsTemplate)
            {
                foreach (var item in history)
                {
                    await _context.IssueHistoryRepository.AddAsync(item);
                }

                await _context.CommitAsync();
            }            

            // Failures from the event-specific rules and from SLA binding are turned into error
            // results here. By this point the issue and its history have already passed through
            // CommitAsync.
            try
            {
                if (!request.IsTemplate)
                {
                    if (statusChanged)
                    {
                        // A status change is routed through a dedicated helper that takes only the
                        // issue id, unlike the other events, which pass the loaded issue.
                        await RulesInvokerHelper.UpdatedIssueStatus(issue.Id, _context, this.iss);
                    }

                    if (priorityChanged)
                    {
                        await new RulesInvoker(EventType.UpdatedIssuePriority, issue, _context, this.iss).Invoke();
                    }

                    if (urgencyChanged)
                    {
                        await new RulesInvoker(EventType.UpdatedIssueUrgency, issue, _context, this.iss).Invoke();
                    }

                    if (impactChanged)
                    {
                        await new RulesInvoker(EventType.UpdatedIssueImpact, issue, _context, this.iss).Invoke();
                    }

                    if (categoryChanged)
                    {
                        await new RulesInvoker(EventType.UpdateIssueCategory, issue, _context, this.iss).Invoke();
                    }

                    if (assigneeGroupChange)
                    {
                        await new RulesInvoker(EventType.AssignedAssigneeGroupToIssue, issue, _context, this.iss).Invoke();
                    }

                    if (observerGroupChange)
                    {
                        await new RulesInvoker(EventType.AssignIssueObserver, issue, _context, this.iss).Invoke();
                    }
                                          

                    if (reporterChange)
                    {
                        await new RulesInvoker(EventType.UpdatedIssueReporter, issue, _context, this.iss).Invoke();
                    }

                    if (serviceCompaniesChange && issue.ServiceCompanies != null && issue.ServiceCompanies.Count > 0)
                    {
                        await new RulesInvoker(EventType.AssignedServiceCompanyToIssue, issue, _context, this.iss).Invoke();
                    }



                     if (dueDateChanged)
                    {
                        await new RulesInvoker(EventType.UpdatedIssueDueDate, issue, _context, this.iss).Invoke();
                    }

                    // SLAs are rebound when status, priority or category changed, since these are
                    // the fields whose changes lead here.
                    if (statusChanged || priorityChanged || categoryChanged)
                    {
                        await new SLABinder(issue.Id, _context, callingUserService, this.iss).Bind();
                    }
                }
            }
            catch (HttpException e)
            {
                // The exception's HResult is cast directly to a result status, so it must carry a
                // value that is valid for ResultStatus.
                return new CommandResult((Utilities.ResultStatus)e.HResult, e.Message);
            }
            catch (Exception e)
            {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, e.Message);
            }

            // When the update answers an approval and a comment was added, the approval is linked
            // to that comment.
            if (request.IssueApprovalId.HasValue && newCommentId.HasValue)
            {
                await _context.IssueApprovalRepository.EditIssueApprovalCommentId(request.IssueApprovalId.Value, newCommentId.Value);
            }
            // Only one automation runs, in this order of precedence: a workflow form, then an
            // approval with an accepted or rejected result, then a stage action. For example, an
            // approval id with no result, together with a stage action id, runs only the stage
            // action.
            if (request.IssueWorkflowFormId.HasValue)
            {
                await new WorkflowAutomator(issue, _context, this.iss).AutomateForm(request.IssueWorkflowFormId.Value);
            }
            else if (request.IssueApprovalId.HasValue && request.IssueApprovalResult.HasValue && request.IssueApprovalResult.Value)
            {
                await new WorkflowAutomator(issue, _context, this.iss).AutomateApproval(request.IssueApprovalId.Value, true);
            }
            else if (request.IssueApprovalId.HasValue && request.IssueApprovalResult.HasValue && !request.IssueApprovalResult.Value)
            {
                await new WorkflowAutomator(issue, _context, this.iss).AutomateApproval(request.IssueApprovalId.Value, false);
            }
            else if (request.IssueWorkflowStageActionId.HasValue)
            {
                await new WorkflowAutomator(issue, _context, this.iss).AutomateInvokeStageAction(request.IssueWorkflowStageActionId.Value);
            }

            // Queues the issue so that user access can be recalculated after the update, then
            // returns the issue id as the success result.
            await new IssueUserAccessService(_context, this.loggerIssueUserAccessCalculationService).AddIssueToQueue(issue.Id);
            return new CommandResult(issue.Id);
        }

        /// <summary>
        /// Applies each requested value to the issue using its definition. Values whose attribute
        /// id has no definition are skipped, and the counter advances only for matched values; for
        /// three values where the second is unknown, the indexes passed are 0 and 1.
        /// </summary>
        private void MapAttributes(Issue issue, List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
        {
            int cnt = 0;
            foreach (AttributeValueForManipulationDto item in attributeValues)
            {
                var attrDef = issueAttributes.Where(x => x.Id == item.AttributeId).FirstOrDefault();
                if (attrDef != null)
                {
                    issue.UpdateAttributeValue(attrDef, item, cnt++);
                }
            }
        }

        /// <summary>
        /// Builds a fresh, untracked issue with the same mapping loop, so it can be compared with
        /// the stored issue before that issue is modified.
        /// </summary>
        private Issue GetIssue(List<AttributeValueForManipulationDto> attributeValues, List<AttributeDefinition> issueAttributes)
        {
            Issue issue = new Issue();
            int cnt = 0;
            foreach (AttributeValueForManipulationDto item in attributeValues)
            {
                var attrDef = issueAttributes.Where(x => x.Id == item.AttributeId).FirstOrDefault();
                if (attrDef != null)
                {
                    issue.UpdateAttributeValue(attrDef, item, cnt++);
                }
            }

            return issue;
        }

        /// <summary>
        /// Returns true when no other issue's reservation overlaps the requested one. The query is
        /// built purely from the request's attribute values, with each one looked up by its system
        /// attribute code.
        /// </summary>
        private async Task<bool> HasNoReservationConflictsAsync(UpdateIssueCommand request)
        {
            var allDayReservationAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueAllDayReservation);
            var dateReservationAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueReservationDate);
            var startDateReservationAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueReservationFrom);
            var endDateReservationAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueReservationTo);

            // Assets and configuration items may be backed by several attribute definitions. The
            // first request value whose attribute is among those ids supplies the requested item
            // list.
            var assetsReservatioonAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdsBySystemCode(SystemAttributeCode.IssueAssets);
            var cisReservatioonAttributeId = await this._context.AttributeDefinitionDAORepository.GetAttributeIdsBySystemCode(SystemAttributeCode.IssueConfigurationItems);

            // A missing all-day value defaults to false, while missing dates and item lists stay
            // null.
            var query = new GetReservationConflictListQuery {

                AllDay = request.AttributeValueList.Where(x => x.AttributeId == allDayReservationAttributeId).FirstOrDefault()?.BitValue ?? false,
                Date = request.AttributeValueList.Where(x => x.AttributeId == dateReservationAttributeId).FirstOrDefault()?.DateTimeValue,
                StartDate = request.AttributeValueList.Where(x => x.AttributeId == startDateReservationAttributeId).FirstOrDefault()?.DateTimeValue,
                EndDate = request.AttributeValueList.Where(x => x.AttributeId == endDateReservationAttributeId).FirstOrDefault()?.DateTimeValue,

                Assets = request.AttributeValueList.Where(x => assetsReservatioonAttributeId.Contains(x.AttributeId)).FirstOrDefault()?.IdValueList?.ToList(),
                ConfigurationItems = request.AttributeValueList.Where(x => cisReservatioonAttributeId.Contains(x.AttributeId)).FirstOrDefault()?.IdValueList?.ToList(),
            };

            var result = await this._context.IssueRepository.GetReservationConflictAsync(query);
            // The issue's own id is removed from the conflicts, so an existing reservation that is
            // saved again without changes does not count as clashing with itself.
            return result.Data.Where(x => x.Id != request.Id).ToList().Count == 0;
        }
    }
}
