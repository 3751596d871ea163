/*
 * Seeds an issue-details panel widget for workflow stage actions and three workflow-action
 * permissions, each parented to the permission found by the FullAccessToWorkflows code. The widget
 * and the permissions are committed together. Only after that commit are the same three codes
 * granted to the admin role.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class IssueWorkflowActionWidgetDefinitonDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var widgetDefinition_wf = CreateWidgetDefinition(context, IssuePanelType.WorkflowStageActions, "Workflow stage actions", "Akcje etapu obiegu", "Workflow-Phasenaktionen", "Acciones de la etapa del flujo de trabajo");
        await context.WidgetDefinitionRepository.AddAsync(widgetDefinition_wf);

        // The parent is looked up by code, so it must already exist. If the lookup returns null,
        // reading .Value on the next line throws InvalidOperationException.
        var workflowActionPermissionParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToWorkflows);

        await context.Permissions.AddAsync(CreateWorkflowActionPermission(context, PermissionCode.FullAccessToWorkflows, workflowActionPermissionParentId!.Value));
        await context.Permissions.AddAsync(CreateWorkflowActionPermission(context, PermissionCode.PossibilityToCloseIssue, workflowActionPermissionParentId.Value));
        await context.Permissions.AddAsync(CreateWorkflowActionPermission(context, PermissionCode.PossibilityToAssignAssigneePerson, workflowActionPermissionParentId.Value));

        await context.CommitAsync();
        // This runs after the commit and receives the three codes as plain integers, matching the
        // ids given to the new permissions.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.FullAccessToWorkflows, (int)PermissionCode.PossibilityToCloseIssue, (int)PermissionCode.PossibilityToAssignAssigneePerson });
    }

    /// <summary>
    /// Returns an unsaved widget definition. Interpolating the enum yields its name, so
    /// WorkflowStageActions gives the translation key WidgetDefinition_WorkflowStageActions. The
    /// panel type is stored as serialized JSON parameters.
    /// </summary>
    private static WidgetDefinition CreateWidgetDefinition(DAOContext context, IssuePanelType type, string titleEn, string titlePl, string titleDe, string titleEs)
    {
        return new WidgetDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "IssueDetailsPanelWidget",
            Title = Translation.CreateSystem($"WidgetDefinition_{type}", titleEn, titlePl, titleDe, titleEs),
            Parameters = JsonConvert.SerializeObject(new WidgetIssueDetailsPanelParameters(type)),
            IsUser = false
        };
    }

    /// <summary>
    /// Passes the enum's integer value and its name to the permission constructor, then sets the
    /// parent id.
    /// </summary>
    private static Permission CreateWorkflowActionPermission(DAOContext context, PermissionCode code, Guid parentId)
    {
        var permission = new Permission((int)code, code.ToString(), context.DralaDexId);
        permission.ParentId = parentId;
        return permission;
    }
}
