/*
 * Defines the console's navigation catalog. It holds a registry of pages, each keyed by a string
 * id and bound to a controller, an action, optional route values, an optional parent string and an
 * optional title format. It also holds three menu trees, one each for agents, clients and
 * anonymous portal users. The constructor fills a private builder with every page first, then
 * builds each menu from placements that look pages up by id, so a placement naming an unregistered
 * page fails during construction. Each menu is then copied into read-only collections, and GetMenu
 * picks one by audience.
 */
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Navigation;
using System.Collections.ObjectModel;
using System.Security.Claims;

namespace Pelbefen.Web.Console.Services.Navigation;

/// <summary>
/// Everything is computed in the constructor and never changed afterwards. The public properties
/// are assigned once, and there are no setters or mutating methods, so one instance hands the same
/// Pages dictionary and menu lists to every caller. Constructing a second instance repeats all
/// registrations and produces a fresh, separate set of objects with the same content.
/// </summary>
public sealed class PageCatalog
{
    /// <summary>
    /// Builds the children of the "Configuration" entry in the agent Settings module;
    /// CreateAgentMenu passes the result as that entry's children. It returns five groups, nested
    /// up to two levels deep, and every group has an always-true predicate. Only the mail filters
    /// item sets its own permission, and only the "Desktop Agents" group sets a license
    /// (WindowsAgent). Every other item gets Item's always-true predicate and no license, so in
    /// this subtree the only restricting predicate above them is the parent entry's
    /// FullAccessToSettings check. Every page id here must already be registered, because Item
    /// indexes the builder's dictionary directly.
    /// </summary>
    private static IReadOnlyList<PagePlacement> CreateConfigurationMenu(CatalogBuilder catalog)
        => new[]
        {
            catalog.Group(
                "configurations.settings",
                "Settings",
                _ => true,
                new[]
                {
                    catalog.Item("configurations.localization", "configurations.localization", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.filerepository", "configurations.filerepository", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.attachments", "configurations.attachments", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.license", "configurations.license", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.authentication", "configurations.authentication", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.redmine", "configurations.redmine", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.jira", "configurations.jira", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Group(
                        "configurations.ai",
                        "PELBEFEN AI",
                        _ => true,
                        new[]
                        {
                            catalog.Item("configurations.chatgpt_general", "configurations.chatgpt_general", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                            catalog.Item("configurations.chatgpt_prompts", "configurations.chatgpt_prompts", icon: "far "+ PelbefenIcon.Navigation.Configuration)
                        }),
                    catalog.Group(
                        "configurations.remote-connections",
                        "Remote connections",
                        _ => true,
                        new[]
                        {
                            catalog.Item("configurations.remoteconnections", "configurations.remoteconnections", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                            catalog.Item("configurations.meshcommander", "configurations.meshcommander", icon: "far "+ PelbefenIcon.Navigation.Configuration)
                        }),
                    catalog.Item("mailfilters.index", "mailfilters.index", Can(PermissionCode.AccessToPreviewMailFiltersList), icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.security", "configurations.security", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.userloginpasswordpolicy", "configurations.userloginpasswordpolicy", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.progetmdm", "configurations.progetmdm", icon: "far "+ PelbefenIcon.Navigation.Configuration)
                }),
            catalog.Group(
                "configurations.user-interface",
                "User interface",
                _ => true,
                new[]
                {
                    catalog.Item("configurations.general", "configurations.general", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.anonymousportal", "configurations.anonymousportal", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.styles", "configurations.styles", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("uitemtemplates.index", "uitemtemplates.index", icon: "far "+ PelbefenIcon.Navigation.Configuration)
                }),
            catalog.Group(
                "configurations.user-management",
                "User management",
                _ => true,
                new[]
                {
                    catalog.Item("configurations.organizations", "configurations.organizations", icon: "far "+ PelbefenIcon.Navigation.Configuration)
                }),
            catalog.Group(
                "configurations.document-management",
                "Document Management",
                _ => true,
                new[]
                {
                    catalog.Item("configurations.documentstatuses", "configurations.documentstatuses", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.processingactivitiesrecords", "configurations.processingactivitiesrecords", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.cruconfiguration", "configurations.cruconfiguration", icon: "far "+ PelbefenIcon.Navigation.Configuration)
                }),
            catalog.Group(
                "configurations.agentdesktop",
                "Desktop Agents",
                _ => true,
                new[]
                {
                    catalog.Item("configurations.agentdesktopversion", "configurations.agentdesktopversion", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.agentdesktopconfigurationtemplates", "configurations.agentdesktopconfigurationtemplates", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.agentdesktopconfigurationassignments", "configurations.agentdesktopconfigurationassignments", icon: "far "+ PelbefenIcon.Navigation.Configuration),
                    catalog.Item("configurations.agentdesktopgeneral", "configurations.agentdesktopgeneral", icon: "far "+ PelbefenIcon.Navigation.Configuration)
                },
                license: ModulePermission.WindowsAgent)
        };

    /// <summary>
    /// Page definitions keyed by page id, compared ordinally and case-sensitively. It is a
    /// ReadOnlyDictionary wrapper around the builder's dictionary rather than a copy, and nothing
    /// adds to that dictionary after the constructor, so the content is fixed. Reading an id that
    /// was never passed to AddPage through the indexer throws KeyNotFoundException; TryGetValue
    /// avoids that.
    /// </summary>
    public IReadOnlyDictionary<string, PageDefinition> Pages { get; }

    /// <summary>
    /// Agent navigation tree with eight top-level module entries and nested children. FreezeMenu
    /// has already run on it, so neither the list nor any node's Children or Licenses can be
    /// modified through these references.
    /// </summary>
    public IReadOnlyList<PagePlacement> AgentMenu { get; }

    /// <summary>
    /// Client navigation: a flat list of eleven entries with no children. Their ids are prefixed
    /// "client." so they differ from agent placements that point at the same pages.
    /// </summary>
    public IReadOnlyList<PagePlacement> ClientMenu { get; }

    /// <summary>
    /// Anonymous-portal navigation: a single knowledge-base entry gated by IsAnonymousPortalUser.
    /// </summary>
    public IReadOnlyList<PagePlacement> AnonymousMenu { get; }

    /// <summary>
    /// The order inside matters: RegisterPages must fill the builder before any of the menu methods
    /// run, because Item resolves pages through Pages[pageId] while the placement is built. A
    /// missing page id therefore throws KeyNotFoundException here. A repeated AddPage id throws
    /// ArgumentException from Dictionary.Add. Either way, an inconsistent catalog makes the
    /// constructor throw.
    /// </summary>
    public PageCatalog()
    {
        // The builder is local to the constructor; afterwards its dictionary is reachable only
        // through the read-only Pages wrapper.
        var catalog = new CatalogBuilder();
        // Registers every page definition, so after this call the builder's dictionary holds every
        // id the menu methods refer to. Adding a menu entry for a new page therefore needs a
        // matching AddPage call in RegisterPages as well as the Item call.
        RegisterPages(catalog);

        // Wraps the builder's dictionary without copying it. No code adds pages after this point,
        // so the wrapper's content cannot change.
        Pages = new ReadOnlyDictionary<string, PageDefinition>(catalog.Pages);
        // All three menus are built against the same builder, so placements in different menus
        // that name the same page id share one PageDefinition instance. FreezeMenu then replaces
        // every Children and Licenses list in the tree with read-only copies.
        AgentMenu = FreezeMenu(CreateAgentMenu(catalog));
        // Client entries reuse pages that are also placed in the agent menu, such as
        // "issues.index", but with their own ids, titles and permissions.
        ClientMenu = FreezeMenu(CreateClientMenu(catalog));
        // Built last, but nothing depends on that; the only order that matters is RegisterPages
        // first.
        AnonymousMenu = FreezeMenu(CreateAnonymousMenu(catalog));
    }

    /// <summary>
    /// Maps an audience to one of the three prebuilt menus. No work happens per call, and every
    /// call for the same audience returns the same list instance. A value other than Agent, Client
    /// or AnonymousPortal, for example an undefined integer cast to PageAudience, throws
    /// ArgumentOutOfRangeException naming the parameter.
    /// </summary>
    public IReadOnlyList<PagePlacement> GetMenu(PageAudience audience)
        => audience switch
        {
            PageAudience.Agent => AgentMenu,
            PageAudience.Client => ClientMenu,
            PageAudience.AnonymousPortal => AnonymousMenu,
            _ => throw new ArgumentOutOfRangeException(nameof(audience))
        };

    /// <summary>
    /// Rebuilds a menu tree depth-first. Each node is copied with a record `with` expression; its
    /// Children become the frozen copy of those children, and its Licenses become a read-only
    /// collection over a fresh array. All other members carry over unchanged, including the page,
    /// title, predicate, RouteOverride and ShowChildrenInMainMenu. Recursion stops at nodes whose
    /// Children is empty, which yields an empty read-only list. In the agent Settings branch the
    /// depth reaches five: settings, settings.configuration, configurations.settings,
    /// configurations.ai and the two chatgpt items.
    /// </summary>
    private static IReadOnlyList<PagePlacement> FreezeMenu(IReadOnlyList<PagePlacement> nodes)
        => nodes.Select(node => node with
        {
            Children = FreezeMenu(node.Children),
            Licenses = node.Licenses.ToArray().AsReadOnly()
        }).ToArray().AsReadOnly();

    /// <summary>
    /// Builds the agent menu tree. Each top-level entry names a module landing page, a predicate
    /// built from one of the HasAny...Permission helpers on the ClaimsPrincipal, a module license
    /// and a numbered image. Children mostly use Can with a single PermissionCode. Some placement
    /// ids equal their page ids, such as "asset-management.rules"; others differ, such as
    /// "asset-management.assets", which points at "assets.index". Parent strings in RegisterPages
    /// refer to both kinds, so renaming a placement id changes what those parent strings name.
    /// </summary>
    private static IReadOnlyList<PagePlacement> CreateAgentMenu(CatalogBuilder catalog)
    {

        // The eight top-level entries come in this order: asset management, CMDB, helpdesk, user
        // management, document management, mobile management, desktop agents and settings. Their
        // images run "01.png" to "06.png", then desktop agents uses "08.png" and settings
        // "07.png". Settings is the only top-level entry without a license. Desktop agents and its
        // "Devices" child both point at "windowsagents.index" and replace its "Windows Agents"
        // title through titleKey. The settings.configuration entry is copied with
        // ShowChildrenInMainMenu set to false; Item itself never sets that property, and
        // FreezeMenu keeps it.
        return new[]
        {
            catalog.Item(
                "asset-management",
                "assetmanagement.index",
                user => user.HasAnyAssetManagementPermission(),
                license: ModulePermission.AssetManagement,
                children: new[]
                {
                    catalog.Item("asset-management.assets", "assets.index", Can(PermissionCode.AccessToPreviewAssetManagementFormList),icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item("asset-management.asset-types", "asset-management.asset-types", Can(PermissionCode.FullAccessToCITypes), icon: "far "+ PelbefenIcon.Navigation.AssetTypes),
                    catalog.Item(
                        "asset-management.asset-views",
                        "uiviewdefinitions.assetviews",
                        Can(PermissionCode.AccessToPreviewManagementRuleDefinitionList), icon: "far "+ PelbefenIcon.Common.UIViewDefinitionGird),
                    catalog.Item("asset-management.assets-attributes", "assetattributes.index", Can(PermissionCode.AccessToPreviewAssetManagementFormList), icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item(
                        "asset-management.warehouses",
                        "warehouses.index",
                        user => user.HasPermission(PermissionCode.AccessToPreviewAssetManagementFormList) || user.HasPermission(PermissionCode.AccessToPreviewAssetManagementFormList)
                                                                                                  || user.HasPermission(PermissionCode.AccessToPreviewAssetManagementFormList)
                                                                                                  || user.HasPermission(PermissionCode.AccessToPreviewWarehouseDocumentList),
                        icon: "far "+ PelbefenIcon.Asset.Warehouse.WarehouseModule),
                    catalog.Item(
                        "asset-management.rules",
                        "asset-management.rules",
                        Can(PermissionCode.FullAccessToAssetRules), icon: "far "+ PelbefenIcon.Navigation.Rules),
                    catalog.Item(
                        "asset-management.actions",
                        "asset-management.actions",
                        Can(PermissionCode.FullAccessToAssetRuleActions), icon: "far "+ PelbefenIcon.Navigation.Actions),
                    catalog.Group(
                        "asset-management.reports",
                        "Reports",
                        Can(PermissionCode.AccessToPreviewAssetManagementFormList),
                        new[]
                        {
                            catalog.Item("asset-management.reports.user-reports", "asset-management.reports.user-reports", icon: "far "+ PelbefenIcon.Common.Reports),
                            catalog.Item("asset-management.reports.hardware-issuances", "hardwareissuancesreport.index", icon: "far "+ PelbefenIcon.Common.Reports),
                            catalog.Item("asset-management.reports.hardware-returns", "hardwarereturnsreport.index", icon: "far "+ PelbefenIcon.Common.Reports),
                            catalog.Item("asset-management.reports.software-summary", "scansoftware.summary", icon: "far "+ PelbefenIcon.Navigation.Software)
                        }, icon: "far "+ PelbefenIcon.Common.Reports),
                    catalog.Group(
                        "asset-management.inventory",
                        "Inventory",
                        Can(PermissionCode.FullAccessToPhysicalInventory),
                        new[]
                        {
                            catalog.Item("asset-management.inventory.inventory-list", "physicalinventories.index", icon: "far "+ PelbefenIcon.Navigation.Workstations),
                            catalog.Item("asset-management.inventory.inventory-teams", "physicalinventoryteams.index", icon: "far "+ PelbefenIcon.Navigation.UserGroups)
                        }, icon: "far "+ PelbefenIcon.Navigation.Inventory),
                    catalog.Item("asset-management.licenses", "licenseinventories.index", Can(PermissionCode.AccessToPreviewAssetManagementFormList), license: ModulePermission.Licenses, icon: "far "+ PelbefenIcon.Navigation.Licenses),
                    catalog.Item(
                        "asset-management.protocols",
                        "asset-management.protocols",
                        permission: Can(PermissionCode.AccessToPreviewAssetRelatedProtocolsList),icon: "far "+ PelbefenIcon.Common.Protocols),
                    catalog.Item(
                        "asset-management.data-files-import",
                        "asset-management.data-files-import",
                        permission: Can(PermissionCode.FullAccessToAssetDataFileImports),icon: "far "+ PelbefenIcon.Navigation.DataImport),
                    catalog.Item(
                        "asset-management.forms",
                        "assetmanagementformdefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewAssetManagementFormList), icon: "far "+ PelbefenIcon.Issue.WorkflowForm),
                    catalog.Item(
                        "asset-management.configuration",
                        "assetconfiguration.index",
                        permission: Can(PermissionCode.AccessToPreviewAssetManagementFormList), icon: "far "+ PelbefenIcon.Navigation.Configuration)
                },
                image: "01.png"),
            catalog.Item(
                "cmdb",
                "cmdb.index",
                user => user.HasAnyCMDBPermission(),
                license: ModulePermission.CMDB,
                children: new[]
                           {
                    catalog.Item(
                        "cmdb.configuration-items",
                        "configurationitems.index",
                        permission: Can(PermissionCode.AccessToPreviewCIList),icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item(
                        "cmdb.ci-types",
                        "cmdb.ci-types",
                        permission: Can(PermissionCode.FullAccessToCITypes), icon: "far "+ PelbefenIcon.Navigation.AssetTypes),
                    catalog.Item(
                        "cmdb.configuration-items-relations",
                        "cirelations.index",
                        permission: Can(PermissionCode.PossibilityToRemoveCIRelation), icon: "far "+ PelbefenIcon.CMDB.CIRelations),
                    catalog.Item(
                        "cmdb.ci-attributes",
                        "ciattributes.index",
                        permission: Can(PermissionCode.FullAccessToCIAttributes),icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item(
                        "cmdb.ci-relation-types",
                        "cirelationtypes.index",
                        permission: Can(PermissionCode.FullAccessToCIRelationTypes), icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item(
                        "cmdb.ci-relations-attributes",
                        "cirelationattributes.index",
                        permission: Can(PermissionCode.FullAccessToCIRelationAttributes), icon: "far "+ PelbefenIcon.Navigation.Integrations),
                    catalog.Item(
                        "cmdb.ci-relations-forms",
                        "cirelationformdefinitions.index",
                        permission: Can(PermissionCode.FullAccessToCIRelationForms), icon: "far "+ PelbefenIcon.Issue.WorkflowForm),
                    catalog.Group(
                        "cmdb.rules",
                        "Rules",
                        Can(PermissionCode.FullAccessToCMDBRuleDefinitions),
                        new[]
                        {
                            catalog.Item(
                                "cmdb.rules.rules-configuration-items",
                                "cmdb.rules.rules-configuration-items",
                                icon: "far "+ PelbefenIcon.Common.List),
                            catalog.Item(
                                "cmdb.rules.rules-ci-relations",
                                "cmdb.rules.rules-ci-relations",
                                icon: "far "+ PelbefenIcon.Navigation.RecurringTasks)
                        }, icon: "far "+ PelbefenIcon.Navigation.Rules),
                    catalog.Group(
                        "cmdb.actions",
                        "Actions",
                        Can(PermissionCode.FullAccessToCMDBRuleActionDefinitions),
                        new[]
                        {
                            catalog.Item(
                                "cmdb.actions.actions-configuration-items",
                                "cmdb.actions.actions-configuration-items",
                                icon: "far "+ PelbefenIcon.Common.List),
                            catalog.Item(
                                "cmdb.actions.actions-ci-relations",
                                "cmdb.actions.actions-ci-relations",
                                icon: "far "+ PelbefenIcon.Navigation.RecurringTasks)
                        }, icon: "far "+ PelbefenIcon.Navigation.Actions),
                    catalog.Group(
                        "cmdb.reports",
                        "Reports",
                        Can(PermissionCode.FullAccessToCMDBReports),
                        new []
                        {
                            catalog.Item("cmdb.reports.user-reports", "cmdb.reports.user-reports", icon: "far "+ PelbefenIcon.Common.Reports)
                        }, icon: "far "+ PelbefenIcon.Common.Reports),
                    catalog.Item(
                        "cmdb.data-files-import",
                        "cmdb.data-files-import",
                        permission: Can(PermissionCode.FullAccessToCMDBDataFileImport),icon: "far "+ PelbefenIcon.Navigation.DataImport),
                    catalog.Group(
                        "cmdb.data-sources",
                        "Data sources",
                        Can(PermissionCode.FullAccessToCMDBDataSources),
                        new[]
                        {
                            catalog.Item("cmdb.data-sources.windows-agents", "windowsagents.index", icon: "far "+ PelbefenIcon.Navigation.Workstations),
                            catalog.Item("cmdb.data-sources.directory-service",
                                "activedirectories.index", icon: "far "+ PelbefenIcon.Common.List),
                            catalog.Item(
                                "cmdb.data-sources.directory-service-workstations",
                                "directoryserviceworkstations.index", icon: "far "+ PelbefenIcon.Navigation.Workstations),
                            catalog.Item("cmdb.data-sources.network-hosts", "networkhosts.index", icon: "far "+ PelbefenIcon.Navigation.Network),
                            catalog.Item(
                                "cmdb.data-sources.synchronization-configuration",
                                "datasourcesynchronizationconfig.index", icon: "far "+ PelbefenIcon.Navigation.Synchronization)
                        }, icon: "far "+ PelbefenIcon.Navigation.Inventory),
                    catalog.Item(
                        "cmdb.configuration",
                        "configurationcmdb.index",
                        permission: Can(PermissionCode.FullAccessToCMDBConfiguration), icon: "far "+ PelbefenIcon.Navigation.Configuration)
                },
                image: "02.png"),
            catalog.Item(
                "helpdesk",
                "helpdesk.index",
                user => user.HasAnyServiceDeskPermission(),
                license: ModulePermission.ServiceDesk,
                children: new[]
                           {
                    catalog.Item(
                        "helpdesk.issue-list",
                        "issues.index",
                        permission: Can(PermissionCode.AccessToPreviewIssueViewList),icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item(
                        "helpdesk.issue-categories",
                        "issuecategories.index",
                        permission: Can(PermissionCode.AccessToPreviewIssueCategoryList), icon: "far "+ PelbefenIcon.Issue.Category),
                    catalog.Item(
                        "helpdesk.issue-views",
                        "uiviewdefinitions.issueviews",
                        permission: Can(PermissionCode.AccessToPreviewHelpdeskRuleDefinitionList), icon: "far "+ PelbefenIcon.Common.UIViewDefinitionGird),
                    catalog.Item(
                        "helpdesk.reservations",
                        "reservations.index",
                        permission: user => user.HasPermission(PermissionCode.AccessToPreviewReservationsList) || user.HasPermission(PermissionCode.AccessToPreviewReservationsList), icon: "far "+ PelbefenIcon.ServiceDesk.Reservations),
                    catalog.Item(
                        "helpdesk.issue-approvals",
                        "issueapprovals.index",
                        permission: Can(PermissionCode.AccessToPreviewIssueApprovalList), icon: "far "+ PelbefenIcon.Issue.WorkflowApproval),
                    catalog.Group(
                        "helpdesk.rules",
                        "Rules",
                        Can(PermissionCode.AccessToPreviewHelpdeskRuleDefinitionList),
                        new[]
                        {
                            catalog.Item(
                                "helpdesk.rules.rules-issues",
                                "helpdesk.rules.rules-issues",
                                icon: "far "+ PelbefenIcon.Common.List),
                            catalog.Item(
                                "helpdesk.rules.rules-knowledge-base",
                                "helpdesk.rules.rules-knowledge-base",
                                icon: "far "+ PelbefenIcon.ServiceDesk.KnowledgeBase)
                        }, icon: "far "+ PelbefenIcon.Navigation.Rules),
                    catalog.Item(
                        "helpdesk.workflows",
                        "workflows.index",
                        permission: Can(PermissionCode.FullAccessToWorkflows), icon: "far "+ PelbefenIcon.Navigation.Workflows),
                    catalog.Group(
                        "helpdesk.actions",
                        "Actions",
                        Can(PermissionCode.AccessToPreviewHelpdeskRuleActionDefinitionList),
                        new[]
                        {
                            catalog.Item(
                                "helpdesk.actions.actions-issues",
                                "helpdesk.actions.actions-issues",
                                icon: "far "+ PelbefenIcon.Common.List),
                            catalog.Item(
                                "helpdesk.actions.actions-knowledge-base",
                                "helpdesk.actions.actions-knowledge-base",
                                icon: "far "+ PelbefenIcon.ServiceDesk.KnowledgeBase)
                        }, icon: "far "+ PelbefenIcon.Navigation.Actions),
                    catalog.Item(
                        "helpdesk.sla-contracts",
                        "documents.slacontracts",
                        permission: Can(PermissionCode.AccessToPreviewOrganizationSLAContractList), icon: "far "+ PelbefenIcon.Navigation.Documents),
                    catalog.Item(
                        "helpdesk.sla-definitions",
                        "sladefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewSLADefinitionList), icon: "far "+ PelbefenIcon.Issue.ResponseTime),
                    catalog.Item(
                        "helpdesk.issue-attributes",
                        "issueattributes.index",
                        permission: Can(PermissionCode.AccessToPreviewIssueAttributeList), icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item(
                        "helpdesk.forms",
                        "helpdeskformdefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewHelpdeskFormDefinitionList), icon: "far "+ PelbefenIcon.Issue.WorkflowForm),
                    catalog.Item("helpdesk.knowledge-bases", "helpdesk.knowledge-bases", permission: Can(PermissionCode.AccessToPreviewKnowledgeBasePostList), icon: "far "+ PelbefenIcon.ServiceDesk.KnowledgeBase),
                    catalog.Group(
                        "helpdesk.reports",
                        "Reports",
                        Can(PermissionCode.AccessToPreviewReportsList),
                        new[]
                        {
                            catalog.Item("helpdesk.reports.reports-issues", "helpdesk.reports.reports-issues", icon: "far "+ PelbefenIcon.Navigation.Issues),
                            catalog.Item("helpdesk.reports.reports-issue-work-log", "helpdesk.reports.reports-issue-work-log", icon: "far "+ PelbefenIcon.Navigation.WorkLog)
                        }, icon: "far "+ PelbefenIcon.Common.Reports),
                    catalog.Item(
                        "helpdesk.issue-work-log",
                        "issueworklogs.index",
                        permission: Can(PermissionCode.AccessToPreviewIssueWorkLogList), icon: "far "+ PelbefenIcon.Navigation.WorkLog),
                    catalog.Item(
                        "helpdesk.announcements",
                        "announcements.index",
                        permission: Can(PermissionCode.AccessToPreviewAnnouncementList), icon: "far "+ PelbefenIcon.Navigation.Announcements),
                    catalog.Group(
                        "helpdesk.templates",
                        "Templates",
                        user => user.HasAnyTemplatePermission(),
                        new[]
                        {
                            catalog.Item(
                                "helpdesk.templates.issue-template",
                                "issuetemplates.index",
                                permission: Can(PermissionCode.AccessToPreviewIssueTemplateList), icon: "far "+ PelbefenIcon.Issue.WorkflowForm),
                            catalog.Item(
                                "helpdesk.templates.checklist-item-templates",
                                "issuechecklistitemtemplates.index",
                                permission: Can(PermissionCode.AccessToPreviewIssueTemplateList), icon: "far "+ PelbefenIcon.ServiceDesk.IssueChecklistItemTemplate),
                            catalog.Item(
                                "helpdesk.templates.issue-comment-templates",
                                "issuecommenttemplates.index",
                                permission: Can(PermissionCode.AccessToPreviewIssueCommentTemplateList), icon: "far "+ PelbefenIcon.Navigation.CommentTemplates),
                            catalog.Item(
                                "helpdesk.templates.notification-templates",
                                "notificationtemplates.index",
                                permission: Can(PermissionCode.AccessToPreviewNotificationTemplateList), icon: "far "+ PelbefenIcon.Navigation.NotificationTemplates)
                        }, icon: "far "+ PelbefenIcon.Common.Copy),
                    catalog.Item(
                        "helpdesk.protocols",
                        "helpdesk.protocols",
                        permission: Can(PermissionCode.FullAccessToHelpdeskProtocols), icon: "far "+ PelbefenIcon.Common.Protocols),
                    catalog.Item(
                        "helpdesk.data-files-import",
                        "helpdesk.data-files-import",
                        permission: Can(PermissionCode.FullAccessToHelpdeskDataFileImport), icon: "far "+ PelbefenIcon.Navigation.DataImport),
                    catalog.Item(
                        "helpdesk.configuration",
                        "helpdeskconfiguration.index",
                        permission: user => user.HasAnyHelpdeskConfigurationPermission(), icon: "far "+ PelbefenIcon.Navigation.Configuration)
                },
                image: "03.png"),
            catalog.Item(
                "manage-users",
                "manage.index",
                user => user.HasAnyManageUsersPermission(),
                license: ModulePermission.Settings,
                children: new[]
                           {
                    catalog.Item(
                        "manage-users.organizations",
                        "organizations.index",
                        permission: Can(PermissionCode.AccessToPreviewOrganizationList), icon: "far "+ PelbefenIcon.UserManagement.Organization),
                    catalog.Item(
                        "manage-users.organization-types",
                        "organizationtypes.index",
                        permission: Can(PermissionCode.AccessToPreviewOrganizationTypeList), icon: "far "+ PelbefenIcon.UserManagement.OrganizationType),
                    catalog.Item("manage-users.person-absences", "personabsences.index", Can(PermissionCode.AccessToPreviewPersonAbsenceList), icon: "far "+ PelbefenIcon.Navigation.PersonAbsences),
                    catalog.Item("manage-users.person-absence-types", "personabsencetypes.index", Can(PermissionCode.AccessToPreviewPersonAbsenceTypeList), icon: "far "+ PelbefenIcon.Navigation.PersonAbsences),
                    catalog.Item(
                        "manage-users.person-duties",
                        "personduties.index",
                        permission: Can(PermissionCode.AccessToPreviewPersonDutyList), icon: "far "+ PelbefenIcon.UserManagement.PersonDuties),
                    catalog.Item(
                        "manage-users.contacts",
                        "contacts.index",
                        permission: Can(PermissionCode.AccessToPreviewContactList), icon: "far "+ PelbefenIcon.Navigation.Contacts),
                    catalog.Item(
                        "manage-users.persons",
                        "persons.index",
                        permission: Can(PermissionCode.AccessToPreviewPersonList), icon: "far "+ PelbefenIcon.Navigation.Organizations),
                    catalog.Item(
                        "manage-users.user-groups",
                        "usergroups.index",
                        permission: Can(PermissionCode.AccessToPreviewUserGroupsList), icon: "far "+ PelbefenIcon.Navigation.UserGroups),
                    catalog.Item(
                        "manage-users.user-conditional-group",
                        "userconditionalgroups.index",
                        permission: Can(PermissionCode.AccessToPreviewUserConditionalGroupsList), icon: "far "+ PelbefenIcon.Navigation.UserGroups),
                    catalog.Item(
                        "manage-users.users-identities",
                        "useridentities.index",
                        permission: Can(PermissionCode.AccessToPreviewUserIdentityList), icon: "far "+ PelbefenIcon.Navigation.Persons),
                    catalog.Item(
                        "manage-users.users-logins",
                        "userlogins.index",
                        permission: Can(PermissionCode.AccessToPreviewUserLoginList), icon: "far "+ PelbefenIcon.UserManagement.UserLogin),
                    catalog.Item(
                        "manage-users.roles",
                        "roles.index",
                        permission: Can(PermissionCode.AccessToPreviewRoleList), icon: "far "+ PelbefenIcon.Navigation.Roles),
                    catalog.Item(
                        "manage-users.protocols",
                        "manage-users.protocols",
                        permission: Can(PermissionCode.FullAccessToHelpdeskProtocols), icon: "far "+ PelbefenIcon.Common.Protocols),
                    catalog.Item(
                        "manage-users.rules",
                        "manage-users.rules",
                        permission: Can(PermissionCode.AccessToPreviewHelpdeskRuleDefinitionList), icon: "far "+ PelbefenIcon.Navigation.Rules),
                    catalog.Item(
                        "manage-users.actions",
                        "manage-users.actions",
                        permission: Can(PermissionCode.AccessToPreviewHelpdeskRuleActionDefinitionList), icon: "far "+ PelbefenIcon.Navigation.Actions),
                    catalog.Item(
                        "manage-users.user-conditional-data-access-group",
                        "userconditionaldataaccessgroups.index",
                        permission: Can(PermissionCode.AccessToPreviewUserConditionalGroupsList), icon: "far "+ PelbefenIcon.Navigation.ConditionalAccess),
                    catalog.Item(
                        "manage-users.data-files-import",
                        "manage-users.data-files-import",
                        permission: Can(PermissionCode.FullAccessToUsersDataFileImports), icon: "far "+ PelbefenIcon.Navigation.DataImport)
                },
                image: "04.png"),
            catalog.Item(
                "document-management",
                "managedocuments.index",
                user => user.HasAnyManageDocumentsPermission(),
                license: ModulePermission.DocumentManagement,
                children: new[]
                           {
                    catalog.Item(
                        "document-management.documents",
                        "documents.index",
                        permission: Can(PermissionCode.FullAccessToManageDocument), icon: "far "+ PelbefenIcon.Navigation.Documents, registerTitleKey: "Registers"),
                    catalog.Item(
                        "document-management.cru-contracts",
                        "crucontracts.index",
                        permission: Can(PermissionCode.PossibilityToPreviewCRUContract), icon: "far "+ PelbefenIcon.Navigation.Contracts),
                    catalog.Item(
                        "document-management.document-types",
                        "documenttypes.index",
                        permission: Can(PermissionCode.AccessToPreviewDocumentTypeList), icon: "far "+ PelbefenIcon.Navigation.DocumentTypes),
                    catalog.Item(
                        "document-management.forms",
                        "documentformdefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewDocumentFormDefinitionList), icon: "far "+ PelbefenIcon.Issue.WorkflowForm),
                    catalog.Item(
                        "document-management.attributes",
                        "documentattributes.index",
                        permission: Can(PermissionCode.AccessToPreviewDocumentAttributeList), icon: "far "+ PelbefenIcon.Navigation.Attributes),
                    catalog.Item(
                        "document-management.reports",
                        "document-management.reports",
                        permission: Can(PermissionCode.AccessToPreviewDocumentReportsList), icon: "far "+ PelbefenIcon.Common.Reports),
                    catalog.Item(
                        "document-management.rules",
                        "document-management.rules",
                        permission: Can(PermissionCode.AccessToPreviewDocumentRuleDefinitionList), icon: "far "+ PelbefenIcon.Navigation.Rules),
                    catalog.Item(
                        "document-management.actions",
                        "document-management.actions",
                        permission: Can(PermissionCode.AccessToPreviewDocumentRuleActionDefinitionList), icon: "far "+ PelbefenIcon.Navigation.Actions),
                    catalog.Item(
                        "document-management.printouts",
                        "document-management.printouts",
                        permission: Can(PermissionCode.AccessToPreviewDocumentList), icon: "far "+ PelbefenIcon.Common.Protocols)
                },
                image: "05.png",
                registerTitleKey: "Manage Registers"),
            catalog.Item(
                "mobile-management",
                "mobiledevicemanagement.index",
                user => user.HasAnyMDMPermission(),
                license: ModulePermission.MDM,
                children: new[]
                           {
                    catalog.Item(
                        "mobile-management.devices",
                        "mobileagents.index",
                        permission: Can(PermissionCode.AccessToPreviewMobileDeviceAgentsList), icon: "far "+ PelbefenIcon.Navigation.MobileDevices),
                    catalog.Item(
                        "mobile-management.reports",
                        "mobile-management.reports",
                        permission: Can(PermissionCode.FullAccessToMobileDeviceReports), icon: "far "+ PelbefenIcon.Common.Reports),
                    catalog.Item(
                        "mobile-management.policies",
                        "mobiledevicepolicies.index",
                        permission: Can(PermissionCode.FullAccessToMobileDevicePolicies), icon: "far "+ PelbefenIcon.Navigation.Policies),
                    catalog.Item(
                        "mobile-management.profiles",
                        "mobiledeviceprofiles.index",
                        permission: Can(PermissionCode.FullAccessToMobileDeviceProfiles), icon: "far "+ PelbefenIcon.Navigation.Profiles),
                    catalog.Item(
                        "mobile-management.rules",
                        "mobile-management.rules",
                        permission: Can(PermissionCode.FullAccessToMobileDeviceRules), icon: "far "+ PelbefenIcon.Navigation.Rules),
                    catalog.Item(
                        "mobile-management.actions",
                        "mobile-management.actions",
                        permission: Can(PermissionCode.FullAccessToMobileDeviceRules), icon: "far "+ PelbefenIcon.Navigation.Actions),
                    catalog.Item(
                        "mobile-management.backups",
                        "mobiledevicebackups.index",
                        permission: Can(PermissionCode.FullAccessToMobileDeviceBackups), icon: "far "+ PelbefenIcon.Common.Copy),
                    catalog.Item(
                        "mobile-management.configuration",
                        "mobiledeviceconfiguration.index",
                        permission: Can(PermissionCode.FullAccessToMobileDeviceConfiguration), icon: "far "+ PelbefenIcon.Navigation.Configuration)
                },
                image: "06.png"),
            catalog.Item(
                "desktop-agents",
                "windowsagents.index",
                user => user.HasAnyWindowsAgentsPermission(),
                titleKey: "Desktop Agents",
                license: ModulePermission.WindowsAgent,
                children: new[]
                {
                    catalog.Item(
                        "desktop-agents.devices",
                        "windowsagents.index",
                        permission: Can(PermissionCode.AccessToPreviewCredentialsWindowsList),
                        titleKey: "Devices", icon: "far "+ PelbefenIcon.Common.List),
                    catalog.Item(
                        "desktop-agents.rules",
                        "desktop-agents.rules",
                        permission: Can(PermissionCode.AccessToPreviewCredentialsWindowsList), icon: "far "+ PelbefenIcon.Navigation.Rules),
                    catalog.Item("desktop-agents.reports", "desktop-agents.reports", icon: "far "+ PelbefenIcon.Common.Reports)
                },
                image: "08.png"),
            catalog.Item(
                "settings",
                "settings.index",
                user => user.HasAnySettingsPermission(),
                children: new[]
                           {
                    catalog.Item(
                        "settings.data-sources",
                        "datasourcedefinitions.index",
                        permission: user => user.HasAnyDataSourcesPermission(), icon: "far "+ PelbefenIcon.Navigation.DataSources),
                    catalog.Item(
                        "settings.directory-service-synchronization",
                        "activedirectorysynchronizationconfigurations.index",
                        permission: Can(PermissionCode.AccessToPreviewActiveDirectorySynchronizationConfigurationList), icon: "far "+ PelbefenIcon.Navigation.Synchronization),
                    catalog.Item(
                        "settings.network-scan-configurations",
                        "networkscanconfigurations.index",
                        permission: Can(PermissionCode.AccessToPreviewNetworkScanConfigurationsList), icon: "far "+ PelbefenIcon.Navigation.Network),
                    catalog.Item(
                        "settings.windows-credentials",
                        "credentialswindows.index",
                        permission: Can(PermissionCode.AccessToPreviewCredentialsWindowsList), icon: "far "+PelbefenIcon.Settings.Credentials),
                    catalog.Item(
                        "settings.snmp-credentials",
                        "credentialssnmp.index",
                        permission: Can(PermissionCode.AccessToPreviewCredentialsSNMPList), icon: "far "+PelbefenIcon.Settings.Credentials),
                    catalog.Item(
                        "settings.dictionary-definitions",
                        "dictionarydefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewDictionaryDefinitionsList), icon: "far "+ PelbefenIcon.Navigation.PersonAbsences),
                    catalog.Item(
                        "settings.mailbox-configurations",
                        "mailboxconfigurations.index",
                        permission: Can(PermissionCode.AccessToPreviewMailboxConfigurationsList), icon: "far "+ PelbefenIcon.Navigation.Mailboxes),
                    catalog.Item(
                        "settings.gsm-modem-configurations",
                        "gsmmodemconfigurations.index",
                        permission: Can(PermissionCode.AccessToPreviewGSMModemConfigurationsList), icon: "far "+ PelbefenIcon.Navigation.Telephony),
                    catalog.Item(
                        "settings.cost-centers",
                        "costcenters.index",
                        permission: Can(PermissionCode.AccessToPreviewCostCenterList), icon: "far "+ PelbefenIcon.UserManagement.CostCenter),
                    catalog.Item(
                        "settings.task-scheduler-definitions",
                        "taskschedulerdefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewTaskSchedulerDefinitionList), icon: "far "+ PelbefenIcon.Navigation.Schedules),
                    catalog.Item(
                        "settings.schedule-definitions",
                        "scheduledefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewScheduleDefinitionList), icon: "far "+ PelbefenIcon.ServiceDesk.Reservations),
                    catalog.Item(
                        "settings.widget-definitions",
                        "widgetdefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewWidgetDefinitionList), icon: "far "+ PelbefenIcon.Common.Dashboard),
                    catalog.Item(
                        "settings.forms",
                        "settingmanagementformdefinitions.index",
                        permission: Can(PermissionCode.AccessToPreviewDocumentFormDefinitionList), icon: "far "+ PelbefenIcon.Issue.WorkflowForm),
                    catalog.Item(
                        "settings.attributes",
                        "attributes.index",
                        permission: Can(PermissionCode.AccessToPreviewAttributeList), icon: "far "+ PelbefenIcon.Navigation.Attributes),
                    catalog.Item(
                        "settings.translations",
                        "translations.index",
                        permission: Can(PermissionCode.FullAccessToSettings), icon: "far "+ PelbefenIcon.Navigation.Translations),
                    catalog.Item(
                        "settings.tags",
                        "tags.index",
                        permission: Can(PermissionCode.PossibilityToPreviewTagList), icon: "far "+ PelbefenIcon.Issue.Tags),
                    catalog.Item(
                        "settings.diagnostics",
                        "diagnostics.index",
                        permission: user => user.HasAnyDiagnosticsPermission(), icon: "far "+ PelbefenIcon.Navigation.Diagnostics),
                    catalog.Item(
                        "settings.configuration",
                        "configurations.general",
                        user => user.HasPermission(PermissionCode.FullAccessToSettings), "Configuration",
                        children: CreateConfigurationMenu(catalog), icon: "far "+ PelbefenIcon.Navigation.Configuration)
                        with {ShowChildrenInMainMenu = false}
                },
                image: "07.png")
        };
    }

    /// <summary>
    /// Builds the client menu as a flat list. Every entry comes from the local ClientItem, so none
    /// has children, and the placement id is "client." followed by the page id, for example
    /// "client.issues.index". The issues, reservations, documents and assets entries replace the
    /// page titles with "My ..." keys. Three entries (person absences, persons and person
    /// protocols) pass no license, so their Licenses list is empty; person absences is also the
    /// only one with an icon instead of an image.
    /// </summary>
    private static IReadOnlyList<PagePlacement> CreateClientMenu(CatalogBuilder catalog)
    {
        // Several predicates accept either of two permissions; for example, the reservations entry
        // accepts AccessToPreviewReservationsList or FullAccessToReservations. Only the
        // reservations entry passes reservation: true, which becomes RequiresReservation on the
        // placement. The knowledge-base entry passes a route override whose values delegate always
        // yields isPublic = true, whereas the registered "helpdesk.knowledge-bases" page computes
        // isPublic from the user. PageRoute takes the action before the controller.
        return new[]
        {
            ClientItem("helpdesk.index", user => user.HasAnyServiceDeskPermission(), ModulePermission.ServiceDesk, "03.png"),
            ClientItem(
                "helpdesk.knowledge-bases",
                Can(PermissionCode.AccessToPreviewKnowledgeBasePostList),
                ModulePermission.ServiceDesk,
                "11.png",
                route: new PageRoute("Index", "KnowledgeBases", _ => new { isPublic = true })),
            ClientItem("issues.index", Can(PermissionCode.AccessToPreviewIssueViewList), ModulePermission.ServiceDesk, "09.png", titleKey: "My Issues"),
            ClientItem("reservations.index", user => user.HasPermission(PermissionCode.AccessToPreviewReservationsList) || user.HasPermission(PermissionCode.FullAccessToReservations), ModulePermission.ServiceDesk, "10.png", reservation: true, titleKey: "My reservations"),
            ClientItem("mobileagents.configurationcodesview", Can(PermissionCode.FullAccessToMobileDeviceConfiguration), ModulePermission.MDM, "06.png"),
            ClientItem("documents.index", user => user.HasPermission(PermissionCode.AccessToPreviewDocumentList) || user.HasPermission(PermissionCode.FullAccessToManageDocument), ModulePermission.DocumentManagement, "05.png", titleKey: "My Documents"),
            ClientItem("assets.index", user => user.HasPermission(PermissionCode.AccessToPreviewAssetManagementFormList) || user.HasPermission(PermissionCode.FullAccessToPhysicalInventory), ModulePermission.AssetManagement, "01.png", titleKey: "My Assets"),
            ClientItem("configurationitems.relatedtome", Can(PermissionCode.AccessToPreviewCIList), ModulePermission.CMDB, "02.png"),
            ClientItem("personabsences.index", Can(PermissionCode.AccessToPreviewPersonAbsenceList), icon: "far "+ PelbefenIcon.Navigation.PersonAbsences),
            ClientItem("persons.index", Can(PermissionCode.ClientFullAccessToPersonList), image: "04.png"),
            ClientItem("persons.protocols", Can(PermissionCode.FullAccessToHelpdeskProtocols), image: "05.png")
        };

        // A local function declared after the return statement, which C# allows because a local
        // function is in scope for its whole enclosing block. It captures catalog and is called
        // only from within CreateClientMenu. It forwards to Item, reusing the page id as the tail
        // of the placement id. Parameters left at their defaults map to Item's defaults: no
        // license, icon, image or route override.
        PagePlacement ClientItem(string pageId, Func<ClaimsPrincipal, bool> permission, ModulePermission? license = null, string? image = null, bool reservation = false, string? icon = null, PageRoute? route = null, string? titleKey = null)
            => catalog.Item("client."+ pageId, pageId, permission, titleKey: titleKey, license: license, icon: icon, image: image, reservation: reservation, route: route);
    }

    /// <summary>
    /// Builds the single anonymous-portal entry. It reuses the "helpdesk.knowledge-bases" page
    /// under the id "anonymous.knowledge-bases". Its predicate is IsAnonymousPortalUser rather than
    /// a permission code, and it passes no license, so its Licenses list is empty.
    /// </summary>
    private static IReadOnlyList<PagePlacement> CreateAnonymousMenu(CatalogBuilder catalog)
    {
        // As in the client knowledge-base entry, the route override fixes isPublic to true instead
        // of using the page's user-dependent value. That value would already be true for any user
        // for whom IsAgent returns false.
        return new[]
        {
            catalog.Item(
                "anonymous.knowledge-bases",
                "helpdesk.knowledge-bases",
                user => user.IsAnonymousPortalUser(),
                image: "11.png",
                route: new PageRoute("Index", "KnowledgeBases", _ => new { isPublic = true }))
        };
    }

    /// <summary>
    /// Shorthand for the common single-permission predicate. For example,
    /// Can(PermissionCode.FullAccessToWorkflows) returns a new delegate that captures that code and
    /// calls HasPermission on the user passed in when it is evaluated. Predicates that need two
    /// codes or a HasAny... helper are written as inline lambdas instead.
    /// </summary>
    private static Func<ClaimsPrincipal, bool> Can(PermissionCode permission)
        => user => user.HasPermission(permission);

    /// <summary>
    /// Registers every page once under a unique id; Dictionary.Add throws ArgumentException if an
    /// id repeats, so a copied registration left unchanged breaks construction. Each call stores an
    /// id, a title key, a PageRoute and an optional parent and format. When a values delegate is
    /// given, it receives the ClaimsPrincipal and returns an anonymous object whose property names
    /// become the route value keys. Registration order does not matter for parent strings, because
    /// they are stored without being looked up.
    /// </summary>
    private static void RegisterPages(CatalogBuilder catalog)
    {
        // Arguments are positional: id, title key, controller, action. This page therefore routes
        // to controller "Home" and action "Error", with the title key "Error".
        catalog.AddPage("home.error", "Error", "Home", "Error");
        catalog.AddPage("home.notfound", "Not found", "Home", "NotFound");
        catalog.AddPage("accounts.accessdenied", "Access denied", "Accounts", "AccessDenied");
        catalog.AddPage("accounts.index", "User", "Accounts", "Index");
        // parent names the page id "accounts.index" registered just above; all four account
        // sub-pages share it.
        catalog.AddPage("accounts.changepassword", "Change password", "Accounts", "ChangePassword", parent: "accounts.index");
        catalog.AddPage("accounts.settings2fa", "Settings 2FA", "Accounts", "Settings2FA", parent: "accounts.index");
        catalog.AddPage("accounts.profile", "Profile", "Accounts", "Profile", parent: "accounts.index");
        catalog.AddPage("accounts.selectidentity", "Select Identity", "Accounts", "SelectIdentity", parent: "accounts.index");
        catalog.AddPage("auditdetails.index", "Audit details", "AuditDetails", "Index");

        // Landing page of the asset management top-level entry in the agent menu. Each module
        // block below starts with a similar landing page, followed by the list pages its children
        // point at.
        catalog.AddPage("assetmanagement.index", "Asset Management", "AssetManagement", "Index");
        catalog.AddPage("assets.index", "Assets", "Assets", "Index");
        // The values delegate supplies extra route values. The same controller and action serve
        // assets and CIs: "asset-management.asset-types" and "cmdb.ci-types" differ only in
        // awaiableFor.
        catalog.AddPage("asset-management.asset-types", "Asset types", "AssetCITypes", "Index", _ => new { awaiableFor = AssetCIType.Asset });
        catalog.AddPage("uiviewdefinitions.assetviews", "Asset views", "UIViewDefinitions", "AssetViews");
        catalog.AddPage("assetattributes.index", "Assets - attributes", "AssetAttributes", "Index");
        catalog.AddPage("warehouses.index", "Warehouses", "Warehouses", "Index");
        // The values are the same for every user: module = MHModule.AssetManagement. The matching
        // details page registered further down repeats the same value.
        catalog.AddPage("asset-management.rules", "Rules", "RuleDefinitions", "Index", user => new { module = MHModule.AssetManagement });
        catalog.AddPage("asset-management.actions", "Actions", "RuleActionDefinitions", "Index", user => new { module = MHModule.AssetManagement });
        // Report list pages use the Reports controller and pass a ChartReportModule value under
        // the key module. Their details pages pass the same enum under mhModule instead, for
        // example "asset-management.reports.user-reports.details".
        catalog.AddPage("asset-management.reports.user-reports", "User reports", "Reports", "Index",
            _ => new { module = ChartReportModule.AssetManagement });
        catalog.AddPage("hardwareissuancesreport.index", "Hardware issuances", "HardwareIssuancesReport", "Index");
        catalog.AddPage("hardwarereturnsreport.index", "Hardware returns", "HardwareReturnsReport", "Index");
        catalog.AddPage("scansoftware.summary", "Software summary", "ScanSoftware", "Summary");
        catalog.AddPage("physicalinventories.index", "Inventory list", "PhysicalInventories", "Index");
        catalog.AddPage("physicalinventoryteams.index", "Inventory teams", "PhysicalInventoryTeams", "Index");
        catalog.AddPage("licenseinventories.index", "Licenses", "LicenseInventories", "Index");
        // Protocol list pages pass the enum under the key protocolDataType; the matching details
        // pages further down use the key dataType with the same value.
        catalog.AddPage("asset-management.protocols", "Protocols", "ProtocolDefinitions", "Index", _ => new { protocolDataType = ProtocolDataType.AssetInventory });
        // businessObjects is a comma-joined list of the enum's integer values, written as "<first>,<second>".
        // It must stay in sync with the file types the import screen should list for this module.
        catalog.AddPage("asset-management.data-files-import", "Data files import", "DataFileImport", "Index", _ => new { module = MHModule.AssetManagement, businessObjects = $"{(int)BusinessObjectType.Asset},{(int)BusinessObjectType.LicenseInventory}" });
        catalog.AddPage("assetmanagementformdefinitions.index", "Forms", "AssetManagementFormDefinitions", "Index");
        catalog.AddPage("assetconfiguration.index", "Configuration", "AssetConfiguration", "Index");

        catalog.AddPage("products.index", "Products", "Products", "Index");
        catalog.AddPage("products.types", "Product types", "Products", "Types");
        // The cast to Guid? is required because an anonymous type member cannot take its type from
        // a bare null literal. The object therefore has a physicalInventoryId property whose value
        // is null. The parent "asset-management.inventory.inventory-list" is a placement id from
        // the agent menu, not a page id.
        catalog.AddPage("physicalinventories.headers", "Inventory sheet list", "PhysicalInventories", "InventoryHeaders", _ => new { physicalInventoryId = (Guid?)null }, "asset-management.inventory.inventory-list");
        // Forms a chain of parent strings: items names headers, and headers names the
        // inventory-list placement.
        catalog.AddPage("physicalinventories.items", "Inventory sheet item list", "PhysicalInventories", "InventoryItems", _ => new { headerId = (Guid?)null }, "physicalinventories.headers");
        catalog.AddPage("protocols.warehouse-documents", "Protocols", "ProtocolDefinitions", "Index", _ => new { protocolDataType = ProtocolDataType.WarehouseDocument });

        // The format is stored as given; this class does not fill in the "{label}" and "{title}"
        // placeholders.
        catalog.AddPage("assets.index.details", "Details", "Assets", "Details", parent: "assets.index", format: "{label} - {title}");
        // Passes ciType rather than awaiableFor, the key the asset types list page uses;
        // "cmdb.ci-types.details" does the same with AssetCIType.ConfigurationItem. The parent is
        // passed positionally here as the sixth argument and by name elsewhere; both bind to the
        // same parameter.
        catalog.AddPage("asset-management.asset-types.details", "Details", "AssetCITypes", "Details", _ => new { ciType = AssetCIType.Asset }, "asset-management.asset-types", format: "{label} - {title}");
        catalog.AddPage("asset-management.rules.details", "Details", "RuleDefinitions", "Details", user => new { module = MHModule.AssetManagement }, parent: "asset-management.rules");
        catalog.AddPage("asset-management.reports.user-reports.details", "Details", "Reports", "Details", _ => new { mhModule = ChartReportModule.AssetManagement }, "asset-management.reports.user-reports");
        catalog.AddPage("asset-management.protocols.details", "Details", "ProtocolDefinitions", "Details", _ => new { dataType = ProtocolDataType.AssetInventory  }, "asset-management.protocols");
        catalog.AddPage("assetmanagementformdefinitions.index.details", "Details", "AssetManagementFormDefinitions", "Details", parent: "assetmanagementformdefinitions.index");
        catalog.AddPage("protocols.warehouse-documents.details", "Details", "ProtocolDefinitions", "Details", _ => new { dataType = ProtocolDataType.WarehouseDocument }, parent: "protocols.warehouse-documents");
        // A three-level chain: conditions, then form details, then the forms list page. The
        // helpdesk, CMDB, document and settings blocks each register their own form-attribute
        // conditions page on the same FormAttributeConditions controller, each with a different
        // parent.
        catalog.AddPage("asset-management.form-attributes.conditions", "Visibility conditions", "FormAttributeConditions", "Details", parent: "assetmanagementformdefinitions.index.details");

        // Start of the CMDB block: the landing page, then list pages for each child placement,
        // then extra pages and details pages.
        catalog.AddPage("cmdb.index", "CMDB", "CMDB", "Index");
        catalog.AddPage("configurationitems.index", "Configuration items", "ConfigurationItems", "Index");
        catalog.AddPage("cmdb.ci-types", "CI types", "AssetCITypes", "Index", _ => new { awaiableFor = AssetCIType.ConfigurationItem });
        catalog.AddPage("cirelations.index", "Configuration items relations", "CIRelations", "Index");
        catalog.AddPage("ciattributes.index", "CI - attributes", "CIAttributes", "Index");
        catalog.AddPage("cirelationtypes.index", "CI Relation types", "CIRelationTypes", "Index");
        catalog.AddPage("cirelationattributes.index", "CI Relations - attributes", "CIRelationAttributes", "Index");
        catalog.AddPage("cirelationformdefinitions.index", "CI Relations - forms", "CIRelationFormDefinitions", "Index");
        // Rule and action pages share RuleDefinitions/RuleActionDefinitions. Each registration is
        // distinguished only by module and, where given, the integer businessObject, so copy
        // these pairs exactly when adding a detail page.
        catalog.AddPage("cmdb.rules.rules-configuration-items", "Rules - Configuration items", "RuleDefinitions", "Index", _ => new { module = MHModule.CMDB, businessObject = (int)BusinessObjectType.ConfigurationItem });
        // Same shape as the registration above, with CIRelation in place of ConfigurationItem.
        // businessObject is the enum cast to int, so the route value is a number rather than an
        // enum name.
        catalog.AddPage("cmdb.rules.rules-ci-relations", "Rules - CI relations", "RuleDefinitions", "Index", user => new { module = MHModule.CMDB, businessObject = (int)BusinessObjectType.CIRelation });
        catalog.AddPage("cmdb.actions.actions-configuration-items", "Actions - Configuration items", "RuleActionDefinitions", "Index", _ => new { module = MHModule.CMDB, businessObject = (int)BusinessObjectType.ConfigurationItem });
        catalog.AddPage("cmdb.actions.actions-ci-relations", "Actions - CI relations", "RuleActionDefinitions", "Index", user => new { module = MHModule.CMDB, businessObject = (int)BusinessObjectType.CIRelation });
        catalog.AddPage("cmdb.reports.user-reports", "User reports", "Reports", "Index",
            _ => new { module = ChartReportModule.CMDB});
        catalog.AddPage("cmdb.data-files-import", "Data files import", "DataFileImport", "Index", _ => new { module = MHModule.CMDB, businessObjects = $"{(int)BusinessObjectType.ConfigurationItem},{(int)BusinessObjectType.CIRelation}" });
        catalog.AddPage("activedirectories.index", "Directory Service", "ActiveDirectories", "Index");
        catalog.AddPage("directoryserviceworkstations.index", "Directory Service - workstations", "DirectoryServiceWorkstations", "Index");
        catalog.AddPage("networkhosts.index", "Network hosts", "NetworkHosts", "Index");
        catalog.AddPage("datasourcesynchronizationconfig.index", "Synchronization configuration", "DataSourceSynchronizationConfig", "Index");
        catalog.AddPage("configurationcmdb.index", "Configuration", "ConfigurationCMDB", "Index");

        // Placed only in the client menu, as "client.configurationitems.relatedtome"; its title
        // key is "Permissions / Access".
        catalog.AddPage("configurationitems.relatedtome", "Permissions / Access", "ConfigurationItems", "RelatedToMe");
        // parent "cmdb" is the top-level agent placement id; the CMDB page itself is "cmdb.index".
        // Nothing here checks that the parent exists.
        catalog.AddPage("networkdiscovery.index", "Network discovery", "NetworkDiscovery", "Index", parent: "cmdb");
        // These module-wide rule and action pages carry only module and no businessObject, unlike
        // the per-type pages registered above.
        catalog.AddPage("cmdb.rules", "Rules", "RuleDefinitions", "Index", _ => new { module = MHModule.CMDB }, "cmdb");
        catalog.AddPage("cmdb.actions", "Actions", "RuleActionDefinitions", "Index", _ => new { module = MHModule.CMDB }, "cmdb");

        catalog.AddPage("configurationitems.index.details", "Details", "ConfigurationItems", "Details", parent: "configurationitems.index", format: "{label} - {title}");
        catalog.AddPage("cmdb.ci-types.details", "Details", "AssetCITypes", "Details", _ => new { ciType = AssetCIType.ConfigurationItem }, "cmdb.ci-types", format: "{label} - {title}");
        catalog.AddPage("cirelationtypes.index.details", "Details", "CIRelationTypes", "Details", parent: "cirelationtypes.index", format: "{label} - {title}");
        catalog.AddPage("cirelationformdefinitions.index.details", "Details", "CIRelationFormDefinitions", "Details", parent: "cirelationformdefinitions.index");
        // Copies the list page's module and businessObject pair exactly, so the details page gets
        // the same route values as its list.
        catalog.AddPage("cmdb.rules.rules-configuration-items.details", "Details", "RuleDefinitions", "Details", _ => new { module = MHModule.CMDB, businessObject = (int)BusinessObjectType.ConfigurationItem }, parent:"cmdb.rules.rules-configuration-items");
        catalog.AddPage("cmdb.rules.rules-ci-relations.details", "Details", "RuleDefinitions", "Details", user => new { module = MHModule.CMDB, businessObject = (int)BusinessObjectType.CIRelation }, parent:"cmdb.rules.rules-ci-relations");
        catalog.AddPage("cmdb.reports.user-reports.details", "Details", "Reports", "Details",
            _ => new { mhModule = ChartReportModule.CMDB }, "cmdb.reports.user-reports");
        catalog.AddPage("networkhosts.index.details", "Details", "NetworkHosts", "Details", parent: "networkhosts.index");
        // parent "cmdb.rules" is the id of a page registered above and also the id of a group
        // placement in the agent menu.
        catalog.AddPage("cmdb.rules.details", "Details", "RuleDefinitions", "Details", _ => new { module = MHModule.CMDB }, parent:"cmdb.rules");
        catalog.AddPage("activedirectories.index.details", "Details", "ActiveDirectories", "DirectoryDetails", parent: "activedirectories.index");
        catalog.AddPage("cmdb.form-attributes.conditions", "Visibility conditions", "FormAttributeConditions", "Details", parent: "cirelationformdefinitions.index.details");

        // Start of the helpdesk block, in the same order as the helpdesk children in the agent
        // menu.
        catalog.AddPage("helpdesk.index", "HelpDesk", "HelpDesk", "Index");
        catalog.AddPage("issues.index", "Issue list", "Issues", "Index");
        catalog.AddPage("issuecategories.index", "Issue categories", "IssueCategories", "Index");
        catalog.AddPage("uiviewdefinitions.issueviews", "Issue views", "UIViewDefinitions", "IssueViews");
        catalog.AddPage("reservations.index", "Reservations", "Reservations", "Index");
        catalog.AddPage("issueapprovals.index", "Issue Approvals", "IssueApprovals", "Index");
        // Passes only module, with no businessObject. The knowledge-base rule page below adds
        // KnowledgeBasePost, and the issues actions page adds businessObject = Issue.
        catalog.AddPage("helpdesk.rules.rules-issues", "Rules - Issues", "RuleDefinitions", "Index", user => new { module = MHModule.HelpDesk });
        catalog.AddPage("helpdesk.rules.rules-knowledge-base", "Rules - Knowledge Base", "RuleDefinitions", "Index", user => new { module = MHModule.HelpDesk, businessObject = (int)BusinessObjectType.KnowledgeBasePost });
        catalog.AddPage("workflows.index", "Workflows", "Workflows", "Index");
        catalog.AddPage("helpdesk.actions.actions-issues", "Actions - Issues", "RuleActionDefinitions", "Index", user => new { module = MHModule.HelpDesk, businessObject = (int)BusinessObjectType.Issue });
        catalog.AddPage("helpdesk.actions.actions-knowledge-base", "Actions - Knowledge Base", "RuleActionDefinitions", "Index", user => new { module = MHModule.HelpDesk, businessObject = (int)BusinessObjectType.KnowledgeBasePost });
        catalog.AddPage("documents.slacontracts", "SLA Contracts", "Documents", "SLAContracts");
        catalog.AddPage("sladefinitions.index", "SLA Definitions", "SLADefinitions", "Index");
        catalog.AddPage("issueattributes.index", "Issue - attributes", "IssueAttributes", "Index");
        catalog.AddPage("helpdeskformdefinitions.index", "Forms", "HelpdeskFormDefinitions", "Index");
        // Together with its details page, the only registration whose values depend on the user.
        // isPublic is false only for an agent who also has permission to manage knowledge bases.
        // An agent without that permission, a client or an anonymous user all get true. The client
        // and anonymous menus replace this with a fixed true through their route override.
        catalog.AddPage("helpdesk.knowledge-bases", "Knowledge Bases", "KnowledgeBases", "Index", user => new { isPublic = !user.IsAgent() || !user.HasPermissionToManageKnowledgeBases() });
        catalog.AddPage("helpdesk.reports.reports-issues", "Reports - Issues", "Reports", "Index",
            _ => new
            {
                module = ChartReportModule.Issues
            });
        // The work-log report shares controller, action and module with
        // "helpdesk.reports.reports-issues". Only businessObject tells the two apart.
        catalog.AddPage("helpdesk.reports.reports-issue-work-log", "Reports - Issue work log", "Reports", "Index",
            user => new
            {
                module = ChartReportModule.Issues,
                businessObject = (int)BusinessObjectType.WorkLog
            });
        catalog.AddPage("issueworklogs.index", "Issue work log", "IssueWorkLogs", "Index");
        catalog.AddPage("announcements.index", "Announcements", "Announcements", "Index");
        catalog.AddPage("issuetemplates.index", "Issue template", "IssueTemplates", "Index");
        catalog.AddPage("issuechecklistitemtemplates.index", "Checklist item templates", "IssueChecklistItemTemplates", "Index");
        catalog.AddPage("issuecommenttemplates.index", "Issue comment templates", "IssueCommentTemplates", "Index");
        catalog.AddPage("notificationtemplates.index", "Notification templates", "NotificationTemplates", "Index");
        catalog.AddPage("helpdesk.protocols", "Protocols", "ProtocolDefinitions", "Index", _ => new { protocolDataType = ProtocolDataType.Issue });
        // Only one business type is listed, so the value is a single number with no comma.
        catalog.AddPage("helpdesk.data-files-import", "Data files import", "DataFileImport", "Index", _ => new { module = MHModule.HelpDesk, businessObjects = $"{(int)BusinessObjectType.IssueCategory}" });
        catalog.AddPage("helpdeskconfiguration.index", "Configuration", "HelpdeskConfiguration", "Index");

        // parent "helpdesk" names the top-level agent placement rather than the "helpdesk.index"
        // page. The same holds for the service categories page on the next line.
        catalog.AddPage("issues.kanban", "Kanban", "Issues", "Kanban", parent: "helpdesk");
        catalog.AddPage("servicecategories.index", "Service categories", "ServiceCategories", "Index", parent: "helpdesk");
        // Same nullable cast as the inventory headers page: knowledgeBaseId is present with a null
        // value. The parent "helpdesk.knowledge-bases" is both a page id and an agent placement
        // id.
        catalog.AddPage("knowledgebaseposts.index", "Article", "KnowledgeBasePosts", "Index", _ => new { knowledgeBaseId = (Guid?)null }, "helpdesk.knowledge-bases");
        // parent names the article list page registered just above.
        catalog.AddPage("knowledgebaseposts.article", "Article", "KnowledgeBasePosts", "Article", parent: "knowledgebaseposts.index");

        // Its parent "helpdeskformdefinitions.index.details" is registered further down. That
        // works because the parent is only stored as a string.
        catalog.AddPage("helpdeskformdefinitions.subform", "Details", "HelpdeskFormDefinitions", "Details", parent: "helpdeskformdefinitions.index.details");
        catalog.AddPage("form-attributes.conditions", "Visibility conditions", "FormAttributeConditions", "Details", parent: "helpdeskformdefinitions.index.details");
        // parent is the placement id "helpdesk.templates.issue-comment-templates"; the page that
        // placement points at is "issuecommenttemplates.index".
        catalog.AddPage("issuecommenttemplates.conditions", "Visibility conditions", "IssueCommentTemplateConditions", "Details", parent: "helpdesk.templates.issue-comment-templates", format: "{label} - {title}");
        // parent "helpdesk.workflows" is the placement id; that placement's page is
        // "workflows.index".
        catalog.AddPage("workflows.path", "Details", "Workflows", "Path", parent: "helpdesk.workflows");
        // Module-wide rule page with only module set, parented to the helpdesk placement;
        // "helpdesk.actions.index" below mirrors it for actions.
        catalog.AddPage("helpdesk.rules.index", "Rules", "RuleDefinitions", "Index", _ => new { module = MHModule.HelpDesk }, "helpdesk");
        catalog.AddPage("helpdesk.actions.index", "Actions", "RuleActionDefinitions", "Index", _ => new { module = MHModule.HelpDesk }, "helpdesk");
        catalog.AddPage("documents.slacontracts.details", "Details", "Documents", "Details", parent: "documents.slacontracts");
        catalog.AddPage("issues.index.details", "Details", "Issues", "Details", parent: "issues.index");
        catalog.AddPage("helpdesk.rules.rules-issues.details", "Details", "RuleDefinitions", "Details", user => new { module = MHModule.HelpDesk }, parent: "helpdesk.rules.rules-issues");
        catalog.AddPage("helpdesk.rules.rules-knowledge-base.details", "Details", "RuleDefinitions", "Details", user => new { module = MHModule.HelpDesk, businessObject = (int)BusinessObjectType.KnowledgeBasePost }, parent: "helpdesk.rules.rules-knowledge-base");
        catalog.AddPage("sladefinitions.index.details", "Details", "SLADefinitions", "Details", parent: "sladefinitions.index");
        catalog.AddPage("helpdeskformdefinitions.index.details", "Details", "HelpdeskFormDefinitions", "Details", parent: "helpdeskformdefinitions.index");
        // Repeats the list page's user-dependent isPublic expression, so for the same user the
        // details page gets the same value as the list.
        catalog.AddPage("helpdesk.knowledge-bases.details", "Details", "KnowledgeBases", "Details", user => new { isPublic = !user.IsAgent() || !user.HasPermissionToManageKnowledgeBases() }, "helpdesk.knowledge-bases");
        catalog.AddPage("helpdesk.reports.reports-issues.details", "Details", "Reports", "Details",
            _ => new
            {
                mhModule = ChartReportModule.Issues
            }, "helpdesk.reports.reports-issues");
        // Uses mhModule and mhModuleSubType, whereas the list page uses module and businessObject;
        // the sub type carries the WorkLog number. The issues report details page above passes
        // only mhModule.
        catalog.AddPage("helpdesk.reports.reports-issue-work-log.details", "Details", "Reports", "Details",
            user => new
            {
                mhModule = ChartReportModule.Issues,
                mhModuleSubType = (int)BusinessObjectType.WorkLog
            }, parent: "helpdesk.reports.reports-issue-work-log");
        catalog.AddPage("announcements.index.details", "Details", "Announcements", "Details", parent: "announcements.index");
        catalog.AddPage("helpdesk.protocols.details", "Details", "ProtocolDefinitions", "Details", _ => new { dataType = ProtocolDataType.Issue }, "helpdesk.protocols");
        // parent is the "helpdesk.rules.index" page registered a few entries above.
        catalog.AddPage("helpdesk.rules.index.details", "Details", "RuleDefinitions", "Details", _ => new { module = MHModule.HelpDesk }, parent: "helpdesk.rules.index");

        // Start of the user management block; the pages follow the order of the manage-users
        // children in the agent menu.
        catalog.AddPage("manage.index", "Manage users", "Manage", "Index");
        catalog.AddPage("organizations.index", "Organizations", "Organizations", "Index");
        catalog.AddPage("organizationtypes.index", "Organization types", "OrganizationTypes", "Index");
        catalog.AddPage("personabsences.index", "Person absences", "PersonAbsences", "Index");
        catalog.AddPage("personabsencetypes.index", "Person absence types", "PersonAbsenceTypes", "Index");
        catalog.AddPage("personduties.index", "Person duties", "PersonDuties", "Index");
        catalog.AddPage("contacts.index", "Contacts", "Contacts", "Index");
        catalog.AddPage("persons.index", "Persons", "Persons", "Index");
        catalog.AddPage("usergroups.index", "User groups", "UserGroups", "Index");
        catalog.AddPage("userconditionalgroups.index", "User conditional group", "UserConditionalGroups", "Index");
        catalog.AddPage("useridentities.index", "Users identities", "UserIdentities", "Index");
        catalog.AddPage("userlogins.index", "Users logins", "UserLogins", "Index");
        catalog.AddPage("roles.index", "Roles", "Roles", "Index");
        // Protocol list for UserRoleIdentity. The "manage-users.protocols" placement uses this
        // page id as its own id.
        catalog.AddPage("manage-users.protocols", "Protocols", "ProtocolDefinitions", "Index", _ => new { protocolDataType = ProtocolDataType.UserRoleIdentity });
        catalog.AddPage("manage-users.rules", "Rules", "RuleDefinitions", "Index", _ => new { module = MHModule.UserManagement });
        catalog.AddPage("manage-users.actions", "Actions", "RuleActionDefinitions", "Index", _ => new { module = MHModule.UserManagement });
        catalog.AddPage("userconditionaldataaccessgroups.index", "User conditional data access group", "UserConditionalDataAccessGroups", "Index");
        // Passes MHModule.Structures, whereas the user-management rule and action pages use
        // MHModule.UserManagement. It lists three types, OrganizationalStructure,
        // LocationStructure and UserGroup, joined with commas in that order.
        catalog.AddPage("manage-users.data-files-import", "Data files import", "DataFileImport", "Index", _ => new { module = MHModule.Structures, businessObjects = $"{(int)BusinessObjectType.OrganizationalStructure},{(int)BusinessObjectType.LocationStructure},{(int)BusinessObjectType.UserGroup}" });
        // Registered under the Persons controller rather than ProtocolDefinitions; the client menu
        // places it as "client.persons.protocols".
        catalog.AddPage("persons.protocols", "Protocols", "Persons", "Protocols");
        // parent is the placement id "manage-users.organizations", whose page is
        // "organizations.index".
        catalog.AddPage("organizations.structures", "Organizational and location structures", "OrganizationalStructures", "Index", parent: "manage-users.organizations", format: "{label} - {title}");
        catalog.AddPage("organizations.index.details", "Details", "Organizations", "Details", parent: "organizations.index");
        catalog.AddPage("persons.index.details", "Details", "Persons", "Details", parent: "persons.index");
        catalog.AddPage("usergroups.index.details", "Details", "UserGroups", "Details", parent: "usergroups.index");
        catalog.AddPage("userconditionalgroups.index.details", "Details", "UserConditionalGroups", "Details", parent: "userconditionalgroups.index");
        catalog.AddPage("useridentities.index.details", "Details", "UserIdentities", "Details", parent: "useridentities.index");
        catalog.AddPage("roles.index.details", "Details", "Roles", "Details", parent: "roles.index");
        catalog.AddPage("manage-users.protocols.details", "Details", "ProtocolDefinitions", "Details", _ => new { dataType = ProtocolDataType.UserRoleIdentity }, "manage-users.protocols");
        catalog.AddPage("manage-users.rules.details", "Details", "RuleDefinitions", "Details", user => new { module = MHModule.UserManagement }, parent: "manage-users.rules");
        catalog.AddPage("userconditionaldataaccessgroups.index.details", "Details", "UserConditionalDataAccessGroups", "Details", parent: "userconditionaldataaccessgroups.index");
        // Same controller and action as the list page above, but with a different id, the title
        // "User login" and the colon format "{label}: {title}".
        catalog.AddPage("userconditionaldataaccessgroups.index.user-identity", "User login", "UserConditionalDataAccessGroups", "Index", parent: "userconditionaldataaccessgroups.index", format: "{label}: {title}");

        // Start of the document management block.
        catalog.AddPage("managedocuments.index", "Document Management", "ManageDocuments", "Index");
        catalog.AddPage("documents.index", "Documents", "Documents", "Index");
        catalog.AddPage("crucontracts.index", "CRU Contracts", "CRUContracts", "Index");
        catalog.AddPage("documenttypes.index", "Document types", "DocumentTypes", "Index");
        catalog.AddPage("documentformdefinitions.index", "Forms", "DocumentFormDefinitions", "Index");
        catalog.AddPage("documentattributes.index", "Attributes", "DocumentAttributes", "Index");
        catalog.AddPage("document-management.reports", "Reports", "Reports", "Index",
            _ => new { module = ChartReportModule.Document});
        catalog.AddPage("document-management.rules", "Rules", "RuleDefinitions", "Index", _ => new { module = MHModule.DocumentManagement });
        catalog.AddPage("document-management.actions", "Actions", "RuleActionDefinitions", "Index", _ => new { module = MHModule.DocumentManagement });
        catalog.AddPage("document-management.printouts", "Printouts", "ProtocolDefinitions", "Index", _ => new { protocolDataType = ProtocolDataType.Document });
        // Two History pages share one action. This one's parent is the contract details page
        // registered further down; the next one's parent is the cru-contracts placement id.
        catalog.AddPage("crucontracts.history", "History", "CRUContracts", "History", parent: "crucontracts.index.details");
        catalog.AddPage("crucontracts.list-history", "History", "CRUContracts", "History", parent: "document-management.cru-contracts");
        catalog.AddPage("documents.index.details", "Details", "Documents", "Details", parent: "documents.index");
        catalog.AddPage("crucontracts.index.details", "Details", "CRUContracts", "Details", parent: "crucontracts.index");
        catalog.AddPage("documentformdefinitions.index.details", "Details", "DocumentFormDefinitions", "Details", parent: "documentformdefinitions.index");
        catalog.AddPage("document-management.reports.details", "Details", "Reports", "Details", _ => new { mhModule = ChartReportModule.Document }, "document-management.reports");
        catalog.AddPage("document-management.rules.details", "Details", "RuleDefinitions", "Details", _ => new { module = MHModule.DocumentManagement }, parent: "document-management.rules");
        catalog.AddPage("document-management.printouts.details", "Details", "ProtocolDefinitions", "Details", _ => new { dataType = ProtocolDataType.Document }, "document-management.printouts");
        catalog.AddPage("document-management.form-attributes.conditions", "Visibility conditions", "FormAttributeConditions", "Details", parent: "documentformdefinitions.index.details");

        catalog.AddPage("mobiledevicemanagement.index", "Mobile Management", "MobileDeviceManagement", "Index");
        catalog.AddPage("mobileagents.index", "Devices", "MobileAgents", "Index");
        catalog.AddPage("mobile-management.reports", "Reports", "Reports", "Index",
            _ => new { module = ChartReportModule.MobileAgent });
        catalog.AddPage("mobiledevicepolicies.index", "Policies", "MobileDevicePolicies", "Index");
        catalog.AddPage("mobiledeviceprofiles.index", "Profiles", "MobileDeviceProfiles", "Index");
        catalog.AddPage("mobile-management.rules", "Rules", "RuleDefinitions", "Index", _ => new { module = MHModule.MobileDeviceManagement });
        catalog.AddPage("mobile-management.actions", "Actions", "RuleActionDefinitions", "Index", _ => new { module = MHModule.MobileDeviceManagement });
        catalog.AddPage("mobiledevicebackups.index", "Backups", "MobileDeviceBackups", "Index");
        catalog.AddPage("mobiledeviceconfiguration.index", "Configuration", "MobileDeviceConfiguration", "Index");
        // Title key "Android"; the page is placed in the client menu as
        // "client.mobileagents.configurationcodesview", gated by
        // FullAccessToMobileDeviceConfiguration.
        catalog.AddPage("mobileagents.configurationcodesview", "Android", "MobileAgents", "ConfigurationCodesView");
        catalog.AddPage("mobileagents.index.details", "Details", "MobileAgents", "Details", parent: "mobileagents.index");
        catalog.AddPage("mobile-management.reports.details", "Details", "Reports", "Details",
            _ => new { mhModule = ChartReportModule.MobileAgent }, "mobile-management.reports");
        catalog.AddPage("mobile-management.rules.details", "Details", "RuleDefinitions", "Details", _ => new { module = MHModule.MobileDeviceManagement }, parent: "mobile-management.rules");

        // Target of three agent placements: the desktop-agents entry, its "Devices" child and the
        // CMDB "windows-agents" data-source item. The first two replace the title key; the third
        // keeps "Windows Agents".
        catalog.AddPage("windowsagents.index", "Windows Agents", "WindowsAgents", "Index");
        catalog.AddPage("desktop-agents.rules", "Rules", "RuleDefinitions", "Index", _ => new { module = MHModule.DTM });
        catalog.AddPage("desktop-agents.reports", "Reports", "Reports", "Index",
            _ => new { module = ChartReportModule.DesktopAgents });
        // Shares controller and action with "windowsagents.index" under a different id. The parent
        // "desktop-agents" is the top-level placement id.
        catalog.AddPage("desktop-agents.agent-list", "Agents list", "WindowsAgents", "Index", parent: "desktop-agents");
        catalog.AddPage("agentsinventoryconfiguration.index", "Agents configuration", "AgentsInventoryConfiguration", "Index", parent: "desktop-agents");
        catalog.AddPage("scanhardware.index", "Hardware summary", "ScanHardware", "Index", parent: "desktop-agents");
        catalog.AddPage("agentautomation.index", "Automation", "AgentAutomation", "Index", parent: "desktop-agents");
        // parent "agentautomation.index" is the page registered just above; the next four pages
        // use the same parent.
        catalog.AddPage("configurations.agentconditionalgroup", "Dynamic groups", "Configurations", "AgentConditionalGroup", parent: "agentautomation.index");
        catalog.AddPage("agentactiondefinition.index", "Actions", "AgentActionDefinition", "Index", parent: "agentautomation.index");
        catalog.AddPage("agenttaskpath.index", "Task paths", "AgentTaskPath", "Index", parent: "agentautomation.index");
        catalog.AddPage("agenttaskdefinition.index", "Task list", "AgentTaskDefinition", "Index", parent: "agentautomation.index");
        catalog.AddPage("agenttaskscheduledlog.index", "Task logs", "AgentTaskScheduledLog", "Index", parent: "agentautomation.index");
        // Second level under automation: the parent is the "agenttaskpath.index" page, and the
        // page adds a "{label} - {title}" format.
        catalog.AddPage("agenttaskpath.path", "Details", "AgentTaskPath", "Path", parent: "agenttaskpath.index", format: "{label} - {title}");
        // Passes the parent positionally. This is the module-wide actions page for MHModule.DTM.
        catalog.AddPage("desktop-agents.actions", "Actions", "RuleActionDefinitions", "Index", _ => new { module = MHModule.DTM }, "desktop-agents");
        catalog.AddPage("desktop-agents.rules.details", "Details", "RuleDefinitions", "Details", user => new { module = MHModule.DTM }, parent: "desktop-agents.rules");
        catalog.AddPage("desktop-agents.reports.details", "Details", "Reports", "Details",
            _ => new { mhModule = ChartReportModule.DesktopAgents }, "desktop-agents.reports");
        catalog.AddPage("agenttaskscheduledlog.index.details", "Details", "AgentTaskScheduledLog", "Details", parent: "agenttaskscheduledlog.index");

        // Start of the settings block, with one list page for each child of the agent Settings
        // entry.
        catalog.AddPage("settings.index", "Settings", "Settings", "Index");
        catalog.AddPage("datasourcedefinitions.index", "Data sources", "DataSourceDefinitions", "Index");
        catalog.AddPage("activedirectorysynchronizationconfigurations.index", "Directory Service Synchronization", "ActiveDirectorySynchronizationConfigurations", "Index");
        catalog.AddPage("networkscanconfigurations.index", "Network scan configurations", "NetworkScanConfigurations", "Index");
        catalog.AddPage("credentialswindows.index", "Windows credentials", "CredentialsWindows", "Index");
        catalog.AddPage("credentialssnmp.index", "SNMP credentials", "CredentialsSNMP", "Index");
        catalog.AddPage("dictionarydefinitions.index", "Dictionary definitions", "DictionaryDefinitions", "Index");
        catalog.AddPage("mailboxconfigurations.index", "Mailbox configurations", "MailboxConfigurations", "Index");
        catalog.AddPage("gsmmodemconfigurations.index", "GSM modem configurations", "GSMModemConfigurations", "Index");
        catalog.AddPage("costcenters.index", "Cost centers", "CostCenters", "Index");
        catalog.AddPage("taskschedulerdefinitions.index", "Task scheduler definitions", "TaskSchedulerDefinitions", "Index");
        catalog.AddPage("scheduledefinitions.index", "Schedule definitions", "ScheduleDefinitions", "Index");
        catalog.AddPage("widgetdefinitions.index", "Widget definitions", "WidgetDefinitions", "Index");
        catalog.AddPage("settingmanagementformdefinitions.index", "Forms", "SettingManagementFormDefinitions", "Index");
        catalog.AddPage("attributes.index", "Attributes", "Attributes", "Index");
        catalog.AddPage("translations.index", "Translations", "Translations", "Index");
        catalog.AddPage("tags.index", "Tags", "Tags", "Index");
        catalog.AddPage("diagnostics.index", "Diagnostics", "Diagnostics", "Index");

        // Target page of the settings.configuration placement, which replaces the title with
        // "Configuration" and takes its children from CreateConfigurationMenu.
        catalog.AddPage("configurations.general", "General", "Configurations", "General");
        catalog.AddPage("uitemtemplates.index", "UI item templates", "Configurations", "UIItemTemplates");
        catalog.AddPage("mailfilters.index", "Mail filters", "MailFilters", "Index");
        // parent "settings.diagnostics" is the placement id of the diagnostics entry, whose page
        // is "diagnostics.index". The hosted services, notification queue, synchronization logs
        // and HTTP requests pages use the same parent.
        catalog.AddPage("auditlogons.index", "Audit logon", "AuditLogons", "Index", parent: "settings.diagnostics");
        catalog.AddPage("domaincontrollers.index", "Domain controllers", "DomainControllers", "Index", parent: "settings");
        catalog.AddPage("networkdefinitions.index", "Network definitions", "NetworkDefinitions", "Index", parent: "settings");
        catalog.AddPage("credentials.index", "Credentials", "Credentials", "Index", parent: "settings");
        catalog.AddPage("hostedservices.index", "Hosted services", "HostedServices", "Index", parent: "settings.diagnostics");
        // The four desktop agent configuration pages are placed in the "Desktop Agents" group of
        // CreateConfigurationMenu, which carries the WindowsAgent license.
        catalog.AddPage("configurations.agentdesktopconfigurationtemplates", "Configuration templates", "Configurations", "AgentDesktopConfigurationTemplates");
        catalog.AddPage("configurations.agentdesktopgeneral", "General", "Configurations", "AgentDesktopGeneral");
        catalog.AddPage("configurations.agentdesktopversion", "Update", "Configurations", "AgentDesktopVersion");
        catalog.AddPage("configurations.agentdesktopconfigurationassignments", "Configuration assignments", "Configurations", "AgentDesktopConfigurationAssignments");
        catalog.AddPage("configurations.localization", "Localization", "Configurations", "Localization");
        catalog.AddPage("configurations.filerepository", "File Repository", "Configurations", "FileRepository");
        catalog.AddPage("configurations.attachments", "Attachments", "Configurations", "Attachments");
        catalog.AddPage("configurations.license", "License", "Configurations", "License");
        catalog.AddPage("configurations.authentication", "Authentication", "Configurations", "Authentication");
        catalog.AddPage("configurations.redmine", "Redmine", "Configurations", "Redmine");
        catalog.AddPage("configurations.jira", "Jira", "Configurations", "Jira");
        // Titles such as "General" repeat across pages, as with "configurations.remoteconnections"
        // and "configurations.agentdesktopgeneral". Only the ids and actions differ, and in
        // CreateConfigurationMenu these pages sit in different groups.
        catalog.AddPage("configurations.chatgpt_general", "General", "Configurations", "ChatGPT_General");
        catalog.AddPage("configurations.chatgpt_prompts", "Prompts", "Configurations", "ChatGPT_Prompts");
        catalog.AddPage("configurations.remoteconnections", "General", "Configurations", "RemoteConnections");
        catalog.AddPage("configurations.meshcommander", "MeshCommander", "Configurations", "MeshCommander");

        catalog.AddPage("configurations.security", "Security", "Configurations", "Security");
        catalog.AddPage("configurations.userloginpasswordpolicy", "Password policy", "Configurations", "UserLoginPasswordPolicy");
        catalog.AddPage("configurations.progetmdm", "Proget MDM", "Configurations", "ProgetMDM");

        //UI submenu
        catalog.AddPage("configurations.anonymousportal", "Anonymous portal", "Configurations", "AnonymousPortal");
        catalog.AddPage("configurations.styles", "Styles", "Configurations", "Styles");

        //UserManagement
        catalog.AddPage("configurations.organizations", "Organizations", "Configurations", "Organizations");

        //Document management settings
        catalog.AddPage("configurations.documentstatuses", "Document statuses", "Configurations", "DocumentStatuses");
        catalog.AddPage("configurations.processingactivitiesrecords", "Processing activities records", "Configurations", "ProcessingActivitiesRecords");
        catalog.AddPage("configurations.cruconfiguration", "CRU", "Configurations", "CRUConfiguration");

        // parent "settings.configuration" is a placement id, not a page id.
        catalog.AddPage("configurations.updater", "Updater", "Configurations", "Updater", parent: "settings.configuration");

        catalog.AddPage("notificationqueue.index", "Notification queue", "NotificationQueue", "Index", parent: "settings.diagnostics");
        // parent "settings.cost-centers" is the placement that points at "costcenters.index".
        catalog.AddPage("costcenterattributes.index", "Cost centers - attributes", "CostCenterAttributes", "Index", parent: "settings.cost-centers");
        catalog.AddPage("directoryservicesynchronizationlogs.index", "Directory Service Synchronization Logs", "DirectoryServiceSynchronizationLogs", "Index", parent: "settings.diagnostics");
        catalog.AddPage("httprequests.index", "HttpRequests", "HttpRequests", "Index", parent: "settings.diagnostics");
        catalog.AddPage("settingmanagementformdefinitions.index.details", "Details", "SettingManagementFormDefinitions", "Details", parent: "settingmanagementformdefinitions.index");
        // The last registration; its parent is the details page registered just above.
        catalog.AddPage("settings.form-attributes.conditions", "Visibility conditions", "FormAttributeConditions", "Details", parent: "settingmanagementformdefinitions.index.details");


    }

    /// <summary>
    /// Mutable helper used only during construction. AddPage fills the page dictionary, while Item
    /// and Group turn their arguments into PagePlacement records. Item depends on earlier AddPage
    /// calls; Group does not touch the dictionary.
    /// </summary>
    private sealed class CatalogBuilder
    {
        /// <summary>
        /// Ordinal comparison matches ids char by char, case-sensitive and independent of culture,
        /// so "Assets.index" and "assets.index" would be different keys.
        /// </summary>
        public Dictionary<string, PageDefinition> Pages { get; } = new(StringComparer.Ordinal);

        /// <summary>
        /// Builds a PageDefinition from the arguments and adds it under id. PageRoute takes the
        /// action before the controller, the reverse of this method's parameter order; for example,
        /// AddPage("home.error", "Error", "Home", "Error") creates PageRoute("Error", "Home",
        /// null). action defaults to "Index", and values, parent and format default to null.
        /// Dictionary.Add throws ArgumentException for an id already present.
        /// </summary>
        public void AddPage(string id, string titleKey, string controller, string action = "Index", Func<ClaimsPrincipal, object>? values = null, string? parent = null, string? format = null)
            => Pages.Add(id, new PageDefinition(id, titleKey, new PageRoute(action, controller, values), parent, format));

        /// <summary>
        /// Creates a placement for a registered page. Pages[pageId] is read twice and throws
        /// KeyNotFoundException if the page was never added. The title defaults to the page's own
        /// title key and the predicate to one that returns true for everyone. The license becomes
        /// an empty or one-element array, and children default to an empty array. For example,
        /// Item("desktop-agents.devices", "windowsagents.index", titleKey: "Devices") keeps the
        /// page but uses "Devices" instead of "Windows Agents". registerTitleKey is stored as
        /// given; only the document-management entries pass one.
        /// </summary>
        public PagePlacement Item(
            string id,
            string pageId,
            Func<ClaimsPrincipal, bool>? permission = null,
            string? titleKey = null,
            ModulePermission? license = null,
            IReadOnlyList<PagePlacement>? children = null,
            string? icon = null,
            string? image = null,
            bool reservation = false,
            string? registerTitleKey = null,
            PageRoute? route = null)
            => new(
                id,
                Pages[pageId],
                titleKey ?? Pages[pageId].TitleKey,
                permission ?? (_ => true),
                Licenses: license is null ? Array.Empty<ModulePermission>() : new[] { license.Value },
                Children: children ?? Array.Empty<PagePlacement>(),
                Icon: icon,
                Image: image,
                RequiresReservation: reservation,
                RegisterTitleKey: registerTitleKey,
                RouteOverride: route);

        /// <summary>
        /// Creates a placement with no page: the page slot is null, so a group is a titled
        /// container for its children. Unlike Item, permission and children are required, and
        /// titleKey is used as given. The image is always null, reservation is false, and there is
        /// no register title or route override. The license follows the same zero-or-one rule as
        /// Item: the configuration "Desktop Agents" group gets WindowsAgent, and every other group
        /// gets an empty array.
        /// </summary>
        public PagePlacement Group(
            string id,
            string titleKey,
            Func<ClaimsPrincipal, bool> permission,
            IReadOnlyList<PagePlacement> children,
            string? icon = null,
            ModulePermission? license = null)
            => new(
                id,
                null,
                titleKey,
                permission,
                license is null ? Array.Empty<ModulePermission>() : new[] { license.Value },
                children,
                icon,
                null,
                false,
                null,
                null);
    }
}
