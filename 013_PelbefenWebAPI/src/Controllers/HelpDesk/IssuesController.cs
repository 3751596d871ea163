/*
 * Exposes the help-desk issue HTTP API under api/HelpDesk/Issues as a thin MediatR front end. Each
 * action binds a query or command from the route, query string or JSON body and sends it through
 * the inherited _mediator. It then passes the handler's result to the inherited GetResult,
 * CreateResult, UpdateResult or DeleteResult helper that matches the kind of call. Most reads are
 * GET with GetResult; assignments and new records are mostly POST with CreateResult; state and
 * field changes are POST, with one PUT, and UpdateResult; removals are DELETE with DeleteResult
 * and build their command from route segments. The class-level Authorize covers every action
 * except the eight marked AllowAnonymous.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.Web.API.Controllers.HelpDesk
{
    /// <summary>
    /// Authorize on the class means every action needs an authenticated user unless it carries its
    /// own AllowAnonymous. ApiController makes complex parameters that have no source attribute
    /// bind from the JSON body. It also answers with an automatic 400 when binding or validation
    /// fails, before the action body runs. Each action path is this route prefix plus the action's
    /// own template, for example POST api/HelpDesk/Issues/Close.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/HelpDesk/Issues")]
    public class IssuesController :
NewCRUDController<GetIssueListQuery, GetIssueQuery, CreateIssueCommand, UpdateIssueCommand, RemoveIssueCommand>
    {
        /// <summary>
        /// The data context, mediator and mapper are forwarded to the base class; _mediator and the
        /// result helpers used by every action below are inherited from it, not declared here.
        /// </summary>
        public IssuesController(DAOContext context, IMediator mediator, IStringLocalizer<IssuesController> localizer, IMapper mapper) : base(context, mediator, mapper)
        {
            var x = localizer["Issues"];

        }

        /// <summary>
        /// GET api/HelpDesk/Issues/GetAnonymous runs without an authenticated user because
        /// AllowAnonymous overrides the class-level Authorize. GetAnonymousIssueQuery is filled
        /// from query-string values matched to its property names.
        /// </summary>
        [HttpGet("GetAnonymous")]
        [AllowAnonymous]
        public async Task<IActionResult> GetWithCommentsAnonymous(string? key, [FromQuery] GetAnonymousIssueQuery command)
        {
            // The query goes to MediatR unchanged, with no extra filtering here, so whatever
            // restricts what an anonymous caller can read must come from the query's handler.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Creation without an authenticated user. The path segment comes from the attribute
        /// string, not the method name, so callers must post to CreateAonymous exactly as written
        /// there.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("CreateAonymous")]
        public virtual async Task<IActionResult> CreateAonymous([FromBody] CreateAnonymousIssueCommand command)
        {
            // The command comes straight from the request body; no fields are added or overwritten
            // before it is sent.
            var result = await _mediator.Send(command);
            // Returns through GetResult rather than CreateResult, unlike the authenticated
            // create-style actions in this controller.
            return GetResult(result);
        }

        // Relations
        #region Relations

        [HttpPost("AssignConfigurationItems")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignConfigurationItemsToIssueCommand command)
        {
            // Every Create overload in this controller is a separate endpoint. ASP.NET Core picks
            // it by its attribute route, and C# tells the overloads apart by command type, so two
            // overloads can never take the same command type. The DTO.HelpDesk... qualification
            // resolves through the enclosing Pelbefen.Web namespace to
            // Pelbefen.Web.DTO.HelpDesk.IssueRelation.Commands.
            var result = await _mediator.Send(command);
            // Relation assignments report through CreateResult, the same helper used for new
            // records.
            return CreateResult(result);
        }

        [HttpPost("AssignAssets")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignAssetsToIssueCommand command)
        {
            // Links assets to an issue; the issue and asset ids travel inside the posted command,
            // not in the route.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignContacts")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignContactsToIssueCommand command)
        {
            // Links contacts to an issue; the command's shape, including any relation context, is
            // defined by the DTO, not here.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignCostCenters")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignCostCentersToIssueCommand command)
        {
            // Same relation pattern for cost centers; the matching removal below reads its
            // optional context from the query string.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignDocuments")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignDocumentsToIssueCommand command)
        {
            // Same relation pattern for documents.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignIssues")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignIssuesToIssueCommand command)
        {
            // Links other issues to this one; the removal counterpart distinguishes the parent
            // issue from the linked issue by route order.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignOrganizations")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignOrganizationsToIssueCommand command)
        {
            // Same relation pattern for organizations.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }


        [HttpPost("AssignToMe")]
        public virtual async Task<IActionResult> Create([FromBody] AssignToMeIssueCommand command)
        {
            // Assigns the issue to the calling user. The command type is the unqualified
            // AssignToMeIssueCommand, so it resolves through the imported namespaces rather than
            // the IssueRelation qualification used by its neighbours.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }


        [HttpPost("AssignPersons")]
        public virtual async Task<IActionResult> Create([FromBody] DTO.HelpDesk.IssueRelation.Commands.AssignPersonsToIssueCommand command)
        {
            // Same relation pattern for persons.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignSolution")]
        public virtual async Task<IActionResult> Create([FromBody] AssignSolutionToIssueCommand command)
        {
            // Links a solution to the issue; RemoveIssueSolutionAssignment undoes it by
            // knowledge-base post id.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("Close")]
        public virtual async Task<IActionResult> Close([FromBody] CloseIssueCommand command)
        {
            // Close, Resume, Cancel, Restore and Unconfirm are lifecycle calls that differ only in
            // the command type sent. This action makes no check of the issue's current state
            // before sending.
            var result = await _mediator.Send(command);
            // State changes report through UpdateResult, unlike the relation assignments above.
            return UpdateResult(result);
        }

        [HttpPost("Resume")]
        public virtual async Task<IActionResult> Resume([FromBody] ResumeIssueCommand command)
        {
            // Same lifecycle pattern for resuming an issue.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }


        [HttpPost("Cancel")]
        public virtual async Task<IActionResult> Cancel([FromBody] CancelIssueCommand command)
        {
            // Same lifecycle pattern for cancelling an issue.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }


        [HttpPost("Restore")]
        public virtual async Task<IActionResult> Restore([FromBody] RestoreIssueCommand command)
        {
            // Same lifecycle pattern for restoring an issue.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }


        [HttpPost("Unconfirm")]
        public virtual async Task<IActionResult> Unconfirm([FromBody] UnconfirmIssueCommand command)
        {
            // Same lifecycle pattern for reverting a confirmation; Confirm further down is its
            // counterpart.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("UpdatePriority")]
        public virtual async Task<IActionResult> UpdatePriority([FromBody] UpdatePriorityOfIssueCommand command)
        {
            // Priority, status, urgency, due date, impact, category and tags each have their own
            // POST endpoint and command type. A client changes one field per call instead of
            // sending the whole issue through the generic update.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("UpdateStatus")]
        public virtual async Task<IActionResult> UpdateStatus([FromBody] UpdateStatusOfIssueCommand command)
        {
            // Same single-field pattern for status.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("UpdateUrgency")]
        public virtual async Task<IActionResult> UpdateUrgency([FromBody] UpdateUrgencyOfIssueCommand command)
        {
            // Same single-field pattern for urgency.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("UpdateDueDate")]
        public virtual async Task<IActionResult> UpdateDueDate([FromBody] UpdateDueDateOfIssueCommand command)
        {
            // Same single-field pattern for the due date.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("UpdateImpact")]
        public virtual async Task<IActionResult> UpdateImpact([FromBody] UpdateImpactOfIssueCommand command)
        {
            // Same single-field pattern for impact.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("UpdateCategory")]
        public virtual async Task<IActionResult> UpdateCategory([FromBody] UpdateCategoryOfIssueCommand command)
        {
            // Same single-field pattern for category.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("UpdateTags")]
        public virtual async Task<IActionResult> UpdateTags([FromBody] UpdateTagsOfIssueCommand command)
        {
            // Same single-field pattern for tags.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        /// <summary>
        /// The only action in this controller bound to PUT, so clients must use that verb here and
        /// POST for the other single-field updates.
        /// </summary>
        [HttpPut("UpdateExternalKey")]
        public virtual async Task<IActionResult> UpdateExternalKey([FromBody] UpdateExternalKeyOfIssueCommand command)
        {
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpGet("GetExternalKey")]
        public async Task<IActionResult> GetExternalKey([FromQuery] GetIssueExternalKeyQuery q)
        {
            // Reads the value written by UpdateExternalKey; the lookup fields come from the query
            // string.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// Although named like an assignment, the assignee-group and observer-group actions report
        /// through UpdateResult, not CreateResult.
        /// </summary>
        [HttpPost("AssignAssigneeGroup")]
        public virtual async Task<IActionResult> AssignAssigneeGroup([FromBody] AssignAssigneeGroupToIssueCommand command)
        {
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("AssignObserverGroup")]
        public virtual async Task<IActionResult> AssignObserverGroup([FromBody] AssignObserverGroupToIssueCommand command)
        {
            // Same pattern for the observer group.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpDelete("RemoveConfigurationItemAssignment/{issueId}/{configurationItemId}")]
        public virtual async Task<IActionResult> RemoveConfigurationItemAssignment(Guid issueId, Guid configurationItemId)
        {
            // Removal commands are built from route segments, so the DELETE request needs no body.
            // A segment that does not parse as a Guid fails model binding, and ApiController then
            // returns 400 without reaching this line.
            var command = new RemoveAssignmentConfigurationItemToIssueCommand
            {
                IssueId = issueId,
                ConfigurationItemId = configurationItemId
            };
            var result = await _mediator.Send(command);
            // Removals report through DeleteResult.
            return DeleteResult(result);
        }

        [HttpDelete("RemoveAssetAssignment/{issueId}/{assetId}")]
        public virtual async Task<IActionResult> RemoveAssetAssignment(Guid issueId, Guid assetId)
        {
            // Same route-built removal for an asset link.
            var command = new RemoveAssignmentAssetToIssueCommand
            {
                IssueId = issueId,
                AssetId = assetId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        /// <summary>
        /// contextId is a required, non-nullable route segment, so a caller with no relation
        /// context must still send a Guid. Sending Guid.Empty is how that case is expressed.
        /// </summary>
        [HttpDelete("RemoveContactAssignment/{issueId}/{contactId}/{contextId}")]
        public virtual async Task<IActionResult> RemoveContactAssignment(Guid issueId, Guid contactId, Guid contextId)
        {
            // default for Guid is Guid.Empty, which becomes a null RelationContextId; any other
            // value passes through. For example,
            // .../RemoveContactAssignment/{issue}/{contact}/00000000-0000-0000-0000-000000000000
            // sends null, while a real context id is sent as given.
            var command = new RemoveAssignmentContactToIssueCommand
            {
                IssueId = issueId,
                ContactId = contactId,
                RelationContextId = contextId == default ? null : contextId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        /// <summary>
        /// contextId is not in the route template and is nullable, so it binds from the query
        /// string and may be omitted.
        /// </summary>
        [HttpDelete("RemoveCostCenterAssignment/{issueId}/{costCenterId}")]
        public virtual async Task<IActionResult> RemoveCostCenterAssignment(Guid issueId, Guid costCenterId, Guid? contextId)
        {
            // Both an omitted contextId, which binds as null, and an explicit
            // ?contextId=00000000-0000-0000-0000-000000000000, which equals Guid.Empty, end up as
            // a null RelationContextId.
            var command = new RemoveAssignmentCostCenterToIssueCommand
            {
                IssueId = issueId,
                CostCenterId = costCenterId,
                RelationContextId = contextId == Guid.Empty ? null : contextId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemoveIssueChecklistItem/{issueId}/{taskId}")]
        public virtual async Task<IActionResult> RemoveIssueChecklistItem(Guid issueId, Guid taskId)
        {
            // The checklist item is addressed by the issue id and a task id, both taken from the
            // route.
            var command = new DTO.HelpDesk.IssueRelation.Commands.RemoveIssueChecklistItemCommand
            {
                IssueId = issueId,
                TaskId = taskId,
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemovePersonAssignment/{issueId}/{personId}/{contextId}")]
        public virtual async Task<IActionResult> RemovePersonAssignment(Guid issueId, Guid personId, Guid contextId)
        {
            // Same required-segment handling of contextId as the contact removal: a Guid.Empty
            // segment becomes a null RelationContextId.
            var command = new RemoveAssignmentPersonToIssueCommand
            {
                IssueId = issueId,
                PersonId = personId,
                RelationContextId = contextId == default ? null : contextId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemoveAssigneeGroupAssignment/{issueId}")]
        public virtual async Task<IActionResult> RemoveAssigneeGroupAssignment(Guid issueId)
        {
            // Only the issue id is taken. Unlike the observer-group removal below, no group id is
            // part of the request.
            var command = new RemoveAssignmentAssigneeGroupToIssueCommand
            {
                IssueId = issueId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemoveObserverGroupAssignment/{issueId}/{observerGroupId}")]
        public virtual async Task<IActionResult> RemoveObserverGroupAssignment(Guid issueId, Guid observerGroupId)
        {
            // Observer-group removal needs both the issue id and the observer-group id from the
            // route.
            var command = new RemoveAssignmentObserverGroupToIssueCommand
            {
                IssueId = issueId,
                ObserverGroupId = observerGroupId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemoveDocumentAssignment/{issueId}/{documentId}")]
        public virtual async Task<IActionResult> RemoveDocumentAssignment(Guid issueId, Guid documentId, Guid? contextId)
        {
            // Same optional query-string contextId handling as the cost-center removal.
            var command = new RemoveAssignmentDocumentToIssueCommand
            {
                IssueId = issueId,
                DocumentId = documentId,
                RelationContextId = contextId == Guid.Empty ? null : contextId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemoveIssueAssignment/{parentIssueId}/{issueId}")]
        public virtual async Task<IActionResult> RemoveIssueAssignment(Guid parentIssueId, Guid issueId, Guid? contextId)
        {
            // The first route segment is the parent issue and the second is the linked issue; the
            // initializer assigns them by name, so its order does not matter, but swapping the
            // segments in a request swaps their roles.
            var command = new RemoveAssignmentIssueToIssueCommand
            {
                IssueId = issueId,
                ParentIssueId = parentIssueId,
                RelationContextId = contextId == Guid.Empty ? null : contextId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemoveOrganizationAssignment/{issueId}/{organizationId}/{contextId}")]
        public virtual async Task<IActionResult> RemoveOrganizationAssignment(Guid issueId, Guid organizationId, Guid? contextId)
        {
            // contextId is in the route here yet typed as nullable Guid. The segment is still
            // mandatory, so it is always bound, and only Guid.Empty maps to null.
            var command = new RemoveAssignmentOrganizationToIssueCommand
            {
                IssueId = issueId,
                OrganizationId = organizationId,
                RelationContextId = contextId == Guid.Empty ? null : contextId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpDelete("RemoveIssueSolutionAssignment/{issueId}/{knowledgeBasePostId}")]
        public virtual async Task<IActionResult> RemoveIssueSolutionAssignment(Guid issueId, Guid knowledgeBasePostId)
        {
            // The solution link is identified by the issue and the knowledge-base post id; no
            // relation context is involved.
            var command = new RemoveAssignmentIssueSolutionCommand
            {
                IssueId = issueId,
                KnowledgeBasePostId = knowledgeBasePostId,
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpPost("AssignFileAttachments")]
        public virtual async Task<IActionResult> Create([FromBody] AssignAttachmentsToIssueCommand command)
        {
            // Attachments follow the relation pattern, with CreateResult for linking.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpDelete("RemoveFileAttachmentAssignment/{issueId}/{fileAttachmentId}")]
        public virtual async Task<IActionResult> RemoveFileAttachmentAssignment(Guid issueId, Guid fileAttachmentId)
        {
            // DeleteResult reports the unlinking of one file attachment, identified by issue and
            // attachment ids from the route.
            var command = new RemoveAssignmentAttachmentToIssueCommand
            {
                IssueId = issueId,
                FileAttachmentId = fileAttachmentId
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }


        #region Issue Approval

        /// <summary>
        /// An approval is removed by its own id alone; the issue id is not part of this route.
        /// </summary>
        [HttpDelete("RemoveIssueApproval/{approvalId}")]
        public virtual async Task<IActionResult> RemoveIssueApproval(Guid approvalId)
        {
            // Instantiated with an explicit empty parameter list before the initializer; this
            // behaves the same as the initializer-only form used elsewhere.
            var command = new RemoveIssueApprovalCommand()
            {
                IssueApprovalId = approvalId,
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        #endregion


        #region Workflow stages
        /// <summary>
        /// Deleting a workflow stage action uses DELETE and DeleteResult, while cancelling one
        /// below uses POST and UpdateResult; both take only the action id from the route.
        /// </summary>
        [HttpDelete("RemoveIssueWorkflowStageAction/{actionId}")]
        public virtual async Task<IActionResult> RemoveIssueWorkflowStageAction(Guid actionId)
        {
            var command = new RemoveIssueWorkflowStageActionCommand()
            {
                IssueWorkflowStageActionId = actionId,
            };
            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        [HttpPost("CancelIssueWorkflowStageAction/{actionId}")]
        public virtual async Task<IActionResult> CancelIssueWorkflowStageAction(Guid actionId)
        {
            // Cancellation sends a different command type from removal for the same action id, so
            // the two end up in separate handlers.
            var command = new CancelIssueWorkflowStageActionCommand()
            {
                IssueWorkflowStageActionId = actionId,
            };
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        #endregion
        #endregion

        /// <summary>
        /// The query type comes from the Reports.ReportData.Queries namespace rather than the issue
        /// DTOs; all its parameters are read from the query string.
        /// </summary>
        [HttpGet("GetDynamicReportData")]
        public virtual async Task<IActionResult> GetDynamicReportData([FromQuery] GetDynamicReportDataQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// The fully qualified DTO.HelpDesk.Issue.Queries name fixes which
        /// GetIssueReportDataListQuery is bound, independent of the other imported namespaces.
        /// </summary>
        [HttpGet("GetReportData")]
        public virtual async Task<IActionResult> GetIssueReportData([FromQuery] DTO.HelpDesk.Issue.Queries.GetIssueReportDataListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// The report endpoints from here down share one shape: GET, a query object bound from
        /// query-string values by property name, and GetResult. Only the query type differs, so
        /// each report's filters and output are defined by its DTO and handler.
        /// </summary>
        [HttpGet("GetReportInTimeData")]
        public virtual async Task<IActionResult> GetIssueReportInTime([FromQuery] GetIssuesReportInTimeDataListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Same report pattern for renewals data.
        /// </summary>
        [HttpGet("GetReportRenewalsData")]
        public virtual async Task<IActionResult> GetIssueReportRenewals([FromQuery] GetIssuesReportRenewalsDataListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReportSLAExpiredData")]
        public virtual async Task<IActionResult> GetReportSLAExpiredData([FromQuery] GetReportSLAExpiredDataListQuery command)
        {
            // Same report pattern; SLA-related figures come entirely from the query's handler.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReportSLAAverageTimeData")]
        public virtual async Task<IActionResult> GetReportSLAAverageTimeData([FromQuery] GetReportSLAAverageTimeDataListQuery command)
        {
            // Same report pattern for SLA average times.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetIssueCategoriesUsedbyUser")]
        public virtual async Task<IActionResult> GetIssueCategoriesUsedbyUser([FromQuery] GetIssueCategoriesUsedbyUserListQuery command)
        {
            // Returns categories for a user; which user is decided by the query's fields or
            // handler, not by anything read here.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReportSLAPercentageData")]
        public virtual async Task<IActionResult> GetReportSLAPercentageData([FromQuery] GetReportSLAPercentageDataListQuery command)
        {
            // Same report pattern for SLA percentages.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReportWorkTimeData")]
        public virtual async Task<IActionResult> GetReportWorkTimeData([FromQuery] GetReportWorkTimeDataListQuery command)
        {
            // Same report pattern for work time.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReportInTimeSLAExpiredData")]
        public virtual async Task<IActionResult> GetReportInTimeSLAExpiredData([FromQuery] GetReportInTimeSLAExpiredDataListQuery command)
        {
            // Same report pattern for in-time and expired SLA data.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReportIssueSummaryData")]
        public virtual async Task<IActionResult> GetReportIssueSummaryData([FromQuery] GetIssuesReportIssuesSummaryDataListQuery query)
        {
            // Same report pattern; the local is named results but is handled exactly like result
            // elsewhere.
            var results = await _mediator.Send(query);
            return GetResult(results);
        }

        [HttpGet("GetBrivolixReportIssueMonthlySummaryData")]
        public virtual async Task<IActionResult> GetBrivolixReportIssueMonthlySummaryData([FromQuery] GetBrivolixIssueMonthlySummaryReportDataListQuery query)
        {
            // Same report pattern for a monthly summary.
            var results = await _mediator.Send(query);
            return GetResult(results);
        }

        [HttpGet("GetBrivolixIssueCategorySummaryData")]
        public virtual async Task<IActionResult> GetBrivolixIssueCategorySummaryData([FromQuery] GetBrivolixIssueCategorySummaryReportDataListQuery query)
        {
            // Same report pattern for a category summary.
            var results = await _mediator.Send(query);
            return GetResult(results);
        }

        [HttpGet("GetBrivolixIssueCRCategorySummaryData")]
        public virtual async Task<IActionResult> GetBrivolixIssueCRCategorySummaryData([FromQuery] GetBrivolixIssueCRCategorySummaryReportDataListQuery query)
        {
            // Same report pattern for a second category summary variant.
            var results = await _mediator.Send(query);
            return GetResult(results);
        }

        [HttpGet("GetAssigneePersonIncidentRequestSummaryReportData")]
        public virtual async Task<IActionResult> GetAssigneePersonIncidentRequestSummaryReportData([FromQuery] GetAssigneePersonIncidentRequestSummaryReportDataListQuery q)
        {
            // Same report pattern, grouped by assignee person.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        [HttpGet("GetSoltevoAssigneePersonIssueOpenCloseReportData")]
        public virtual async Task<IActionResult> GetSoltevoAssigneePersonIssueOpenCloseReportData([FromQuery] GetSoltevoAssigneePersonIssueOpenCloseReportDataListQuery q)
        {
            // Same report pattern for open and close counts per assignee person.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        [HttpGet("GetIssueQuestionnaireFilledRelatedToNotFilledReportData")]
        public virtual async Task<IActionResult> GetIssueQuestionnaireFilledRelatedToNotFilledReportData([FromQuery] GetIssueQuestionnaireFilledRelatedToNotFilledReportDataListQuery q)
        {
            // Same report pattern for questionnaire filled versus not-filled data.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        [HttpGet("GetIssueQuestionnaireValueReportData")]
        public virtual async Task<IActionResult> GetIssueQuestionnaireValueReportData([FromQuery] GetIssueQuestionnaireValueReportDataListQuery q)
        {
            // Same report pattern for questionnaire values.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        [HttpGet("GetDORLARIAServiceReportData")]
        public virtual async Task<IActionResult> GetDORLARIAServiceReportData([FromQuery] GetDORLARIAServiceReportDataListQuery q)
        {
            // Same report pattern for service data.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        [HttpGet("GetTALBEDEXSlaResolutionReportData")]
        public virtual async Task<IActionResult> GetTALBEDEXSlaResolutionReportData([FromQuery] GetTALBEDEXSlaResolutionReportDataListQuery q)
        {
            // Same report pattern for SLA resolution data.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        [HttpGet("GetIssueSLAAnalysisData")]
        public virtual async Task<IActionResult> GetIssueSLAAnalysisData([FromQuery] GetIssueSLAAnalysisReportDataListQuery q)
        {
            // Same report pattern for SLA analysis.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        [HttpGet("GetIssueDailyCloseAvgData")]
        public virtual async Task<IActionResult> GetIssueDailyCloseAvgData([FromQuery] GetIssueDailyCloseAvgReportDataListQuery q)
        {
            // Same report pattern for daily closing averages.
            var results = await _mediator.Send(q);
            return GetResult(results);
        }

        /// <summary>
        /// Sends DeleteIssueCommand over POST rather than DELETE and formats the outcome with
        /// CreateResult.
        /// </summary>
        [HttpPost("MarkAsRemovedIssue")]
        public virtual async Task<IActionResult> MarkAsRemovedIssue([FromBody] DeleteIssueCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        // Inline
        #region Inline

        [HttpDelete("RemoveCustomIssueAttributeValues/{issueId}/{attributeId}")]
        public async Task<IActionResult> RemoveCustomIssueAttributeValues(Guid issueId, Guid attributeId)
        {
            // Both ids come from the route; the command targets the values stored for one custom
            // attribute on one issue.
            var command = new RemoveCustomIssueAttributeValuesCommand()
            {
                IssueId = issueId,
                AttributeId = attributeId
            };
            var result = await _mediator.Send(command);
            // The result goes through DeleteResult, matching the other route-built removals.
            return DeleteResult(result);
        }

        #endregion


        /// <summary>
        /// Records a preview of the issue by the caller. The issue id comes from the route and the
        /// request body is not read, so an empty POST is enough.
        /// </summary>
        [HttpPost("UserPreviewIssue/{issueId}")]
        public virtual async Task<IActionResult> UserPreviewIssue(Guid issueId)
        {
            var command = new CreateIssuePreviewCommand()
            {
                IssueId = issueId
            };
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("Confirm")]
        public virtual async Task<IActionResult> Confirm([FromBody] ConfirmIssueCommand command)
        {
            // Confirm, Questionnaire, Change, Approve and Reject each post their own command and
            // report through UpdateResult.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("Questionnaire")]
        public virtual async Task<IActionResult> Questionnaire([FromBody] IssueQuestionnaireCommand command)
        {
            // Same pattern for submitting questionnaire data.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("Change")]
        public virtual async Task<IActionResult> Change([FromBody] ChangeIssueCommand command)
        {
            // Same pattern for the generic change command.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("Approve")]
        public virtual async Task<IActionResult> Approve([FromBody] ApproveIssueCommand command)
        {
            // Approval by an authenticated user; ApproveAnonymous below takes a different command
            // type for callers without a login.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        /// <summary>
        /// AllowAnonymous lets this run without a login; any identification of the approver must
        /// travel in ApproveAnonymousIssueCommand.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("ApproveAnonymous")]
        public virtual async Task<IActionResult> ApproveAnonymous([FromBody] ApproveAnonymousIssueCommand command)
        {
            // The command is sent unchanged; nothing here ties it to a user identity.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("Reject")]
        public virtual async Task<IActionResult> Reject([FromBody] RejectIssueCommand command)
        {
            // Rejection by an authenticated user.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        /// <summary>
        /// Anonymous counterpart of Reject, with the same AllowAnonymous override.
        /// </summary>
        [AllowAnonymous]
        [HttpPost("RejectAnonymous")]
        public virtual async Task<IActionResult> RejectAnonymous([FromBody] RejectAnonymousIssueCommand command)
        {
            // The command is sent unchanged, as in ApproveAnonymous.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        /// <summary>
        /// Grid, global-search, list, related-issue and mobile lists each take their own query
        /// type, so paging, sorting and filtering fields differ per DTO.
        /// </summary>
        [HttpGet("GetAllForGrid")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetIssueGridInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
        
        [HttpGet("GetAllForGlobalSearch")]
        public virtual async Task<IActionResult> GetAllForGlobalSearch([FromQuery] GetIssueGlobalSearchInlineListQuery command)
        {
            // List query shaped for global search.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllForList")]
        public virtual async Task<IActionResult> GetAllForList([FromQuery] GetIssueListInlineListQuery command)
        {
            // List query shaped for the list view.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllIssueRelatedIssueForList")]
        public virtual async Task<IActionResult> GetAllIssueRelatedIssueForList([FromQuery] GetIssueRelatedIssueInlineListQuery command)
        {
            // List of issues related to another issue, with filters from the query string.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetIssueMobileList")]
        public virtual async Task<IActionResult> GetIssueMobileList([FromQuery] GetIssueMobileListQuery query)
        {
            // List query shaped for the mobile client.
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetAllOpenRelatedIssues/{issueId}")]
        public virtual async Task<IActionResult> GetAllOpenRelatedIssues(Guid issueId)
        {
            // Only IssueId is set from the route; every other property of the query keeps its
            // default value.
            var query = new GetAllOpenRelatedIssuesListQuery
            {
                IssueId = issueId
            };
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetAllRelatedToCI/{id}")]
        public virtual async Task<IActionResult> GetAllRelatedToCI(Guid id)
        {
            // The route's id is the configuration item id, not an issue id.
            var query = new GetAllRelatedToCIListQuery
            {
                ConfigurationItemId = id
            };
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetAllRelatedToAsset/{id}")]
        public virtual async Task<IActionResult> GetAllRelatedToAsset(Guid id)
        {
            // The route's id is the asset id; the query lists issues related to that asset.
            var query = new GetAllRelatedToAssetListQuery()
            {
                AssetId = id
            };
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpPost("CreateIssueApproval")]
        public virtual async Task<IActionResult> Create([FromBody] CreateIssueApprovalCommand command)
        {
            // Another Create overload, reached at CreateIssueApproval and told apart from the
            // others by its command type.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AddTask")]
        public virtual async Task<IActionResult> Create([FromBody] CreateIssueTaskCommand command)
        {
            // Same overload pattern for adding a task to an issue.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }


        #region Workflow stages

        [HttpPost("CreateIssueWorkflowStageAction")]
        public virtual async Task<IActionResult> Create([FromBody] CreateIssueWorkflowStageActionCommand command)
        {
            // Same overload pattern, creating the workflow stage action that the remove and cancel
            // endpoints above address by id.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        #endregion


        [HttpGet("GetIssueAttributeWidget")]
        public virtual async Task<IActionResult> GetIssueAttributeWidget([FromQuery] GetIssueAttributeWidgetQuery command)
        {
            // Widget data for the issue form's attributes; requires a login, unlike the anonymous
            // variant below.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Anonymous variant using its own query type rather than the authenticated
        /// GetIssueAttributeWidgetQuery.
        /// </summary>
        [HttpGet("GetIssueAttributeWidgetAnonymously")]
        [AllowAnonymous]
        public virtual async Task<IActionResult> GetIssueAttributeWidgetAnonymously([FromQuery] GetIssueAttributeWidgetAnonymouslyQuery command)
        {
            // The query is bound from the query string and sent as is.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetIssueAccessPermisssionListWidgetData")]
        public virtual async Task<IActionResult> GetIssueAccessPermisssionListWidgetData([FromQuery] GetIssueAccessPermisssionListWidgetDataQuery q)
        {
            // Access-permission list data for a widget.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetIssueStatusStatisticViewWidgetData")]
        public virtual async Task<IActionResult> GetIssueStatusStatisticViewWidgetData([FromQuery] GetIssueStatusStatisticViewWidgetDataQuery q)
        {
            // Status statistics for a widget.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetIssueAccessPermisssionCompareWidgetData")]
        public virtual async Task<IActionResult> GetIssueAccessPermisssionCompareWidgetData([FromQuery] GetIssueAccessPermissionCompareWidgetDataQuery q)
        {
            // Compares access permissions for a widget.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// Runs without a login because of AllowAnonymous, even though its name has no anonymous
        /// suffix.
        /// </summary>
        [HttpGet("GetIssuePersonsWidget")]
        [AllowAnonymous]
        public virtual async Task<IActionResult> GetIssuePersonsWidget([FromQuery] GetIssuePersonsWidgetQuery command)
        {
            // The query is bound from the query string and sent as is.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Also open to callers without a login.
        /// </summary>
        [HttpGet("GetIssueBlockWidget")]
        [AllowAnonymous]
        public virtual async Task<IActionResult> GetIssueBlockWidget([FromQuery] GetIssueBlockWidgetQuery command)
        {
            // The query is bound from the query string and sent as is.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }


        [HttpPost("CreateFromTemplate")]
        public virtual async Task<IActionResult> Create([FromBody] CreateIssueFromTemplateCommand command)
        {
            // Creates an issue from a template through another Create overload.
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpGet("GetAllReservations")]
        public virtual async Task<IActionResult> GetAllReservations([FromQuery] GetReservationListQuery command)
        {
            // Lists reservations; the filters come from the query string.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetReservationConflicts")]
        public virtual async Task<IActionResult> GetReservationConflicts([FromQuery] GetReservationConflictListQuery command)
        {
            // Lists reservation conflicts; the query's fields decide which reservations are
            // compared.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpPost("CancelReservation")]
        public virtual async Task<IActionResult> CancelReservation([FromBody] CancelReservationCommand command)
        {
            // Cancels a reservation; reports through UpdateResult, not DeleteResult.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        [HttpPost("CancelSLA/{slaId}")]
        public virtual async Task<IActionResult> CancelSLA(Guid slaId)
        {
            // The SLA is addressed only by the id in the route; the request body is not read.
            var command = new CancelSLACommand
            {
                SlaId = slaId
            };
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        /// <summary>
        /// No source attribute on the parameter, but ApiController infers the body for a complex
        /// type, so the command is still read from JSON.
        /// </summary>
        [HttpPost("EditIssueSLADefinition")]
        public virtual async Task<IActionResult> EditIssueSLADefinition(EditIssueSLADefinitionCommand command)
        {
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }


        [HttpPost("UpdateIssueWorkflowStageAction")]
        public virtual async Task<IActionResult> UpdateIssueWorkflowStageAction(UpdateIssueWorkflowStageActionCommand command)
        {
            // Same inferred-body binding as EditIssueSLADefinition.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        /// <summary>
        /// The endpoint is ChangeIssueType because routing uses the attribute; the C# method shares
        /// the name EditIssueSLADefinition and is a separate overload selected by its
        /// ChangeIssueTypeCommand parameter.
        /// </summary>
        [HttpPost("ChangeIssueType")]
        public virtual async Task<IActionResult> EditIssueSLADefinition(ChangeIssueTypeCommand command)
        {
            // The command comes from the JSON body by inference, like the two actions above.
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }


        [HttpGet("GetIssueSelectedProperties")]
        public virtual async Task<IActionResult> GetIssueSelectedProperties([FromQuery] GetIssueSelectedPropertiesQuery command)
        {
            // Reads selected issue properties chosen by the query's fields.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Path and method name differ: the path is GetIssueAuthorITMAgentIdQuery, while the method
        /// is GetConfigurationItemId, a name that the action at
        /// GetIsIssueServiceByWorkflowStageActions also uses with another query type.
        /// </summary>
        [HttpGet("GetIssueAuthorITMAgentIdQuery")]
        public async Task<IActionResult> GetConfigurationItemId([FromQuery] GetIssueAuthorITMAgentIdQuery query)
        {
            // The lookup fields come from the query string.
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        /// <summary>
        /// Reads an asset id tied to the issue's author, using the query's fields.
        /// </summary>
        [HttpGet("GetIssueAuthorAgentAssetIdQuery")]
        public async Task<IActionResult> GetIssueAuthorAgentAssetIdQuery([FromQuery] GetIssueAuthorAgentAssetIdQuery query)
        {
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetObserverIds")]
        public async Task<IActionResult> GetObserverIds([FromQuery] GetObserverIdsListQuery query)
        {
            // Returns observer ids for the issue described by the query.
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetAssigneePersonIds")]
        public async Task<IActionResult> GetAssigneePersonIds([FromQuery] GetIssueAssigneePersonIdsQuery query)
        {
            // Returns assignee person ids; the next action shares this method name but has its own
            // path and query type.
            var result = await _mediator.Send(query);
            return GetResult(result);
        }
        
        /// <summary>
        /// Path GetAssigneeGroupId, served by a method overload named GetAssigneePersonIds that
        /// differs only by taking GetIssueAssigneeGroupIdQuery.
        /// </summary>
        [HttpGet("GetAssigneeGroupId")]
        public async Task<IActionResult> GetAssigneePersonIds([FromQuery] GetIssueAssigneeGroupIdQuery query)
        {
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        /// <summary>
        /// Returns ActionResult&lt;bool&gt; rather than IActionResult and bypasses GetResult. The
        /// handler's value is returned through the implicit conversion to ActionResult&lt;bool&gt;,
        /// so callers get the raw value in the body.
        /// </summary>
        [HttpGet("CheckObservePerson")]
        public async Task<ActionResult<bool>> CheckObservePerson([FromQuery] CheckObservePersonIssueQuery query)
        {
            var result = await _mediator.Send(query);
            // No result helper is applied here, so this response is shaped differently from the
            // other reads.
            return result;
        }

        [HttpGet("GetIsIssueServiceByWorkflowStageActions")]
        public async Task<IActionResult> GetConfigurationItemId([FromQuery] GetIsIssueServiceByWorkflowStageActionsQuery query)
        {
            // The second GetConfigurationItemId overload, reached at its own path.
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetFirstOpenIssueIdReportedByInCategory")]
        public async Task<IActionResult> GetFirstOpenIssueIdReportedByInCategory([FromQuery] GetFirstOpenIssueIdReportedByInCategoryQuery q)
        {
            // Returns one issue id chosen by the handler from the query's reporter and category
            // fields.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetAllAssigneePersonsWithAbsentPerson")]
        public async Task<IActionResult> GetAllAssigneePersonsWithAbsentPerson([FromQuery] GetAssigneePersonsWithAbsentPersonQuery q)
        {
            // The list includes absent persons, as requested by the query type.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetAllRelatedJiraAssigness")]
        public async Task<IActionResult> GetAllRelatedJiraAssigness([FromQuery] GetAllRelatedJiraAssignessQuery q)
        {
            // Returns related assignees through the same query-and-GetResult path as the other
            // reads.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("AllRelatedIssuesForGrid")]
        public async Task<IActionResult> GetAllRelatedIssuesForGrid([FromQuery] GetAllRelatedIssuesForGridListQuery q)
        {
            // The path has no Get prefix even though the method name does.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }


        [HttpGet("GetFirstNotConfirmIssueIdReportedByInCategory")]
        public async Task<IActionResult> GetFirstNotConfirmIssueIdReportedByInCategoryQuery([FromQuery] GetFirstNotConfirmIssueIdReportedByInCategoryQuery q)
        {
            // Counterpart of GetFirstOpenIssueIdReportedByInCategory for issues that are not yet
            // confirmed.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// A read exposed as POST and open to callers without a login. The query has no source
        /// attribute, so ApiController binds it from the JSON body.
        /// </summary>
        [HttpPost("GetAnonymousIssueFormAttributes")]
        [AllowAnonymous]
        public async Task<IActionResult> GetAnonymousIssueFormAttributes(GetAnonymousIssueFormAttributeListQuery query)
        {
            // Returns through GetResult even though the request is a POST.
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetIssueProtocolList")]
        public virtual async Task<IActionResult> GetIssueProtocolList([FromQuery] GetIssueProtocolListQuery q)
        {
            // Returns the issue's protocol entries from the query's filters.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }


        [HttpGet("GetIssueAttachmentProtocolList")]
        public virtual async Task<IActionResult> GetIssueAttachmentProtocolList([FromQuery] GetIssueAttachmentProtocolListQuery q)
        {
            // Returns protocol entries for attachments.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// Path GetIssuesCount, served by a GetAllForGrid overload that takes GetIssuesCountQuery
        /// instead of the grid list query.
        /// </summary>
        [HttpGet("GetIssuesCount")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetIssuesCountQuery q)
        {
            // The count query is sent as bound; only its type separates it from the grid request.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }


        [HttpGet("GetIssueIdsList")]
        public virtual async Task<IActionResult> GetIssueIdsList([FromQuery] GetIssueIdsListQuery q)
        {
            // Returns only issue ids, filtered by the query.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetAllPlannedChanges")]
        public virtual async Task<IActionResult> GetAllPlannedChanges([FromQuery] GetPlannedChangesListQuery q)
        {
            // Planned changes follow the same query-and-GetResult path as the other list reads.
            var result = await _mediator.Send(q);
            return GetResult(result);
        }
    }
}
