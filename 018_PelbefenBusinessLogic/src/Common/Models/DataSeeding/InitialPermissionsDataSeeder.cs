using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.DataAccess.Entities.Models.Roles;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the permission tree and the initial role grants for one context. Every permission
    /// created here carries the context's DralaDexId, and every RolePermission created here
    /// does too, so the seeded data belongs to that context.
    /// </summary>
    public class InitialPermissionsDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Builds the whole permission tree in memory and saves it once. Then it grants permissions
        /// to three built-in roles in a fixed order: administrators, ordinary users, and issue
        /// assignees. The admin and user grants share one commit and the assignee grant has its
        /// own. A throw in a later step leaves the earlier commits in place.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The single root of the tree. All other permissions are attached beneath it further
            // down, so it is the only object handed to AddAsync.
            var systemPermission = new Permission(1, nameof(PermissionCode.ServerAdministration), context.DralaDexId, null);

            // Nesting comes from the Children initialisers, not from the numbers. The first
            // constructor argument is not in position order: 215 precedes 205, and 383 to 385 sit
            // between 212 and 213. Adding a node means placing it under the right parent and
            // choosing a number not used elsewhere in the tree. Role grants later match stored
            // Code values against PermissionCode values.
            var userPermission = new List<Permission>
            {
                new(6, nameof(PermissionCode.ViewUsers), context.DralaDexId, null),
                new(11, nameof(PermissionCode.AddUser), context.DralaDexId, null),
                new(21, nameof(PermissionCode.ManageUser), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(204, nameof(PermissionCode.ViewUser), context.DralaDexId, null)
                        {
                            // All leaves under ViewUser are one level deep. Moving one under
                            // another child changes only its parent here, not any grant below,
                            // since grants go by code.
                            Children =
                            [
                                new(215, nameof(PermissionCode.TransferUserOrganizationAdmin), context.DralaDexId, null),
                                new(205, nameof(PermissionCode.TransferUserOrganization), context.DralaDexId, null),
                                new(206, nameof(PermissionCode.AddUserToCustomer), context.DralaDexId, null),
                                new(207, nameof(PermissionCode.AddAdminUserToCustomer), context.DralaDexId, null),
                                new(208, nameof(PermissionCode.AddRemoveUserCustomerPermission), context.DralaDexId, null),
                                new(209, nameof(PermissionCode.DeleteCustomerGroupPermission), context.DralaDexId, null),
                                new(210, nameof(PermissionCode.RemoveUserCustomer), context.DralaDexId, null),
                                new(211, nameof(PermissionCode.ChangeCustomerRootAssignee), context.DralaDexId, null),
                                new(212, nameof(PermissionCode.CompleteOnboardingProcess), context.DralaDexId, null),
                                new(383, nameof(PermissionCode.AddInternalToExternalGroup), context.DralaDexId, null),
                                new(384, nameof(PermissionCode.RemoveInternalFromExternalGroup), context.DralaDexId, null),
                                new(385, nameof(PermissionCode.RemoveUserFromInternalGroup), context.DralaDexId, null),
                                new(213, nameof(PermissionCode.AddUserToCustomerGroup), context.DralaDexId, null),
                                new(214, nameof(PermissionCode.AddAdminUserToCustomerGroup), context.DralaDexId, null),
                            ]
                        },
                        new(216, nameof(PermissionCode.ImpersonateUser), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(217, nameof(PermissionCode.ImpersonateOrganizationAdministrator), context.DralaDexId, null),
                                new(218, nameof(PermissionCode.ImpersonateRootAdministrator), context.DralaDexId, null),
                                new(219, nameof(PermissionCode.ImpersonateProjectAdministrator), context.DralaDexId, null),
                                new(220, nameof(PermissionCode.Impersonate3rdPartyUsers), context.DralaDexId, null),
                            ]
                        },
                        new(221, nameof(PermissionCode.Administration), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(222, nameof(PermissionCode.ProjectAdministration), context.DralaDexId, null),
                                new(223, nameof(PermissionCode.IssuesAdministration), context.DralaDexId, null),
                                new(224, nameof(PermissionCode.CalendarAdministration), context.DralaDexId, null),
                                new(225, nameof(PermissionCode.ServiceConfigurationAdministration), context.DralaDexId, null),
                            ]
                        },
                        new(258, nameof(PermissionCode.System), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(259, nameof(PermissionCode.Bugs), context.DralaDexId, null),
                                new(260, nameof(PermissionCode.Exceptions), context.DralaDexId, null),
                                new(261, nameof(PermissionCode.Diagnostics), context.DralaDexId, null),
                                new(262, nameof(PermissionCode.Terminologies), context.DralaDexId, null),
                                new(263, nameof(PermissionCode.Country), context.DralaDexId, null),
                                new(264, nameof(PermissionCode.Currency), context.DralaDexId, null),
                                new(265, nameof(PermissionCode.SLA), context.DralaDexId, null),
                                new(266, nameof(PermissionCode.License), context.DralaDexId, null),
                                new(267, nameof(PermissionCode.Logging), context.DralaDexId, null),
                                new(268, nameof(PermissionCode.RabbitMessages), context.DralaDexId, null),
                                new(269, nameof(PermissionCode.News), context.DralaDexId, null),
                                new(270, nameof(PermissionCode.Notification), context.DralaDexId, null),
                                new(271, nameof(PermissionCode.Organizations), context.DralaDexId, null),
                                new(272, nameof(PermissionCode.Assets), context.DralaDexId, null),
                            ]
                        },
                        new(273, nameof(PermissionCode.ReferenceData), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(274, nameof(PermissionCode.Brands), context.DralaDexId, null),
                                new(275, nameof(PermissionCode.Solutions), context.DralaDexId, null),
                                new(276, nameof(PermissionCode.SubSolutions), context.DralaDexId, null),
                                new(277, nameof(PermissionCode.Tools), context.DralaDexId, null)
                            ]
                        },
                        new(278, nameof(PermissionCode.UriManagement), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(279, nameof(PermissionCode.UriManagementDetal), context.DralaDexId, null),
                                new(280, nameof(PermissionCode.UriAssignment), context.DralaDexId, null),
                                new(281, nameof(PermissionCode.UriLease), context.DralaDexId, null),
                            ]
                        },
                        new(282, nameof(PermissionCode.Reporting), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(283, nameof(PermissionCode.ReportingEditReport), context.DralaDexId, null),
                                new(284, nameof(PermissionCode.ReportingJsonSchema), context.DralaDexId, null),
                                new(285, nameof(PermissionCode.ReportingReportManagement), context.DralaDexId, null),
                                new(286, nameof(PermissionCode.ReportingQueryManagement), context.DralaDexId, null),
                                new(287, nameof(PermissionCode.ReportingDataConnection), context.DralaDexId, null),
                            ]
                        },
                        new(369, nameof(PermissionCode.EmailDesign), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(370, nameof(PermissionCode.ManageEmailTemplate), context.DralaDexId, null),
                                new(371, nameof(PermissionCode.ManageEmailSchema), context.DralaDexId, null),
                                new(372, nameof(PermissionCode.ManageEmailTemplateWithBuilder), context.DralaDexId, null),
                                new(373, nameof(PermissionCode.ManageEmailTemplateWithCode), context.DralaDexId, null),
                                new(374, nameof(PermissionCode.ManageBuilderSection), context.DralaDexId, null),
                                new(375, nameof(PermissionCode.ManageAccessRestrictionRoles), context.DralaDexId, null),
                                new(376, nameof(PermissionCode.ManageCommunicationProfile), context.DralaDexId, null),
                            ]
                        },
                        new(416, nameof(PermissionCode.BillingDesign), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(417, nameof(PermissionCode.ManageBillingSchema), context.DralaDexId, null),
                                new(418, nameof(PermissionCode.ManageBillingTemplate), context.DralaDexId, null),
                                new(419, nameof(PermissionCode.ManageBillingReportBinding), context.DralaDexId, null),
                                new(420, nameof(PermissionCode.ManageBillingReport), context.DralaDexId, null),
                            ]
                        },
                        new(421, nameof(PermissionCode.ReportDesign), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(422, nameof(PermissionCode.ManageReportSchema), context.DralaDexId, null),
                                new(423, nameof(PermissionCode.ManageReportTemplate), context.DralaDexId, null),
                                new(424, nameof(PermissionCode.ManageReportReportBinding), context.DralaDexId, null),
                                new(425, nameof(PermissionCode.ManageReport), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // One root, Calendar, with five groups under it. Holiday, WeekendDay and Timezone are
            // leaves alongside their own View, Add, Edit and Delete entries, all flat under
            // ViewCalendar rather than nested under those group names.
            var calendarPermission = new List<Permission>
            {
                new(26, nameof(PermissionCode.Calendar), context.DralaDexId, null)
                {
                    // Children of Calendar. IssueGroup (427) here is a calendar permission,
                    // separate from anything under Issues.
                    Children =
                    [
                        new(226, nameof(PermissionCode.ViewCalendar), context.DralaDexId, null)
                        {
                            // All 21 entries below are direct children of ViewCalendar, including
                            // the Holiday, WeekendDay and Timezone group names, which have no
                            // children of their own.
                            Children =
                            [
                                new(227, nameof(PermissionCode.AddCalendarItems), context.DralaDexId, null),
                                new(228, nameof(PermissionCode.EditCalendarItems), context.DralaDexId, null),
                                new(229, nameof(PermissionCode.DeleteCalendarItems), context.DralaDexId, null),
                                new(230, nameof(PermissionCode.ExportCalendarItems), context.DralaDexId, null),
                                new(231, nameof(PermissionCode.ImportCalendarItems), context.DralaDexId, null),
                                new(232, nameof(PermissionCode.Holiday), context.DralaDexId, null),
                                new(233, nameof(PermissionCode.ViewHoliday), context.DralaDexId, null),
                                new(234, nameof(PermissionCode.AddHoliday), context.DralaDexId, null),
                                new(235, nameof(PermissionCode.EditHoliday), context.DralaDexId, null),
                                new(236, nameof(PermissionCode.DeleteHoliday), context.DralaDexId, null),
                                new(237, nameof(PermissionCode.WeekendDay), context.DralaDexId, null),
                                new(238, nameof(PermissionCode.ViewWeekendDay), context.DralaDexId, null),
                                new(239, nameof(PermissionCode.AddWeekendDay), context.DralaDexId, null),
                                new(240, nameof(PermissionCode.EditWeekendDay), context.DralaDexId, null),
                                new(241, nameof(PermissionCode.DeleteWeekendDay), context.DralaDexId, null),
                                new(242, nameof(PermissionCode.Timezone), context.DralaDexId, null),
                                new(243, nameof(PermissionCode.ViewTimezone), context.DralaDexId, null),
                                new(244, nameof(PermissionCode.AddTimezone), context.DralaDexId, null),
                                new(245, nameof(PermissionCode.EditTimezone), context.DralaDexId, null),
                                new(246, nameof(PermissionCode.DeleteTimezone), context.DralaDexId, null),
                                new(247, nameof(PermissionCode.ImportTimezone), context.DralaDexId, null),
                            ]
                        },
                        new(248, nameof(PermissionCode.ResourceShift), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(249, nameof(PermissionCode.SelfAssignResourceShift), context.DralaDexId, null),
                                new(250, nameof(PermissionCode.AssignResourceShift), context.DralaDexId, null),
                                new(251, nameof(PermissionCode.SelfRemoveResourceShift), context.DralaDexId, null),
                                new(252, nameof(PermissionCode.RemoveResourceShift), context.DralaDexId, null),
                            ]
                        },
                        new(253, nameof(PermissionCode.ProjectCalendar), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(254, nameof(PermissionCode.ViewProjectCalendarItems), context.DralaDexId, null),
                                new(255, nameof(PermissionCode.EditProjectCalendarItems), context.DralaDexId, null),
                            ]
                        },
                        new(256, nameof(PermissionCode.ResourceCalendar), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(257, nameof(PermissionCode.ViewResourceCalendarItems), context.DralaDexId, null),
                            ]
                        },
                        new(427, nameof(PermissionCode.IssueGroup), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(428, nameof(PermissionCode.ViewCalendarIssueGroup), context.DralaDexId, null),
                                new(429, nameof(PermissionCode.AddIssueCalendarIssueGroup), context.DralaDexId, null),
                                new(430, nameof(PermissionCode.EditIssueCalendarIssueGroup), context.DralaDexId, null),
                                new(431, nameof(PermissionCode.DeleteIssueCalendarIssueGroup), context.DralaDexId, null),
                                new(432, nameof(PermissionCode.ViewTimerCalendarIssueGroup), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // Two top-level entries. ResourceConditions (28) is a leaf attached straight to the
            // root. ResourceCondition (342), with its own children, sits under ResourceManagement.
            // They are different codes and are granted independently.
            var resourceManagemntPermission = new List<Permission>
            {
                new(28, nameof(PermissionCode.ResourceConditions), context.DralaDexId, null),
                new(90, nameof(PermissionCode.ResourceManagement), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(305, nameof(PermissionCode.Resources), context.DralaDexId, null)
                        {
                            // The resource subgroups below each have their own Add, View, Edit and
                            // Delete style leaves. ResourceConditionStatus (348) and
                            // ManageResourceAssignmentStatus (460) are leaves with no children.
                            Children =
                            [
                                new(306, nameof(PermissionCode.ViewResources), context.DralaDexId, null),
                                new(307, nameof(PermissionCode.AddResource), context.DralaDexId, null),
                                new(308, nameof(PermissionCode.EditResource), context.DralaDexId, null),
                                new(309, nameof(PermissionCode.DeleteResource), context.DralaDexId, null),
                            ]
                        },
                        new(310, nameof(PermissionCode.ResourceAllocators), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(311, nameof(PermissionCode.AddResourceAllocator), context.DralaDexId, null),
                                new(312, nameof(PermissionCode.ViewResourceAllocator), context.DralaDexId, null),
                                new(313, nameof(PermissionCode.DeleteResourceAllocator), context.DralaDexId, null),
                                new(314, nameof(PermissionCode.EditResourceAllocator), context.DralaDexId, null),
                                new(315, nameof(PermissionCode.ManageAllocationLine), context.DralaDexId, null),
                            ]
                        },
                        new(316, nameof(PermissionCode.ResourceGroups), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(317, nameof(PermissionCode.AddResourceGroup), context.DralaDexId, null),
                                new(318, nameof(PermissionCode.ViewResourceGroup), context.DralaDexId, null),
                                new(319, nameof(PermissionCode.DeleteResourceGroup), context.DralaDexId, null),
                                new(320, nameof(PermissionCode.EditResourceGroup), context.DralaDexId, null),
                            ]
                        },
                        new(321, nameof(PermissionCode.ResourcePools), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(322, nameof(PermissionCode.AddResourcePool), context.DralaDexId, null),
                                new(323, nameof(PermissionCode.ViewResourcePool), context.DralaDexId, null),
                                new(324, nameof(PermissionCode.DeleteResourcePool), context.DralaDexId, null),
                                new(325, nameof(PermissionCode.EditResourcePool), context.DralaDexId, null),
                            ]
                        },
                        new(326, nameof(PermissionCode.ResourceUnavailabilities), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(327, nameof(PermissionCode.AddResourceUnavailability), context.DralaDexId, null),
                                new(328, nameof(PermissionCode.ViewResourceUnavailability), context.DralaDexId, null),
                                new(329, nameof(PermissionCode.DeleteResourceUnavailability), context.DralaDexId, null),
                                new(330, nameof(PermissionCode.EditResourceUnavailability), context.DralaDexId, null),
                            ]
                        },
                        new(331, nameof(PermissionCode.ResourceSkills), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(332, nameof(PermissionCode.AddResourceSkill), context.DralaDexId, null),
                                new(333, nameof(PermissionCode.ViewResourceSkill), context.DralaDexId, null),
                                new(334, nameof(PermissionCode.DeleteResourceSkill), context.DralaDexId, null),
                                new(335, nameof(PermissionCode.EditResourceSkill), context.DralaDexId, null),
                            ]
                        },
                        new(336, nameof(PermissionCode.ResourceStates), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(337, nameof(PermissionCode.AddResourceState), context.DralaDexId, null),
                                new(338, nameof(PermissionCode.ViewResourceState), context.DralaDexId, null),
                                new(339, nameof(PermissionCode.DeleteResourceState), context.DralaDexId, null),
                                new(340, nameof(PermissionCode.EditResourceState), context.DralaDexId, null),
                                new(341, nameof(PermissionCode.ChangeResourceState), context.DralaDexId, null),
                            ]
                        },
                        new(342, nameof(PermissionCode.ResourceCondition), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(343, nameof(PermissionCode.ViewResourceCondition), context.DralaDexId, null),
                                new(344, nameof(PermissionCode.AddResourceCondition), context.DralaDexId, null),
                                new(345, nameof(PermissionCode.EditResourceCondition), context.DralaDexId, null),
                                new(346, nameof(PermissionCode.DeleteResourceCount), context.DralaDexId, null),
                                new(347, nameof(PermissionCode.AddRemoveResourceFromResourceCondition), context.DralaDexId, null),
                            ]
                        },
                        new(348, nameof(PermissionCode.ResourceConditionStatus), context.DralaDexId, null),
                        new(460, nameof(PermissionCode.ManageResourceAssignmentStatus), context.DralaDexId, null),
                        new(359, nameof(PermissionCode.ResourceVacationDays), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(360, nameof(PermissionCode.ViewResourceVacationDay), context.DralaDexId, null),
                                new(361, nameof(PermissionCode.AddResourceVacationDay), context.DralaDexId, null),
                            ]
                        },
                        new(362, nameof(PermissionCode.SelfAssignment), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(363, nameof(PermissionCode.AddSelfAssignment), context.DralaDexId, null),
                            ]
                        },
                        new(288, nameof(PermissionCode.ResourceTypes), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(289, nameof(PermissionCode.AddResourceType), context.DralaDexId, null),
                                new(290, nameof(PermissionCode.ViewResourceType), context.DralaDexId, null),
                                new(291, nameof(PermissionCode.DeleteResourceType), context.DralaDexId, null),
                                new(292, nameof(PermissionCode.EditResourceType), context.DralaDexId, null),
                            ]
                        },
                        new(293, nameof(PermissionCode.ResourceSets), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(294, nameof(PermissionCode.AddResourceSet), context.DralaDexId, null),
                                new(295, nameof(PermissionCode.ViewResourceSet), context.DralaDexId, null),
                                new(296, nameof(PermissionCode.DeleteResourceSet), context.DralaDexId, null),
                                new(297, nameof(PermissionCode.EditResourceSet), context.DralaDexId, null),
                            ]
                        },
                        new(298, nameof(PermissionCode.ResourceSetTypes), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(299, nameof(PermissionCode.AddResourceSetType), context.DralaDexId, null),
                                new(300, nameof(PermissionCode.ViewResourceSetType), context.DralaDexId, null),
                                new(301, nameof(PermissionCode.DeleteResourceSetType), context.DralaDexId, null),
                                new(302, nameof(PermissionCode.EditResourceSetType), context.DralaDexId, null),
                            ]
                        },
                        new(303, nameof(PermissionCode.ResourceAssignments), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(304, nameof(PermissionCode.AddResourceAssignment), context.DralaDexId, null),
                            ]
                        },
                        new(354, nameof(PermissionCode.ManageResourceAssignmentLine), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(355, nameof(PermissionCode.AddResourceAssignmentLine), context.DralaDexId, null),
                                new(356, nameof(PermissionCode.ViewResourceAssignmentLine), context.DralaDexId, null),
                                new(357, nameof(PermissionCode.DeleteResourceAssignmentLine), context.DralaDexId, null),
                                new(358, nameof(PermissionCode.EditResourceAssignmentLine), context.DralaDexId, null),
                            ]
                        },
                        new(439, nameof(PermissionCode.ServiceConfiguration), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(440, nameof(PermissionCode.ManageServices), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // Not attached to the root directly. This list is spread into the children of Issues,
            // so all five of its roots (Projects, ProjectManagement, VersionManagement, Intake,
            // Execution and Shadow) end up one level under Issues.
            var projectPermission = new List<Permission>
            {
                new(137, nameof(PermissionCode.Projects), context.DralaDexId, null)
                {
                    // Children of Projects. AllocationEditor (163) is a leaf, and the other
                    // entries carry their own subtrees.
                    Children =
                    [
                        new(153, nameof(PermissionCode.Timesheets), context.DralaDexId, null)
                        {
                            // Leaves of Timesheets. EditTimeSheetHeader (162) sits under
                            // Onboarding below, not here.
                            Children =
                            [
                                new(154, nameof(PermissionCode.LogTimeEntries), context.DralaDexId, null),
                                new(155, nameof(PermissionCode.ApproveTimeEntries), context.DralaDexId, null),
                                new(156, nameof(PermissionCode.DisapproveTimeEntries), context.DralaDexId, null),
                                new(157, nameof(PermissionCode.ExportTimeEntries), context.DralaDexId, null),
                            ]
                        },
                        new(158, nameof(PermissionCode.Onboarding), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(159, nameof(PermissionCode.StartOnboarding), context.DralaDexId, null),
                                new(160, nameof(PermissionCode.SkipOnboarding), context.DralaDexId, null),
                                new(161, nameof(PermissionCode.CancelOnboarding), context.DralaDexId, null),
                                new(162, nameof(PermissionCode.EditTimeSheetHeader), context.DralaDexId, null),
                            ]
                        },
                        new(148, nameof(PermissionCode.Expenses), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(149, nameof(PermissionCode.ApproveExpenses), context.DralaDexId, null),
                                new(150, nameof(PermissionCode.CompleteReceiptOfExpenses), context.DralaDexId, null),
                                new(151, nameof(PermissionCode.ExportExpenses), context.DralaDexId, null),
                                new(152, nameof(PermissionCode.CancelExpenses), context.DralaDexId, null),
                            ]
                        },
                        new(138, nameof(PermissionCode.ProjectHub), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(139, nameof(PermissionCode.SetupProject), context.DralaDexId, null),
                                new(140, nameof(PermissionCode.EvaluateVersion), context.DralaDexId, null),
                                new(141, nameof(PermissionCode.EndVersionLifeCycle), context.DralaDexId, null),
                                new(142, nameof(PermissionCode.SuspendProject), context.DralaDexId, null),
                            ]
                        },
                        new(143, nameof(PermissionCode.Budget), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(144, nameof(PermissionCode.ViewBudget), context.DralaDexId, null),
                                new(145, nameof(PermissionCode.AddBudget), context.DralaDexId, null),
                                new(146, nameof(PermissionCode.EditBudget), context.DralaDexId, null),
                                new(147, nameof(PermissionCode.DeleteBudget), context.DralaDexId, null),
                            ]
                        },
                        new(163, nameof(PermissionCode.AllocationEditor), context.DralaDexId, null),
                        new(378, nameof(PermissionCode.ProjectDependency), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(379, nameof(PermissionCode.ViewProjectDependency), context.DralaDexId, null),
                                new(380, nameof(PermissionCode.AddProjectDependency), context.DralaDexId, null),
                                new(381, nameof(PermissionCode.EditProjectDependency), context.DralaDexId, null),
                                new(382, nameof(PermissionCode.DeleteProjectDependency), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
                new(177, nameof(PermissionCode.ProjectManagement), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(178, nameof(PermissionCode.DefaultProjectSetup), context.DralaDexId, null),
                        new(179, nameof(PermissionCode.EditProjectSetup), context.DralaDexId, null),
                        new(180, nameof(PermissionCode.DeleteProjectSetup), context.DralaDexId, null),
                        new(181, nameof(PermissionCode.AddProjectSetup), context.DralaDexId, null),
                    ]
                },
                new(182, nameof(PermissionCode.VersionManagement), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(183, nameof(PermissionCode.ViewVersion), context.DralaDexId, null),
                        new(184, nameof(PermissionCode.AddVersion), context.DralaDexId, null),
                        new(185, nameof(PermissionCode.EditVersion), context.DralaDexId, null),
                        new(186, nameof(PermissionCode.SynchronizeVersion), context.DralaDexId, null),
                        new(187, nameof(PermissionCode.DeleteVersion), context.DralaDexId, null),
                    ]
                },
                new(188, nameof(PermissionCode.Intake), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(189, nameof(PermissionCode.DefaultIntakeLifeCycle), context.DralaDexId, null),
                    ]
                },
                new(190, nameof(PermissionCode.Execution), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(191, nameof(PermissionCode.DefaultExecutionLifeCycle), context.DralaDexId, null),
                        new(192, nameof(PermissionCode.Exit), context.DralaDexId, null),
                    ]
                },
                new(193, nameof(PermissionCode.Shadow), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(194, nameof(PermissionCode.DefaultShadowLifeCycle), context.DralaDexId, null),
                        new(195, nameof(PermissionCode.EditShadowTask), context.DralaDexId, null),
                        new(196, nameof(PermissionCode.ExportShadowTask), context.DralaDexId, null),
                        new(197, nameof(PermissionCode.ImportShadowTask), context.DralaDexId, null),
                        new(198, nameof(PermissionCode.RebaseShadowTask), context.DralaDexId, null),
                        new(199, nameof(PermissionCode.RollbackShadowTask), context.DralaDexId, null),
                        new(200, nameof(PermissionCode.SwitchShadowTask), context.DralaDexId, null),
                        new(201, nameof(PermissionCode.AddShadowTaskAttachment), context.DralaDexId, null),
                        new(202, nameof(PermissionCode.RemoveShadowTaskAttachment), context.DralaDexId, null),
                        new(203, nameof(PermissionCode.DownloadShadowTaskAttachment), context.DralaDexId, null),
                    ]
                },
            };

            // Holds the single Issues root. Its children include the project lists spread in from
            // projectPermission, so this subtree is the largest under the root.
            var issuePermission = new List<Permission>
            {
                new(16, nameof(PermissionCode.Issues), context.DralaDexId, null)
                {
                    // Every subtree listed here hangs under Issues (16). This includes the project
                    // permissions spread in further down, so Projects and the other project roots
                    // end up as children of Issues and not of the system root.
                    Children =
                    [
                        new(100, nameof(PermissionCode.IssueTracking), context.DralaDexId, null),
                        new(377, nameof(PermissionCode.IssueDashboard), context.DralaDexId, null),
                        new(101, nameof(PermissionCode.IssueTemplates), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(102, nameof(PermissionCode.ViewIssueTemplate), context.DralaDexId, null),
                                new(103, nameof(PermissionCode.AddIssueTemplate), context.DralaDexId, null),
                                new(104, nameof(PermissionCode.EditIssueTemplate), context.DralaDexId, null),
                                new(105, nameof(PermissionCode.DeleteIssueTemplate), context.DralaDexId, null),
                            ]
                        },
                        new(106, nameof(PermissionCode.EditIssue), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(107, nameof(PermissionCode.EditIssueTitle), context.DralaDexId, null),
                                new(108, nameof(PermissionCode.EditIssueDescription), context.DralaDexId, null),
                                new(109, nameof(PermissionCode.EditIssuePriority), context.DralaDexId, null),
                                new(110, nameof(PermissionCode.EditIssueStatus), context.DralaDexId, null),
                                new(415, nameof(PermissionCode.EditIssueDueDate), context.DralaDexId, null),
                                new(111, nameof(PermissionCode.AddIssueComment), context.DralaDexId, null),
                                new(112, nameof(PermissionCode.EditIssueComment), context.DralaDexId, null),
                                new(113, nameof(PermissionCode.RemoveIssueComment), context.DralaDexId, null),
                                new(114, nameof(PermissionCode.AddIssueAttachment), context.DralaDexId, null),
                                new(115, nameof(PermissionCode.RemoveIssueAttachment), context.DralaDexId, null),
                                new(116, nameof(PermissionCode.DownloadIssueAttachment), context.DralaDexId, null),
                                new(117, nameof(PermissionCode.AddIssueWatcher), context.DralaDexId, null),
                                new(118, nameof(PermissionCode.RemoveIssueWatcher), context.DralaDexId, null),
                                new(119, nameof(PermissionCode.AddIssueLabel), context.DralaDexId, null),
                                new(120, nameof(PermissionCode.RemoveIssueLabel), context.DralaDexId, null),
                                new(121, nameof(PermissionCode.AddIssueLink), context.DralaDexId, null),
                                new(122, nameof(PermissionCode.RemoveIssueLink), context.DralaDexId, null),
                                new(123, nameof(PermissionCode.ChangeIssueAssignee), context.DralaDexId, null),
                                new(124, nameof(PermissionCode.ChangeIssueReporter), context.DralaDexId, null),
                                new(125, nameof(PermissionCode.ChangeIssueType), context.DralaDexId, null),
                                new(126, nameof(PermissionCode.ChangeIssueProject), context.DralaDexId, null),
                                new(127, nameof(PermissionCode.ChangeIssueVersion), context.DralaDexId, null),
                                new(128, nameof(PermissionCode.ChangeIssueCategory), context.DralaDexId, null),
                                new(129, nameof(PermissionCode.ChangeIssueSeverity), context.DralaDexId, null),
                                new(130, nameof(PermissionCode.ChangeIssueResolution), context.DralaDexId, null),
                                new(131, nameof(PermissionCode.ChangeIssueEstimation), context.DralaDexId, null),
                                new(367, nameof(PermissionCode.ChangeIssueServiceComponent), context.DralaDexId, null),
                                new(132, nameof(PermissionCode.ExportIssues), context.DralaDexId, null),
                                new(133, nameof(PermissionCode.ImportIssues), context.DralaDexId, null),
                                new(134, nameof(PermissionCode.CloneIssue), context.DralaDexId, null),
                                new(135, nameof(PermissionCode.ViewIssueHistory), context.DralaDexId, null),
                                new(136, nameof(PermissionCode.ViewIssueAttachments), context.DralaDexId, null),
                                new(364, nameof(PermissionCode.ShadowTask), context.DralaDexId, null),
                                new(365, nameof(PermissionCode.ShadowTaskWorkflow), context.DralaDexId, null),
                                new(366, nameof(PermissionCode.ShadowTaskAttachment), context.DralaDexId, null),
                                new(392, nameof(PermissionCode.ManageShadowTaskWorkflow), context.DralaDexId, null),
                                new(393, nameof(PermissionCode.UpdateShadowTaskTypeWorkflow), context.DralaDexId, null),
                                new(394, nameof(PermissionCode.UpdateShadowTaskWorkflow), context.DralaDexId, null),
                                new(395, nameof(PermissionCode.UpdateShadowTaskTemplate), context.DralaDexId, null),
                                new(401, nameof(PermissionCode.ViewShadowTaskAttributes), context.DralaDexId, null),
                                new(402, nameof(PermissionCode.ViewShadowTaskTimeline), context.DralaDexId, null),
                                new(403, nameof(PermissionCode.ViewShadowTaskMessageList), context.DralaDexId, null),
                                new(404, nameof(PermissionCode.AddShadowTaskMailMessage), context.DralaDexId, null),
                                new(407, nameof(PermissionCode.ViewShadowTaskActionButtons), context.DralaDexId, null),
                                new(426, nameof(PermissionCode.ViewShadowTaskRelatedTasks), context.DralaDexId, null),
                                new(441, nameof(PermissionCode.ViewShadowTaskTimeReport), context.DralaDexId, null),
                                new(442, nameof(PermissionCode.EditShadowTaskTimeReport), context.DralaDexId, null),
                                new(443, nameof(PermissionCode.EditShadowTaskTimeReportTime), context.DralaDexId, null),
                                new(594, nameof(PermissionCode.ShadowTaskServiceComponent), context.DralaDexId, null),
                            ]
                        },
                        .. projectPermission,
                        new(386, nameof(PermissionCode.ServiceRequest), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(387, nameof(PermissionCode.Accept), context.DralaDexId, null),
                                new(388, nameof(PermissionCode.Cancel), context.DralaDexId, null),
                                new(389, nameof(PermissionCode.Close), context.DralaDexId, null),
                                new(390, nameof(PermissionCode.Join), context.DralaDexId, null),
                                new(391, nameof(PermissionCode.Leave), context.DralaDexId, null),
                            ]
                        },
                        new(396, nameof(PermissionCode.Change), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(397, nameof(PermissionCode.Create), context.DralaDexId, null),
                                new(398, nameof(PermissionCode.CreateFromIssue), context.DralaDexId, null),
                                new(399, nameof(PermissionCode.AssessImpact), context.DralaDexId, null),
                                new(400, nameof(PermissionCode.Implement), context.DralaDexId, null),
                            ]
                        },
                        new(405, nameof(PermissionCode.OfficeShift), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(406, nameof(PermissionCode.AddOfficeShift), context.DralaDexId, null),
                                new(408, nameof(PermissionCode.ViewOfficeShift), context.DralaDexId, null),
                                new(409, nameof(PermissionCode.EditOfficeShift), context.DralaDexId, null),
                            ]
                        },
                        new(50, nameof(PermissionCode.Documents), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(349, nameof(PermissionCode.ViewDocument), context.DralaDexId, null),
                                new(350, nameof(PermissionCode.AddDocument), context.DralaDexId, null),
                                new(351, nameof(PermissionCode.EditDocument), context.DralaDexId, null),
                                new(352, nameof(PermissionCode.DeleteDocument), context.DralaDexId, null),
                                new(353, nameof(PermissionCode.DownloadDocument), context.DralaDexId, null),
                            ]
                        },
                        new(470, nameof(PermissionCode.ResourceAssignmentStatus), context.DralaDexId, null),
                        new(55, nameof(PermissionCode.IssueProcess), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(164, nameof(PermissionCode.OwnerResponsible), context.DralaDexId, null),
                                new(165, nameof(PermissionCode.CreateAssign), context.DralaDexId, null),
                                new(166, nameof(PermissionCode.Initialize), context.DralaDexId, null),
                                new(167, nameof(PermissionCode.AddTeam), context.DralaDexId, null),
                                new(168, nameof(PermissionCode.SendNotification), context.DralaDexId, null),
                                new(169, nameof(PermissionCode.ToolConfiguration), context.DralaDexId, null),
                                new(170, nameof(PermissionCode.SLAProcess), context.DralaDexId, null),
                                new(171, nameof(PermissionCode.ProjectClassification), context.DralaDexId, null),
                                new(172, nameof(PermissionCode.CreateChildProjectIssue), context.DralaDexId, null),
                            ]
                        },
                        new(56, nameof(PermissionCode.IssueWorkflow), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(173, nameof(PermissionCode.Workflow), context.DralaDexId, null),
                                new(174, nameof(PermissionCode.AcceptOrReject), context.DralaDexId, null),
                                new(175, nameof(PermissionCode.ClassifyProject), context.DralaDexId, null),
                                new(176, nameof(PermissionCode.OetITProcess), context.DralaDexId, null),
                            ]
                        },
                        new(410, nameof(PermissionCode.ServiceComponent), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(411, nameof(PermissionCode.ViewServiceComponent), context.DralaDexId, null),
                                new(412, nameof(PermissionCode.AddServiceComponent), context.DralaDexId, null),
                                new(413, nameof(PermissionCode.EditServiceComponent), context.DralaDexId, null),
                                new(414, nameof(PermissionCode.DeleteServiceComponent), context.DralaDexId, null),
                            ]
                        },
                        new(433, nameof(PermissionCode.IssueSLA), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(434, nameof(PermissionCode.ViewIssueSLA), context.DralaDexId, null),
                                new(435, nameof(PermissionCode.AddIssueSLA), context.DralaDexId, null),
                                new(436, nameof(PermissionCode.EditIssueSLA), context.DralaDexId, null),
                                new(437, nameof(PermissionCode.DeleteIssueSLA), context.DralaDexId, null),
                                new(438, nameof(PermissionCode.ViewTimerIssueSLA), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // The root's children are the user, calendar, resource and issue roots.
            // projectPermission is deliberately absent because it is already nested under Issues.
            // Adding it here would place the same instances under two parents. The whole tree is
            // attached to one root object so that a single AddAsync below persists all of it.
            systemPermission.Children = [.. userPermission, .. calendarPermission, .. resourceManagemntPermission, .. issuePermission];

            // Adding only the root is enough because every other permission is reachable through
            // Children. Nothing here checks for an already stored tree before adding.
            await context.Permissions.AddAsync(systemPermission);
            // This commit must come before any role grant, because the grants are built from the
            // permissions read back from the store and need their Ids.
            await context.CommitAsync();

            // Roles are located by SystemCode, not by name or Id. FirstOrDefault takes the first
            // match if several roles share the code, and yields null if none does.
            var roleAdmin = (await context.Roles.GetAllAsync()).Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.Admin_Role);
            // Grants the administrator role every permission present in the store, not just the
            // tree built here. Anything already stored for the context is included too. The Ids
            // come from the store after the commit above, which is why the tree is saved before
            // any role grant is built. If no role has the admin system code, roleAdmin is null and
            // this line throws.
            roleAdmin.RolePermissions.AddRange((await context.Permissions.GetAllAsync()).Data.Select(x => new RolePermission { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleAdmin.Id }));
            // The admin role's changes are only staged here. They are committed together with the
            // user role's changes at the commit after the user role edit.
            await context.Roles.EditAsync(roleAdmin);

            // The fixed set of codes for the ordinary user role, ten entries. Most are children of
            // EditIssue. ShadowTask is also under EditIssue, while DefaultShadowLifeCycle and
            // AddShadowTaskAttachment live under Shadow in the project tree. The role gets only
            // these leaves and none of their parents, for example EditIssue or Shadow.
            List<int> userPermissionCodes =
            [
                (int)PermissionCode.EditIssueTitle,
                (int)PermissionCode.EditIssueDescription,
                (int)PermissionCode.EditIssuePriority,
                (int)PermissionCode.AddIssueComment,
                (int)PermissionCode.ViewIssueHistory,
                (int)PermissionCode.ViewIssueAttachments,
                (int)PermissionCode.DefaultShadowLifeCycle,
                (int)PermissionCode.AddShadowTaskAttachment,
                (int)PermissionCode.ShadowTask,
                (int)PermissionCode.EditIssueComment
            ];

            // Roles are re-read from the store rather than reused from the admin lookup. The user
            // role is found by its own system code, and a missing role leaves roleUser null, so
            // the next line throws.
            var roleUser = (await context.Roles.GetAllAsync()).Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.User_Role);
            // Matching is by Code against the int value of each PermissionCode member. A
            // permission is granted only if its stored Code equals that enum value. If no stored
            // permission carries one of the listed codes, that code is simply skipped with no
            // error. The role then gets fewer than ten permissions.
            roleUser.RolePermissions.AddRange((await context.Permissions.GetAllAsync()).Data.Where(x => userPermissionCodes.Contains(x.Code)).Select(x => new RolePermission { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleUser.Id }));
            // Staged together with the admin role edit and written by the following commit.
            await context.Roles.EditAsync(roleUser);
            // This commit saves both the admin and the user role grants. It must run before the
            // assignee step, which reads the permissions again.
            await context.CommitAsync();

            // The full permission list is read again here so the EditIssue children can be taken
            // from what is stored, not from the objects built above.
            var allPermissions = (await context.Permissions.GetAllAsync()).Data;
            // First throws if no stored permission has the EditIssue code. This step therefore
            // requires the tree committed above to contain EditIssue. Only the direct children of
            // EditIssue are used, not deeper descendants or EditIssue itself. The role below never
            // receives EditIssue (106) unless it is added separately.
            var issueEditPermissions = allPermissions.First(x => x.Code == (int)PermissionCode.EditIssue).Children;
            // The split between kept and dropped permissions is made on the permission Name, not
            // on a list of codes. A child is dropped when its lower-cased name contains "remove"
            // anywhere. In the current EditIssue subtree that matches five of the 49 children:
            // RemoveIssueComment, RemoveIssueAttachment, RemoveIssueWatcher, RemoveIssueLabel and
            // RemoveIssueLink. Renaming a child so that "remove" appears in it, or disappears from
            // it, silently moves it in or out of the assignee role. No code change here is needed
            // for that to happen. ToLower uses the current culture, so the match follows the
            // culture the seeder runs under.
            var removeIssueEditPermissions = issueEditPermissions.Where(x => x.Name.ToLower().Contains("remove"));
            // Except compares the children as they were returned. It leaves the 44 EditIssue
            // children whose names do not contain "remove". Duplicates are collapsed by Except,
            // but each child in the tree is a separate node, so none are lost that way.
            var onlyIssueEditPermission = issueEditPermissions.Except(removeIssueEditPermissions);
            // These are Code values, so the next lookup matches on Code again rather than on Id.
            // The list can hold each code at most once per matching child. The Contains below is a
            // linear scan over about 45 entries per permission, which is negligible at this size.
            var issuePersonCodes = onlyIssueEditPermission.Select(x => x.Code).ToList();
            // IssueTracking is a sibling of EditIssue under Issues, not one of its children, so it
            // would not be picked up by the filter above and is added by hand. Worked count: 49
            // EditIssue children, minus 5 "remove" children, plus IssueTracking, gives 45 codes
            // for the assignee role.
            issuePersonCodes.Add((int)PermissionCode.IssueTracking);

            // The assignee role is looked up by its system code. A missing role leaves this null.
            var roleIssuePerson = (await context.Roles.GetAllAsync()).Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.IssueAssigneePerson_Role);
            // Same Code-based lookup as for the user role. Every stored permission whose Code is
            // in issuePersonCodes is granted once. With the seeded tree that is 45 grants. If
            // roleIssuePerson is null because no role has this system code, this line throws a
            // NullReferenceException.
            roleIssuePerson.RolePermissions.AddRange((await context.Permissions.GetAllAsync()).Data.Where(x => issuePersonCodes.Contains(x.Code)).Select(x => new RolePermission { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleIssuePerson.Id }));
            // Staged, then written by the commit that follows.
            await context.Roles.EditAsync(roleIssuePerson);
            // Final commit. After it, all three built-in roles have their grants saved.
            await context.CommitAsync();
        }
    }
}
