/*
 * Adds the Problem issue type and the setup around it for the current DralaDexId. Every existing
 * issue status is linked to the type, and a PossibilityToAddProblem permission is placed under the
 * asset-management full-access permission. A default issue form, a condition that selects that
 * form for this type, three form attributes, and agent and client dashboards filled with issue
 * panel widgets are also built. Display names for the form, the dashboards and the condition are
 * chosen from the user language before anything is built. All entities are committed together, and
 * the permission is then granted to the admin and issue assignee roles. The local functions below
 * capture context and the chosen strings.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds our problem issue type.
/// </summary>
public class IssueTypeProblemDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // These stay empty for any language other than EN_US, PL_PL or DE_DE, so in that case the
        // form, both dashboards and the condition are saved with empty names.
        var transl1 = "";
        var transl2 = "";
        var transl3 = "";
        if (context.UserLanguage == LanguageCode.EN_US)
        {
            transl1 = "Default problem form";
            transl2 = "Default Agent Template";
            transl3 = "Report Type 'Problem'";
        }
        else if (context.UserLanguage == LanguageCode.PL_PL)
        {
            transl1 = "Domyślny formularz problemu";
            transl2 = "Domyślny szablon agenta";
            transl3 = "Typ zgłoszenia 'Problem'";
        }
        else if (context.UserLanguage == LanguageCode.DE_DE)
        {
            transl1 = "Standardproblemformular";
            transl2 = "Standard-Agent-Vorlage";
            transl3 = "Berichtstyp „Problem“";
        }
        
        // Statuses are read before the type is built, so the type is linked to every status that
        // exists at this moment.
        var issueStatuses = (await context.IssueStatusRepository.GetAllAsync()).Data;

        // OrderIndex 4 places Problem after the four standard types, which use 0 to 3. Its mask
        // starts with P/.
        var problem = new IssueType()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Mask = "P/%Auto%/%yyyy%/%mm%/%dd%",
            Name = Translation.CreateSystem("IssueType_Problem", "Problem", "Problem", "Problem", "Problema"),
            OrderIndex = 4,
            SystemTypeCode = IssueTypeCode.Problem,
        };

        // Each link sets only IssueStatusId. When there are no statuses, the list is left empty
        // and the type has no statuses.
        problem.IssueTypeStatus = new List<IssueTypeStatus>();
        foreach (var issueStatus in issueStatuses)
        {
            problem.IssueTypeStatus.Add(new IssueTypeStatus()
            {
                IssueStatusId = issueStatus.Id,
            });
        }

        // The lookup returns a nullable id, as the warehouse seeder shows by reading .Value from
        // the same call. Here the result is used as ParentId without a check.
        var createPermissionId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssetManagement);

        var possibilityToAddProblem =
            new Permission((int)PermissionCode.PossibilityToAddProblem, PermissionCode.PossibilityToAddProblem.ToString(),
                context.DralaDexId)
            {
                ParentId = createPermissionId,
            };

        // The form is marked default, is tied to the HelpDesk module and the Issue business object
        // and form type, and the Create helper makes it visible to both agents and users.
        var formProblem = Create(transl1, (int)Pelbefen.Shared.Common.MHModule.HelpDesk, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue, (int)Pelbefen.Shared.FormDefinitionType.Issue,
            _default: true);

        // CreateFormAttribute reads Id and Label.Key from these results, so each system attribute
        // must already exist for the seeding to succeed.
        var issueSubjectAttribute =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueSubject);
        var issueDescriptionAttribute =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueDescription);
        var issueAttachmentsAttribute =
            await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAttachments);
        
        
        // Only definitions of the IssueDetailsPanelWidget type are loaded. FindId tells them apart
        // by the panel type stored in each definition's Parameters JSON.
        var widgetDefinitions = (await context.WidgetDefinitionRepository.GetAllWithWidgetTypesAsync(
                new List<string>
                {
                    "IssueDetailsPanelWidget",
                }, new DataQuery()))
            .Data;
        // The dashboard's SystemTypeCode is set to the new type's Guid, which ties the dashboard
        // to the Problem type.
        var agentDashboard = CreateDashboard(problem.Id);

        var agentWidgets = new List<DashboardWidget>();
        // Arguments are x, y, width and height. For example, Details fills x 0 to 1 and y 0 to 2,
        // Attachments starts at x 2 on row 0 with height 1, and Comments sits below it at x 2, y 1
        // with height 5.
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.Details, 0, 0, 2, 3);
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.Attachments, 2, 0, 4, 1);
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.Attributes, 6, 3, 2, 3);
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.ActionButtons, 0, 3, 2, 1);
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.Comments, 2, 1, 4, 5);
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.History, 6, 0, 2, 3);
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.Forwards, 0, 6, 8, 4);
        TryAdd(agentWidgets, widgetDefinitions, IssuePanelType.Relations, 0, 4, 2, 2);
        // TryAdd quietly skips any panel type that has no definition, so the list can be shorter
        // than eight or even empty.
        if (agentWidgets.Count > 0)
        {
            agentDashboard.Widgets.AddRange(agentWidgets);
        }
        // The client dashboard gets the same eight-panel layout as the agent dashboard. Only its
        // flags and description differ.
        var clientDashboard = CreateClientDashboard(problem.Id);
    
        var clientwidgets = new List<DashboardWidget>();
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.Details, 0, 0, 2, 3);
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.Attachments, 2, 0, 4, 1);
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.Attributes, 6, 3, 2, 3);
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.ActionButtons, 0, 3, 2, 1);
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.Comments, 2, 1, 4, 5);
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.History, 6, 0, 2, 3);
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.Forwards, 0, 6, 8, 4);
        TryAdd(clientwidgets, widgetDefinitions, IssuePanelType.Relations, 0, 4, 2, 2);
        if (clientwidgets.Count > 0)
        {
            clientDashboard.Widgets.AddRange(clientwidgets);
        }

        // The condition and the form attributes refer to problem.Id and formProblem.Id. Those ids
        // were assigned in memory when the objects were built, so they are already known before
        // any save.
        await context.IssueTypeRepository.AddAsync(problem);
        await context.Permissions.AddAsync(possibilityToAddProblem);
        await context.FormDefinitionRepository.AddAsync(formProblem);
        await context.FormDefinitionCondition.AddAsync(CreateCondition(transl3, problem.Id, formProblem.Id));

        // All three attributes go in layout section 1, ordered subject, then description, then
        // attachments, with indexes 0, 1 and 2.
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formProblem.Id, issueSubjectAttribute, 0, 1));
        await context.FormAttributeRepository.AddAsync(
            CreateFormAttribute(formProblem.Id, issueDescriptionAttribute, 1, 1));
        await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formProblem.Id, issueAttachmentsAttribute,
            2, 1));
        await context.DashboardRepository.AddAsync(agentDashboard);
        await context.DashboardRepository.AddAsync(clientDashboard);

        // The role grants come only after this commit, so the new permission is already saved when
        // MissingRolePermissionsService runs.
        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(context, new()
        {
            (int)PermissionCode.PossibilityToAddProblem,
        });
        await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new()
        {
            (int)PermissionCode.PossibilityToAddProblem,
        });

        // Agent and User are always true. The _default parameter is passed explicitly above,
        // although it already defaults to true.
        FormDefinition Create(string name, int module, int businessObject, int type, bool _default = true)
        {
            return new FormDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Default = _default,
                Module = module,
                BusinessObject = businessObject,
                Type = type,
                Agent = true,
                User = true
            };
        }
        // The condition compares IssueType.Id using IN against a JSON list of ids. For one id g,
        // the right operand is {"IssueTypeIds":["g"]}, so this form is chosen only for the Problem
        // type.
        FormDefinitionCondition CreateCondition(string name, Guid typeId, Guid formId)
        {
            return new FormDefinitionCondition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                LeftOperandValue = "IssueType.Id",
                Operator = "IN",
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IssueTypeConditionParams()
                {
                    IssueTypeIds = new() { typeId },
                }),
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType,
                FormDefinitionId = formId
            };
        }
        // The label wraps the attribute's translation key, so a key K becomes "#{K}".
        // AttributeRequired is 1 when Required is true or null and 0 only when it is false.
        FormAttribute CreateFormAttribute(Guid formId, AttributeDefinition attribute, int layoutOrderIndex,
            int layoutSectionNumber, string? defaultValue = null)
        {
            return new FormAttribute
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                FormId = formId,
                AttributeId = attribute.Id,
                LayoutOrderIndex = layoutOrderIndex,
                LayoutSectionNumber = layoutSectionNumber,
                Label = "#{" + attribute.Label.Key + "}",
                AttributeRequired = attribute.Required != false ? 1 : 0,
                DefaultValue = defaultValue
            };
        }

        // The agent dashboard has IsAgent set and IsUser cleared. It has no owning user, Module
        // None, and takes the localized template name from transl2.
        Dashboard CreateDashboard(Guid typeCode)
        {
            return new Dashboard()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl2,
                Description = "Default Agent",
                IsDefault = true,
                IsAgent = true,
                IsUser = false,
                Widgets = new(),
                Module = MHModule.None,
                SystemTypeCode = typeCode,
                UserIdentityId = null,
            };
        }

        // This mirrors CreateDashboard with the agent and user flags swapped. It also reuses
        // transl2, so both dashboards share one name.
        Dashboard CreateClientDashboard(Guid typeCode)
        {
            return new Dashboard()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl2,
                Description = "Default Client",
                IsDefault = true,
                IsAgent = false,
                IsUser = true,
                Widgets = new(),
                Module = MHModule.None,
                SystemTypeCode = typeCode,
                UserIdentityId = null,
            };
        }

        // The widget stores the definition id and its grid position and size as given. The caller
        // adds it to a dashboard's Widgets list.
        DashboardWidget CreateDefinitionWidget(Guid definitionId, int x, int y, int width, int height)
        {
            return new DashboardWidget()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                DefinitionId = definitionId,
                X = x,
                Y = y,
                Width = width,
                Height = height,
            };
        }


        // Each definition's Parameters JSON is deserialized in list order, and the id of the first
        // one whose PanelType matches is returned. It returns null when none match or the list is
        // empty.
        static Guid? FindId(IssuePanelType issuePanelType, List<WidgetDefinition> definitionsList)
        {
            foreach (var definition in definitionsList)
            {
                var parameters = Newtonsoft.Json.JsonConvert.DeserializeObject<WidgetIssueDetailsPanelParameters>(
                    definition.Parameters);
                if (parameters.PanelType == issuePanelType)
                {
                    return definition.Id;
                }
            }

            return null;
        }

        // A widget is added only when FindId finds a definition for the panel type, so the order
        // of calls sets the order of widgets in the list.
        void TryAdd(
            List<DashboardWidget> widgets,
            List<WidgetDefinition> definitionsList,
            IssuePanelType issuePanelType,
            int x,
            int y,
            int width,
            int height)
        {
            var id = FindId(issuePanelType, definitionsList);
            if (id != null)
            {
                widgets.Add(CreateDefinitionWidget(id.Value, x, y, width, height));
            }
        }
    }
}
