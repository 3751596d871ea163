/*
 * Updates a form node. Translation ids are assigned on the request, and the node is loaded with
 * its Form. The node's name and description fields are overwritten, and the Form row gets the
 * request's form definition plus person-selection settings stored as JSON. The node and Form are
 * edited through separate repositories and saved with one commit, and the result wraps the lookup.
 */
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Shared.Workflow;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Utilities.DataQueries;
using System.Threading;
using System.Threading.Tasks;
using System;
namespace Pelbefen.BusinessLogic.HelpDesk.Workflow.CommandHandlers
{
  public class UpdateWorkflowNodeFormCommandHandler
    : UpdateCommandHandler<UpdateWorkflowNodeFormCommand, WorkflowNode>
  {
    /// <summary>
    /// Passed to the shared translation helper that sets NameId and DescriptionId on the request.
    /// </summary>
    private readonly TranslationService translationService;

    public UpdateWorkflowNodeFormCommandHandler(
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

    public override async Task<ICommandResult> Handle(UpdateWorkflowNodeFormCommand request, CancellationToken cancellationToken)
    {
      // Must precede the copying of NameId and DescriptionId onto the node below.
      await WorkflowNodeTranslationHelper.AssignTranslationIds(this.translationService, request);

      // Form is included because its FormDefinitionId and Parameters are written below.
      var dao = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith("Form"));
      if (dao.Data.Count == 0)
      {
        // Returns the empty lookup before request.PersonParameters is read, so a missing node
        // never touches it.
        return new CommandResult(dao);
      }


      // Copies only part of the settings the approval handler stores. There is no
      // ManagerHierarchyLevel, no UserGroupMask and no group-membership options, so none of these
      // can reach the form JSON. The new string replaces the stored one whole.
      WorkflowFormParameters formParameters = new()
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

        PersonIds = request.PersonParameters.PersonIds,
        UserGroupIds = request.PersonParameters.UserGroupIds,


        PersonsRelatedToCIRelationTypeIds = request.PersonParameters.PersonsRelatedToCIRelationTypeIds,

        PersonsWithJobTitlesFromReporterDepartment = request.PersonParameters.PersonsWithJobTitlesFromReporterDepartment,
        PersonsWithJobTitlesFromReporterOrganizationalStructure = request.PersonParameters.PersonsWithJobTitlesFromReporterOrganizationalStructure,

        KnowledgeBasePostRelatedPersonContexts = request.PersonParameters.KnowledgeBasePostRelatedPersonContexts,
      };

      dao.Data[0].NameId = request.NameId;
      dao.Data[0].NameOld = request.NameOld;
      // With no description sent, the node keeps the translation it has: the posted id names none stored.
      dao.Data[0].DescriptionId = request.Description is null ? dao.Data[0].DescriptionId : request.DescriptionId;
      dao.Data[0].DescriptionOld = request.DescriptionOld;
      // Expects the loaded node to have a Form. Without one, this dereference throws before
      // anything is saved.
      dao.Data[0].Form.FormDefinitionId = request.FormDefinitionId;
      dao.Data[0].Form.Parameters = JsonConvert.SerializeObject(formParameters);
      await GetCRUDDAORepository().EditAsync(dao.Data[0]);
      // The Form row has its own repository, so it is edited separately from the node.
      await this._context.WorkflowFormRepository.EditAsync(dao.Data[0].Form);
      // A single commit covers both edits.
      await _context.CommitAsync();
      // Returns the lookup result holding the edited node and its Form.
      return new CommandResult(dao);
    }
  }
}
