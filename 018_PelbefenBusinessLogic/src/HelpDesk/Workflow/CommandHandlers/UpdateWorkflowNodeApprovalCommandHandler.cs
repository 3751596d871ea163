/*
 * Saves an approval node's name, description and approval settings. Translation ids are first
 * assigned on the request. The node is then loaded with its Approval and its name and description
 * translation entries, and its fields are overwritten from the request. The approval settings are
 * written as JSON into the Approval row. Node and Approval are edited through their own
 * repositories and saved with one commit. The result wraps the loaded lookup, not a single id.
 */
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using AutoMapper;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Workflow;
using Pelbefen.Utilities.DataQueries;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
  public class UpdateWorkflowNodeApprovalCommandHandler
    : UpdateCommandHandler<UpdateWorkflowNodeApprovalCommand, WorkflowNode>
  {
    /// <summary>
    /// Passed to the shared translation helper, which sets the translation ids on the request
    /// before they are copied onto the node.
    /// </summary>
    private readonly TranslationService translationService;

    public UpdateWorkflowNodeApprovalCommandHandler(
      DAOContext context,
      IMapper mapper,
      TranslationService translationService
      )
      : base(context, mapper)
    {
      this.translationService = translationService;
    }

    protected override ICRUDDAORepository<WorkflowNode> GetCRUDDAORepository()
    {
      return _context.WorkflowNodeRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateWorkflowNodeApprovalCommand request, CancellationToken cancellationToken)
    {
      // Must come first: the NameId and DescriptionId copied onto the node below are read from the
      // request after this call.
      await WorkflowNodeTranslationHelper.AssignTranslationIds(this.translationService, request);
      // Flattens the person-selection settings from request.PersonParameters and the approval
      // options held directly on the request into one object. It is built before the node lookup,
      // so PersonParameters must not be null even when the node is missing. The JSON replaces the
      // stored value whole, so a setting left out here is not kept.
      WorkflowApprovalParameters approvalParametrs = new()
      {
        AllServiceDeskAgents = request.PersonParameters.AllServiceDeskAgents,
        IssueAssigneePersons = request.PersonParameters.IssueAssigneePersons,
        IssueLastAssignedPerson = request.PersonParameters.IssueLastAssignedPerson,
        IssueAssigneeGroup = request.PersonParameters.IssueAssigneeGroup,

        IssueObservers = request.PersonParameters.IssueObservers,
        IssueLastAssignedObserver = request.PersonParameters.IssueLastAssignedObserver,
        IssueObserverGroup = request.PersonParameters.IssueObserverGroup,

        IssueAuthor = request.PersonParameters.IssueAuthor,
        IssueReporter = request.PersonParameters.IssueReporter,

        IssueAuthorManager = request.PersonParameters.IssueAuthorManager,
        IssueReporterManager = request.PersonParameters.IssueReporterManager,

        IssueReporterUserGroupManager = request.PersonParameters.IssueReporterUserGroupManager,
        IssueReporterOrganizationalStructureManager = request.PersonParameters.IssueReporterOrganizationalStructureManager,
        IssueReporterOrganizationalStructureManagementUserGroup = request.PersonParameters.IssueReporterOrganizationalStructureManagementUserGroup,
        IssueReporterLocationStructureManager = request.PersonParameters.IssueReporterLocationStructureManager,
        IssueReporterLocationStructureManagementUserGroup = request.PersonParameters.IssueReporterLocationStructureManagementUserGroup,

        ManagerRoleIds = request.PersonParameters.ManagerRoleIds,
        ManagerJobTitles = request.PersonParameters.ManagerJobTitles,
        ManagerHierarchyLevel = request.PersonParameters.ManagerHierarchyLevel,

        PersonIds = request.PersonParameters.PersonIds,
        UserGroupIds = request.PersonParameters.UserGroupIds,
        UserGroupMask = request.PersonParameters.UserGroupMask,


        PersonsRelatedToCIRelationTypeIds = request.PersonParameters.PersonsRelatedToCIRelationTypeIds,

        PersonsWithJobTitlesFromReporterDepartment = request.PersonParameters.PersonsWithJobTitlesFromReporterDepartment,
        PersonsWithJobTitlesFromReporterOrganizationalStructure = request.PersonParameters.PersonsWithJobTitlesFromReporterOrganizationalStructure,

        AddApprovalsByConfigurationItems = request.AddApprovalsByConfigurationItems,
        GroupApprovalOrRejectionForAllCIs = request.GroupApprovalOrRejectionForAllCIs,
        RequireOnlyOneApprovalOrRejection = request.RequireOnlyOneApprovalOrRejection,
        RequireOnlyOnePersonApprovalOrRejectionInWorkflow = request.RequireOnlyOnePersonApprovalOrRejectionInWorkflow,
        SkipPreviouslyRejectedCIs = request.SkipPreviouslyRejectedCIs,

        AcceptanceFormId = request.AcceptanceFormId,
        RejectionFormId = request.RejectionFormId,
        AcceptanceRuleActionIds = request.AcceptanceRuleActionIds,
        RejectionRuleActionIds = request.RejectionRuleActionIds,

        KnowledgeBasePostRelatedPersonContexts  = request.PersonParameters.KnowledgeBasePostRelatedPersonContexts,

        MembersOfGroupsRelatedToIssueReporterOrganizationalStructure = request.PersonParameters.MembersOfGroupsRelatedToIssueReporterOrganizationalStructure,
        MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask = request.PersonParameters.MembersOfGroupsRelatedToIssueReporterOrganizationalStructureMask,
      };
      // Approval is included because its Parameters are written below. The Name and Description
      // translation entries are loaded with the node as well.
      var dao = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith("Approval").AddWith("Name.Entries").AddWith("Description.Entries"));
      // No node with this id: the empty lookup is wrapped and returned, with nothing edited or
      // committed.
      if (dao.Data.Count == 0)
      {
        return new CommandResult(dao);
      }
      dao.Data[0].NameId = request.NameId;
      dao.Data[0].NameOld = request.NameOld;
      // With no description sent, the node keeps the translation it has: the posted id names none stored.
      dao.Data[0].DescriptionId = request.Description is null ? dao.Data[0].DescriptionId : request.DescriptionId;
      dao.Data[0].DescriptionOld = request.DescriptionOld;
      // Expects the loaded node to have an Approval. Without one, this dereference throws before
      // anything is saved.
      dao.Data[0].Approval.Parameters = JsonConvert.SerializeObject(approvalParametrs);
      await GetCRUDDAORepository().EditAsync(dao.Data[0]);
      // The Approval row is edited through its own repository, separately from the node.
      await this._context.WorkflowApprovalRepository.EditAsync(dao.Data[0].Approval);
      // A single commit covers both edits.
      await _context.CommitAsync();
      // Returns the lookup result, whose only row is the node just edited.
      return new CommandResult(dao);
    }
  }
}
