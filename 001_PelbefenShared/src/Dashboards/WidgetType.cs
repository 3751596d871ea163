/*
 * Names each dashboard widget kind by a string constant and answers three kinds of lookup over
 * them. GetAll lazily yields the widget kinds offered for an optional module and an optional
 * system type code. Without a code, it lists the module's general widgets plus Report. With a
 * code, it lists at most one details panel widget. The GetDefaultDimmensions overloads give a
 * starting width and height for an issue or document panel type, and the GetRequiredPermission
 * overloads give the permission code tied to a panel type, or null. No method keeps state, so
 * calls may come in any order.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards.Widgets;
namespace Pelbefen.Shared.Dashboards
{
    public static class WidgetType
    {
        /// <summary>
        /// Only the string values leave this class through GetAll, so renaming a member is
        /// harmless, but editing a value changes what callers receive.
        /// </summary>
        public const string Counter = "CounterWidget";
        public const string Announcement = "AnnouncementWidget";
        public const string ServicedeskNavigationPanel = "ServicedeskNavigationPanelWidget";
        public const string IssueCategoryQuickAccessNavigationPanel = "IssueCategoryQuickAccessNavigationPanelWidget";
        public const string Report = "ReportWidget";
        public const string NavigationButton = "NavigationButtonWidget";
        public const string ClientQuickAccess = "ClientQuickAccessWidget";
        public const string KnowledgeBasePosts = "KnowledgeBasePostsWidget";
        public const string IssuesList = "IssuesListWidget";
        public const string ClientIssuesList = "ClientIssuesListWidget";
        public const string IssuesGlobalSearch = "IssuesGlobalSearch";
        public const string CreateIssueButton = "CreateIssueButtonWidget";
        public const string IssueApprovalList = "IssueApprovalListWidget";
        public const string ReservationsCalendar = "ReservationsCalendarWidget";
        public const string ClientShortcutsWidget = "ClientShortcutsWidget";
        public const string FavouriteKnowledgeBasePostsWidget = "FavouriteKnowledgeBasePostsWidget";
        public const string AssetManagementNavigationPanel = "AssetManagementNavigationPanelWidget";
        public const string IssueDetailsPanel = "IssueDetailsPanelWidget";
        public const string DocumentDetailsPanel = "DocumentDetailsPanelWidget";
        public const string MobileDeviceNavigationPanel = "MobileDeviceNavigationPanelWidget";
        public const string DocumentManagementNavigationPanel = "DocumentManagementNavigationPanelWidget";
        public const string PersonDuty = "PersonDutyWidget";
        /// <summary>
        /// This is an iterator: nothing runs until the result is enumerated, and each enumeration
        /// walks the branches again. With no arguments it yields the sixteen HelpDesk kinds, then
        /// AssetManagementNavigationPanel, MobileDeviceNavigationPanel and Report. Module
        /// AssetManagement alone yields AssetManagementNavigationPanel, then Report. Any system
        /// type code with a null module yields nothing.
        /// </summary>
        public static IEnumerable<string> GetAll(MHModule? module = null, Guid? systemTypeCode = null)
        {

            if (!systemTypeCode.HasValue)
            {
                // A null module counts as every module here and in the next two checks, so a call
                // with no arguments gathers the HelpDesk, asset and mobile lists together.
                if (!module.HasValue || module == MHModule.HelpDesk)
                {
                    yield return Announcement;
                    yield return ServicedeskNavigationPanel;
                    yield return IssueCategoryQuickAccessNavigationPanel;
                    yield return NavigationButton;
                    yield return ClientQuickAccess;
                    yield return KnowledgeBasePosts;
                    yield return IssuesList;
                    yield return ClientIssuesList;
                    yield return IssuesGlobalSearch;
                    yield return IssueApprovalList;
                    yield return CreateIssueButton;
                    yield return ReservationsCalendar;
                    yield return ClientShortcutsWidget;
                    yield return FavouriteKnowledgeBasePostsWidget;
                    yield return PersonDuty;
                    // IssueDetailsPanel is also yielded below when a code is given, so HelpDesk
                    // gets it with or without a code. It is never yielded twice, because the two
                    // paths exclude each other.
                    yield return IssueDetailsPanel;
                }
                if (!module.HasValue || module == MHModule.AssetManagement)
                {
                    yield return AssetManagementNavigationPanel;
                }
                if (!module.HasValue || module == MHModule.MobileDeviceManagement)
                {
                    yield return MobileDeviceNavigationPanel;
                }
                // Report sits outside the module checks, so it is yielded for any module,
                // including ones no check names, as long as no code is given.
                yield return Report;
            }
            // The comparison is lifted: a null module never equals HelpDesk, so a code with no
            // module skips this branch and both later ones.
            if (module == MHModule.HelpDesk && systemTypeCode.HasValue)
            {
                yield return IssueDetailsPanel;
            }
            if (module == MHModule.DocumentManagement && systemTypeCode.HasValue)
            {
                yield return DocumentDetailsPanel;
            }

            // This panel needs the module named explicitly, so a null module does not yield it.
            // For DocumentManagement without a code it comes after Report.
            if (module == MHModule.DocumentManagement && !systemTypeCode.HasValue)
            {
                yield return DocumentManagementNavigationPanel;
            }
        }

        /// <summary>
        /// Returns (width, height) in that order. For example, CommentBlockListView gives width 4
        /// and height 5, and DescriptionView gives 4 by 2. Any unlisted value takes the discard arm
        /// and gets (2, 1), so the switch does not throw.
        /// </summary>
        public static (int wDefault, int hDefault) GetDefaultDimmensions(IssuePanelType issuePanelType)
        {
            return issuePanelType switch
            {
                IssuePanelType.IssueBlockView => (2, 3),
                IssuePanelType.DescriptionView => (4, 2),
                IssuePanelType.SlaProgressBlockListView => (2, 2),
                IssuePanelType.CommentBlockListView => (4, 5),
                IssuePanelType.SlaHistoryBlockView => (2, 2),
                IssuePanelType.FileAttachmentMiniBlocksListView => (2, 1),
                IssuePanelType.DocumentMiniBlocksListView => (2, 1),
                IssuePanelType.PersonsBlockView => (2, 4),
                IssuePanelType.IssueMiniBlocksListView => (2, 1),
                IssuePanelType.ConfigurationItemMiniBlocksListView => (2, 1),
                IssuePanelType.AttributesBlockView => (2, 2),
                IssuePanelType.HistoryBlockView => (4, 4),
                IssuePanelType.ServiceCompaniesBlockView => (2, 1),
                IssuePanelType.ToDoTaskMiniBlocksListView => (2, 2),
                IssuePanelType.OrganizationMiniBlocksListView => (2, 1),
                IssuePanelType.CostCenterMiniBlocksListView => (2, 1),
                IssuePanelType.WorkLogBlockView => (2, 2),
                IssuePanelType.IssueGlobalSearch => (2, 1),
                _ => (2, 1),
            };
        }

        /// <summary>
        /// Same (width, height) contract for document panels, with only five types listed. Others,
        /// such as HistoryBlockView, fall to (2, 1). DocumentMiniBlocksListView gets (2, 3) here,
        /// while the issue overload's member of that name gets (2, 1).
        /// </summary>
        public static (int wDefault, int hDefault) GetDefaultDimmensions(DocumentPanelType issuePanelType)
        {
            return issuePanelType switch
            {
                DocumentPanelType.DocumentMiniBlocksListView => (2, 3),
                DocumentPanelType.FileAttachmentMiniBlocksListView => (2, 1),
                DocumentPanelType.PersonsBlockView => (2, 4),
                DocumentPanelType.OrganizationMiniBlocksListView => (2, 1),
                DocumentPanelType.CostCenterMiniBlocksListView => (2, 1),
                _ => (2, 1),
            };
        }

        /// <summary>
        /// IssueGlobalSearch shares the related-issue-list code with IssueMiniBlocksListView.
        /// ServiceCompaniesBlockView and WorkLogBlockView are listed with null, the same result the
        /// discard arm gives types such as DescriptionView or HistoryBlockView.
        /// </summary>
        public static PermissionCode? GetRequiredPermission(IssuePanelType panelType)
        {
            return panelType switch
            {
                IssuePanelType.CommentBlockListView => PermissionCode.AccessToPreviewIssueComments,
                IssuePanelType.ConfigurationItemMiniBlocksListView => PermissionCode.AccessToPreviewIssueRelatedConfigurationItemList,
                IssuePanelType.CostCenterMiniBlocksListView => PermissionCode.AccessToPreviewIssueRelatedCostCenterList,
                IssuePanelType.DocumentMiniBlocksListView => PermissionCode.AccessToPreviewIssueRelatedDocumentList,
                IssuePanelType.FileAttachmentMiniBlocksListView => PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList,
                IssuePanelType.IssueMiniBlocksListView => PermissionCode.AccessToPreviewIssueRelatedIssueList,
                IssuePanelType.IssueGlobalSearch => PermissionCode.AccessToPreviewIssueRelatedIssueList,
                IssuePanelType.OrganizationMiniBlocksListView => PermissionCode.AccessToPreviewIssueRelatedOrganizationList,
                IssuePanelType.SlaHistoryBlockView => PermissionCode.AccessToPreviewIssueSLAsHistory,
                IssuePanelType.SlaProgressBlockListView => PermissionCode.AccessToPreviewIssueSLAs,
                IssuePanelType.ToDoTaskMiniBlocksListView => PermissionCode.AccessToPreviewIssueRelatedToDoTaskList,
                IssuePanelType.ServiceCompaniesBlockView => null,
                IssuePanelType.WorkLogBlockView => null,
                _ => null,
            };
        }
        /// <summary>
        /// DocumentBlockView and DocumentMiniBlocksListView both map to the related-document-list
        /// code, and HistoryBlockView maps to AccessToDocumentDetails. Any unlisted type returns
        /// null.
        /// </summary>
        public static PermissionCode? GetRequiredPermission(DocumentPanelType panelType)
        {
            return panelType switch
            {
                DocumentPanelType.DocumentBlockView => PermissionCode.AccessToPreviewDocumentRelatedDocumentList,
                DocumentPanelType.FileAttachmentMiniBlocksListView => PermissionCode.AccessToPreviewDocumentRelatedAttachmentList,
                DocumentPanelType.DocumentMiniBlocksListView => PermissionCode.AccessToPreviewDocumentRelatedDocumentList,
                DocumentPanelType.CostCenterMiniBlocksListView => PermissionCode.AccessToPreviewDocumentRelatedCostCenterList,
                DocumentPanelType.OrganizationMiniBlocksListView => PermissionCode.AccessToPreviewDocumentRelatedOrganizationList,
                DocumentPanelType.PersonsBlockView => PermissionCode.AccessToPreviewDocumentRelatedPersonList,
                DocumentPanelType.HistoryBlockView => PermissionCode.AccessToDocumentDetails,
                _ => null,
            };
        }
    }
}
