/*
 * Seeds the Change issue type in four committed stages. First the type is created, linked to every
 * existing status, and given a creation permission that is granted to the admin role. Then a
 * default request form is added, with a condition tying it to the new type and four attribute
 * fields. Last come one category under the type and default agent and client dashboards. Each
 * stage reuses the type's Id, which is generated in code, and dashboard widgets are resolved by
 * matching panel types against widget definition parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
using Pelbefen.Utilities.DataQueries;
using HelpDesk_Entities_IssueType = Pelbefen.Domain.Entities.HelpDdesk.IssueType;
using HelpDesk_Services_RuleConditions = Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the Service Change (IssueType.Change) system type:
/// - Issue type definition with its statuses and creation permission
/// - Request form "Default change form" with standard fields
/// - Issue category "System/Software Update"
/// - Default Agent/Client dashboards with canonical panel layout
/// </summary>
internal class IssueTypeChangeDataSeeder : IDataSeeder
{
    /// <summary>
    /// Runs the stages in order, each ending with CommitAsync. The permission is committed before
    /// the admin-role grant, and the form, its condition and its attributes are committed together.
    /// The local factory functions below capture context, so every entity they build carries the
    /// same DralaDexId.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // -------------------------------------------------------
        // Determine language-dependent strings
        // -------------------------------------------------------
        var lang = context.UserLanguage;
        var defaultChangeFormName = "";
        var changeFormConditionName = "";

        // Only English, Polish and German set the form and condition names here; any other
        // language code leaves both at their initial values.
        if (lang == LanguageCode.EN_US)
        {
            defaultChangeFormName = "Default change form";
            changeFormConditionName = "Report Type 'Change'";
        }
        else if (lang == LanguageCode.PL_PL)
        {
            defaultChangeFormName = "Domyślny formularz zmiany";
            changeFormConditionName = "Typ zgłoszenia 'Zmiana'";
        }
        else if (lang == LanguageCode.DE_DE)
        {
            defaultChangeFormName = "Standardänderungsformular";
            changeFormConditionName = "Berichtstyp „Änderungen“";
        }

        // -------------------------------------------------------
        // Step 1: Create IssueType.Change
        // -------------------------------------------------------
        var statuses = (await context.IssueStatusRepository.GetAllAsync()).Data;

        // The Id is assigned here rather than by the store, so the condition, category and
        // dashboards can reference changeType.Id before any commit.
        var changeType = new HelpDesk_Entities_IssueType
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Mask = "C/%Auto%/%yyyy%/%mm%/%dd%",
            Name = Translation.CreateSystem("IssueType_Change", "Change", "Zmiana", "Ändern", "Cambio"),
            OrderIndex = 5,
            SystemTypeCode = IssueTypeCode.Change,
            IssueTypeStatus = new List<IssueTypeStatus>(),
        };

        // Link every existing status to the change type
        foreach (var status in statuses)
        {
            // One link entry is added per status returned by the repository; if no statuses exist,
            // the type is saved with an empty list.
            changeType.IssueTypeStatus.Add(new IssueTypeStatus
            {
                IssueStatusId = status.Id,
            });
        }

        await context.IssueTypeRepository.AddAsync(changeType);

        // Add permission for creating "change" type requests
        var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToIssues);
        // The new permission is placed under the FullAccessToIssues permission, and its numeric
        // code and name both come from the same enum member.
        var permission = new Permission((int)PermissionCode.PossibilityToAddIssueTypeChange, PermissionCode.PossibilityToAddIssueTypeChange.ToString(), context.DralaDexId)
        {
            ParentId = parentId,
        };
        await context.Permissions.AddAsync(permission);
        await context.CommitAsync();
        // Passes the new permission code in a one-element collection expression, after the commit
        // above has persisted the permission.
        await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PossibilityToAddIssueTypeChange]);

        // -------------------------------------------------------
        // Step 2: Create form definition
        // -------------------------------------------------------
        var formDefinition = FormDefinitionFactory(defaultChangeFormName, 0, 0, 0);

        // Look up attribute definitions
        var subjectAttr = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueSubject);
        // These lookups must all find their system attribute, because the calls to
        // FormAttributeFactory dereference them with the null-forgiving operator.
        var descriptionAttr = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueDescription);
        var configItemsAttr = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueConfigurationItems);
        var attachmentsAttr = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAttachments);

        // Adding the form before its condition and attributes is safe without a commit, because
        // their FormDefinitionId and FormId come from the form's client-side Guid.
        await context.FormDefinitionRepository.AddAsync(formDefinition);

        // Look up ITSystem CI type for lookup filter
        var ciTypeResult = await context.AssetCITypesRepository.GetBySystemTypeCodeAsync(SystemAssetCITypeCode.ITSystem);
        // When several ITSystem CI types are returned, only the first is used for the filter.
        var itSystemCIType = ciTypeResult.Data.FirstOrDefault();
        var systemCIHorizonGuid = itSystemCIType?.Id;
        // Replace is used instead of string.Format because the JSON braces would otherwise be read
        // as format items; the result is a filter whose CITypeId value holds the ITSystem type's
        // Id.
        var ciSearchFilter = @"{""filters"":[{""field"":""HorizonFilter.CITypeId"",""value"":[{""Id"":""{0}""}],""operator"":""eq""}]}".Replace("{0}", systemCIHorizonGuid.ToString() ?? "");

        // Condition: apply form only when IssueType = 'Zmiana'
        await context.FormDefinitionCondition.AddAsync(CreateTypeCondition(changeFormConditionName, changeType.Id, formDefinition.Id));

        // Form attributes
        await context.FormAttributeRepository.AddAsync(FormAttributeFactory(formDefinition.Id, subjectAttr!, 0, 1));
        // The third argument sets the field order (0 to 3 down the form), and every field goes in
        // section 1.
        await context.FormAttributeRepository.AddAsync(FormAttributeFactory(formDefinition.Id, descriptionAttr!, 1, 1));
        // Only the configuration items field gets the filter, limiting its lookup to CIs of the
        // ITSystem type.
        await context.FormAttributeRepository.AddAsync(FormAttributeFactory(formDefinition.Id, configItemsAttr!, 2, 1, dataFilter: ciSearchFilter));
        await context.FormAttributeRepository.AddAsync(FormAttributeFactory(formDefinition.Id, attachmentsAttr!, 3, 1));

        await context.CommitAsync();

        // -------------------------------------------------------
        // Step 3: Create IssueCategory "System/Software Update"
        // -------------------------------------------------------
        var catId = Guid.NewGuid();
        // Both translation keys embed catId, so every seeded category gets keys of its own.
        var categoryEntity = new IssueCategory
        {
            Id = catId,
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem($"IssueCategory_{catId}_Name", "System/Software Update", "Aktualizacja systemu/oprogramowania", "System-/Softwareaktualisierung", "Actualización del sistema / software"),
            FullPathName = Translation.CreateSystem($"IssueCategory_{catId}_FullPathName", "System/Software Update", "Aktualizacja systemu/oprogramowania", "System-/Softwareaktualisierung", "Actualización del sistema / software"),
            Icon = "fab fa-instalod",
            IssueTypeId = changeType.Id,
            SystemCategoryCode = SystemCategoryCode.SystemSoftwareUpdate,
        };
        await context.IssueCategoryRepository.AddAsync(categoryEntity);
        await context.CommitAsync();

        // -------------------------------------------------------
        // Step 4: Create standard default dashboards
        // -------------------------------------------------------
        var widgetDefinitionsResult = await context.WidgetDefinitionRepository.GetAllWithWidgetTypesAsync(["IssueDetailsPanelWidget"], new DataQuery());
        var definitionsList = widgetDefinitionsResult.Data;

        // Agent dashboard
        var agentDashboard = DashboardFactory(changeType.Id);
        var agentWidgets = new List<DashboardWidget>();
        // Arguments are x, y, width and height. No agent widget ends past column 8: for example,
        // MainPanel at x 2 with width 4 ends at 6, and WorkflowActions at x 6 with width 2 ends at
        // 8. Calendar covers rows 0 to 2, so ReportType starts at y 3.
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.Calendar, 0, 0, 2, 3);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.MainPanel, 2, 0, 4, 3);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.WorkflowActions, 6, 0, 2, 2);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.RevisionLog, 6, 2, 2, 4);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.ReportType, 0, 3, 2, 3);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.Subsidiary, 2, 3, 4, 7);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.SemafindReport, 0, 6, 2, 2);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.UserInfo, 6, 6, 2, 2);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.Client, 0, 8, 2, 2);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.ResponsibleUser, 6, 8, 2, 1);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.DueDate, 6, 9, 2, 1);
        AddDashboardWidget(agentWidgets, definitionsList, IssuePanelType.Deadline, 0, 10, 8, 4);
        if (agentWidgets.Count > 0) agentDashboard.Widgets.AddRange(agentWidgets);
        await context.DashboardRepository.AddAsync(agentDashboard);

        // The client template differs from the agent one through isAgent false and isUser true,
        // and its layout has no workflow, responsible user or deadline panels.
        var clientDashboard = DashboardFactory(changeType.Id, isAgent: false, isUser: true, name: "Default Client Template", description: "Default Client");
        var clientWidgets = new List<DashboardWidget>();
        AddDashboardWidget(clientWidgets, definitionsList, IssuePanelType.Calendar, 0, 0, 2, 3);
        AddDashboardWidget(clientWidgets, definitionsList, IssuePanelType.MainPanel, 2, 0, 4, 3);
        AddDashboardWidget(clientWidgets, definitionsList, IssuePanelType.RevisionLog, 6, 0, 2, 8);
        AddDashboardWidget(clientWidgets, definitionsList, IssuePanelType.ReportType, 0, 3, 2, 4);
        AddDashboardWidget(clientWidgets, definitionsList, IssuePanelType.Subsidiary, 2, 3, 4, 7);
        AddDashboardWidget(clientWidgets, definitionsList, IssuePanelType.SemafindReport, 0, 7, 2, 3);
        AddDashboardWidget(clientWidgets, definitionsList, IssuePanelType.CreatedDate, 6, 8, 2, 2);
        if (clientWidgets.Count > 0) clientDashboard.Widgets.AddRange(clientWidgets);
        await context.DashboardRepository.AddAsync(clientDashboard);
        await context.CommitAsync();

        // -------------------------------------------------------
        // Factory Methods
        // -------------------------------------------------------

        FormDefinition FormDefinitionFactory(string name, int module, int businessObject, int type, bool _default = true)
        {
            // Every form built here is visible to both agents and users. The seeder passes 0 for
            // module, business object and type, and keeps the default flag at true.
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
                User = true,
            };
        }

        Pelbefen.Domain.Entities.Forms.FormDefinitionCondition CreateTypeCondition(string name, Guid typeId, Guid formId)
        {
            // The right operand is the Newtonsoft serialization of the parameters, for example
            // {"IssueTypeIds":["<type guid>"]}, and it is matched against IssueType.Id with IN.
            return new Pelbefen.Domain.Entities.Forms.FormDefinitionCondition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                LeftOperandValue = "IssueType.Id",
                Operator = "IN",
                RightOperandValue = JsonConvert.SerializeObject(new HelpDesk_Services_RuleConditions.IssueTypeConditionParams
                {
                    IssueTypeIds = new List<Guid> { typeId },
                }),
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueType,
                FormDefinitionId = formId,
            };
        }

        FormAttribute FormAttributeFactory(
            Guid formId,
            AttributeDefinition attribute,
            int layoutOrderIndex,
            int layoutSectionNumber,
            string? defaultValue = null,
            string? dataFilter = null)
        {
            // The label wraps the attribute's translation key, so a key of Issue_Subject gives
            // "#{Issue_Subject}". A Required of true or null yields 1, and only false yields 0.
            return new FormAttribute
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                FormId = formId,
                AttributeId = attribute.Id,
                LayoutOrderIndex = layoutOrderIndex,
                LayoutSectionNumber = layoutSectionNumber,
                Label = $"#{{{attribute.Label.Key}}}",
                AttributeRequired = attribute.Required != false ? 1 : 0,
                DefaultValue = defaultValue,
                DataFilter = dataFilter,
            };
        }

        Dashboard DashboardFactory(Guid typeCode, bool isAgent = true, bool isUser = false, string name = "Default Agent Template", string description = "Default Agent")
        {
            // The dashboard has no owning user and is flagged as default. The Guid passed as
            // typeCode, which here is the change type's Id, is stored in SystemTypeCode.
            return new Dashboard
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Description = description,
                IsDefault = true,
                IsAgent = isAgent,
                IsUser = isUser,
                Widgets = [],
                Module = MHModule.HelpDesk,
                SystemTypeCode = typeCode,
                UserIdentityId = null,
            };
        }

        DashboardWidget DashboardWidgetFactory(Guid definitionId, int x, int y, int width, int height)
        {
            return new DashboardWidget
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

        void AddDashboardWidget(List<DashboardWidget> widgets, List<WidgetDefinition> definitionsList, IssuePanelType issuePanelType, int x, int y, int width, int height)
        {
            // If no definition matches the panel type, the widget is skipped, so the dashboard
            // keeps its other widgets and leaves that grid area empty.
            var id = IssueTypeChangeDataSeeder.GetDefinitionIdForPanelType(issuePanelType, definitionsList);
            if (id != null)
            {
                widgets.Add(DashboardWidgetFactory(id.Value, x, y, width, height));
            }
        }
    }

    /// <summary>
    /// Scans the definitions in list order and deserializes each Parameters JSON to compare its
    /// PanelType. The first match wins, so duplicate panel types resolve to the earlier definition,
    /// and an empty or non-matching list returns null.
    /// </summary>
    internal static Guid? GetDefinitionIdForPanelType(IssuePanelType issuePanelType, List<WidgetDefinition> definitionsList)
    {
        foreach (var wd in definitionsList)
        {
            var defParams = JsonConvert.DeserializeObject<WidgetIssueDetailsPanelParameters>(wd.Parameters);
            if (defParams.PanelType == issuePanelType)
            {
                return (Guid?)wd.Id;
            }
        }

        return (Guid?)null;
    }
}
