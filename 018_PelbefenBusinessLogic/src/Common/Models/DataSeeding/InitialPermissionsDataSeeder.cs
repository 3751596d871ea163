/*
 * Builds one nested permission tree for a context, saves it, and then grants parts of it to three
 * system roles. SeedDataAsync nests Permission objects through Children, stages the branches in
 * several local lists, joins them under a single root, adds only that root to Permissions and
 * commits. It then reads permissions back and grants them in order. The admin role gets all of
 * them, the user role a fixed list of codes, and the IssueAssigneePerson_Role role the children of
 * FullAccessToIssues without removal actions, plus IssueAssignablePerson. Every grant step reads
 * through GetAllAsync, so the tree is committed before the first grant.
 */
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
        /// Runs start to finish on the passed context with no guard. The roles looked up by system
        /// code must already exist in it, and nothing checks whether a tree is already there before
        /// this one is added. Work is committed three times: first the tree alone, then the admin
        /// and user grants together, then the issue-assignee grants. A failure after the first
        /// commit leaves the tree saved without the later grants, and a failure after the second
        /// leaves only the issue-assignee grants unsaved.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // Root of the whole tree, and the only node built from a cast of its PermissionCode
            // member; every other node takes a literal number beside the nameof of its member. The
            // grants further down match rows by Code against (int)PermissionCode values, so the
            // number a node carries must agree with its enum member for those lookups to find it.
            // Every node in this method passes null as the fourth argument. The root gets no
            // Children here; they are assigned in one step once every branch list exists.
            var systemPermission = new Permission((int)PermissionCode.AccessToEntireSystem, nameof(PermissionCode.AccessToEntireSystem), context.DralaDexId, null);

            // First branch list, with three top nodes. Codes 6 and 11 are leaves. Node 21 holds
            // ten subtrees: organizations 204, organization types 216, contacts 221, persons 258,
            // user identities 273, user logins 278, roles 282, user groups 369, person absence 416
            // and absence types 421. Each is a FullAccessTo node whose children are its single
            // actions, so this branch reaches at most three levels below the root, for example
            // root, 21, 204, 215. None of these codes is in the user role's list, so within this
            // method only the admin grant reaches them.
            var userPermission = new List<Permission>
            {
                new(6, nameof(PermissionCode.FullAccessToAssetManagement), context.DralaDexId, null),
                new(11, nameof(PermissionCode.FullAccessToCMDB), context.DralaDexId, null),
                new(21, nameof(PermissionCode.FullAccessToManage), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(204, nameof(PermissionCode.FullAccessToOrganizations), context.DralaDexId, null)
                        {
                            // Fourteen actions under the organizations node 204. They are not in
                            // numeric order: 215 is listed first, and the location-structure items
                            // 383 to 385 sit between 212 and 213. Nothing in this method depends
                            // on sibling order matching code order. Nothing here checks that codes
                            // are unique across the tree either. A repeated code would yield two
                            // nodes, and each Contains-based grant below would then give the role
                            // both, because it matches on Code across every permission read back.
                            Children =
                            [
                                new(215, nameof(PermissionCode.AccessToPreviewOrganizationList), context.DralaDexId, null),
                                new(205, nameof(PermissionCode.AccessToOrganizationDetails), context.DralaDexId, null),
                                new(206, nameof(PermissionCode.PossibilityToAddOrganization), context.DralaDexId, null),
                                new(207, nameof(PermissionCode.PossibilityToEditOrganization), context.DralaDexId, null),
                                new(208, nameof(PermissionCode.PossibilityToRemoveOrganization), context.DralaDexId, null),
                                new(209, nameof(PermissionCode.AccessToPreviewOrganizationStructures), context.DralaDexId, null),
                                new(210, nameof(PermissionCode.PossibilityToAddOrganizationalStructureItem), context.DralaDexId, null),
                                new(211, nameof(PermissionCode.PossibilityToEditOrganizationalStructureItem), context.DralaDexId, null),
                                new(212, nameof(PermissionCode.PossibilityToRemoveOrganizationalStructureItem), context.DralaDexId, null),
                                new(383, nameof(PermissionCode.PossibilityToAddLocationStructureItem), context.DralaDexId, null),
                                new(384, nameof(PermissionCode.PossibilityToEditLocationStructureItem), context.DralaDexId, null),
                                new(385, nameof(PermissionCode.PossibilityToRemoveLocationStructureItem), context.DralaDexId, null),
                                new(213, nameof(PermissionCode.PossibilityToAddOrganizationAssignedContact), context.DralaDexId, null),
                                new(214, nameof(PermissionCode.PossibilityToRemoveOrganizationAssignedContact), context.DralaDexId, null),
                            ]
                        },
                        new(216, nameof(PermissionCode.FullAccessToOrganizationTypes), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(217, nameof(PermissionCode.AccessToPreviewOrganizationTypeList), context.DralaDexId, null),
                                new(218, nameof(PermissionCode.PossibilityToAddOrganizationType), context.DralaDexId, null),
                                new(219, nameof(PermissionCode.PossibilityToEditOrganizationType), context.DralaDexId, null),
                                new(220, nameof(PermissionCode.PossibilityToRemoveOrganizationType), context.DralaDexId, null),
                            ]
                        },
                        new(221, nameof(PermissionCode.FullAccessToContacts), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(222, nameof(PermissionCode.AccessToPreviewContactList), context.DralaDexId, null),
                                new(223, nameof(PermissionCode.PossibilityToAddContact), context.DralaDexId, null),
                                new(224, nameof(PermissionCode.PossibilityToEditContact), context.DralaDexId, null),
                                new(225, nameof(PermissionCode.PossibilityToRemoveContact), context.DralaDexId, null),
                            ]
                        },
                        new(258, nameof(PermissionCode.FullAccessToPersons), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(259, nameof(PermissionCode.AccessToPreviewPersonList), context.DralaDexId, null),
                                new(260, nameof(PermissionCode.AccessToPersonDetails), context.DralaDexId, null),
                                new(261, nameof(PermissionCode.PossibilityToAddPerson), context.DralaDexId, null),
                                new(262, nameof(PermissionCode.PossibilityToEditPerson), context.DralaDexId, null),
                                new(263, nameof(PermissionCode.PossibilityToRemovePerson), context.DralaDexId, null),
                                new(264, nameof(PermissionCode.AccessToPreviewPersonAssignedUserLoginList), context.DralaDexId, null),
                                new(265, nameof(PermissionCode.PossibilityToAddPersonAssignedUserLogin), context.DralaDexId, null),
                                new(266, nameof(PermissionCode.AccessToPreviewPersonAssignedOrganizationList), context.DralaDexId, null),
                                new(267, nameof(PermissionCode.PossibilityToAddPersonAssignedOrganization), context.DralaDexId, null),
                                new(268, nameof(PermissionCode.PossibilityToEditPersonAssignedOrganization), context.DralaDexId, null),
                                new(269, nameof(PermissionCode.PossibilityToRemovePersonAssignedOrganization), context.DralaDexId, null),
                                new(270, nameof(PermissionCode.AccessToPreviewPersonAssignedContactList), context.DralaDexId, null),
                                new(271, nameof(PermissionCode.PossibilityToAddPersonAssignedContact), context.DralaDexId, null),
                                new(272, nameof(PermissionCode.PossibilityToRemovePersonAssignedContact), context.DralaDexId, null),
                            ]
                        },
                        new(273, nameof(PermissionCode.FullAccessToUserIdentities), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(274, nameof(PermissionCode.AccessToPreviewUserIdentityList), context.DralaDexId, null),
                                new(275, nameof(PermissionCode.PossibilityToEditUserIdentity), context.DralaDexId, null),
                                new(276, nameof(PermissionCode.PossibilityToRemoveUserIdentity), context.DralaDexId, null),
                                new(277, nameof(PermissionCode.AccessToUserIdentityDetails), context.DralaDexId, null)
                            ]
                        },
                        new(278, nameof(PermissionCode.FullAccessToUserLogins), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(279, nameof(PermissionCode.AccessToPreviewUserLoginList), context.DralaDexId, null),
                                new(280, nameof(PermissionCode.PossibilityToEditUserLogin), context.DralaDexId, null),
                                new(281, nameof(PermissionCode.PossibilityToRemoveUserLogin), context.DralaDexId, null),
                            ]
                        },
                        new(282, nameof(PermissionCode.FullAccessToRoles), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(283, nameof(PermissionCode.AccessToPreviewRoleList), context.DralaDexId, null),
                                new(284, nameof(PermissionCode.PossibilityToAddRole), context.DralaDexId, null),
                                new(285, nameof(PermissionCode.PossibilityToEditRole), context.DralaDexId, null),
                                new(286, nameof(PermissionCode.PossibilityToRemoveRole), context.DralaDexId, null),
                                new(287, nameof(PermissionCode.AccessToRoleDetails), context.DralaDexId, null),
                            ]
                        },
                        new(369, nameof(PermissionCode.FullAccessToUserGroups), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(370, nameof(PermissionCode.AccessToPreviewUserGroupsList), context.DralaDexId, null),
                                new(371, nameof(PermissionCode.PossibilityToAddUserGroup), context.DralaDexId, null),
                                new(372, nameof(PermissionCode.PossibilityToEditUserGroup), context.DralaDexId, null),
                                new(373, nameof(PermissionCode.PossibilityToRemoveUserGroup), context.DralaDexId, null),
                                new(374, nameof(PermissionCode.AccessToUserGroupMembers), context.DralaDexId, null),
                                new(375, nameof(PermissionCode.PossibilityToAddUserGroupMember), context.DralaDexId, null),
                                new(376, nameof(PermissionCode.PossibilityToRemoveUserGroupMember), context.DralaDexId, null),
                            ]
                        },
                        new(416, nameof(PermissionCode.FullAccessToPersonAbsence), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(417, nameof(PermissionCode.AccessToPreviewPersonAbsenceList), context.DralaDexId, null),
                                new(418, nameof(PermissionCode.PossibilityToAddPersonAbsence), context.DralaDexId, null),
                                new(419, nameof(PermissionCode.PossibilityToEditPersonAbsence), context.DralaDexId, null),
                                new(420, nameof(PermissionCode.PossibilityToRemovePersonAbsence), context.DralaDexId, null),
                            ]
                        },
                        new(421, nameof(PermissionCode.FullAccessToPersonAbsenceType), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(422, nameof(PermissionCode.AccessToPreviewPersonAbsenceTypeList), context.DralaDexId, null),
                                new(423, nameof(PermissionCode.PossibilityToAddPersonAbsenceType), context.DralaDexId, null),
                                new(424, nameof(PermissionCode.PossibilityToEditPersonAbsenceType), context.DralaDexId, null),
                                new(425, nameof(PermissionCode.PossibilityToRemovePersonAbsenceType), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // Second branch list, holding one top node, 26. Its five subtrees cover documents 226,
            // document types 248, form definitions 253, document attributes 256 and document
            // reports 427. Like the other lists, it is only a local staging collection. None of
            // its nodes is attached to anything until the root's Children are assigned, and
            // nothing is written to the store until AddAsync and the first CommitAsync run.
            var calendarPermission = new List<Permission>
            {
                new(26, nameof(PermissionCode.FullAccessToManageDocument), context.DralaDexId, null)
                {
                    // Children of 26. Codes run contiguously from 226 to 257 through the first
                    // four subtrees, while the reports subtree jumps to 427 through 432. The form
                    // definition and attribute subtrees carry only preview or details actions
                    // (254, 255 and 257), with no add, edit or remove entries.
                    Children =
                    [
                        new(226, nameof(PermissionCode.FullAccessToDocuments), context.DralaDexId, null)
                        {
                            // Twenty-one actions under 226, codes 227 to 247 in order. First come
                            // list preview 227, details 228, and add, edit and remove of a
                            // document 229 to 231. Then come preview, add and remove for related
                            // attachments, documents, cost centers, organizations and persons, in
                            // groups of three. Attachments have an extra download action, 233,
                            // between their preview and add, which shifts every later group by one
                            // code.
                            Children =
                            [
                                new(227, nameof(PermissionCode.AccessToPreviewDocumentList), context.DralaDexId, null),
                                new(228, nameof(PermissionCode.AccessToDocumentDetails), context.DralaDexId, null),
                                new(229, nameof(PermissionCode.PossibilityToAddDocument), context.DralaDexId, null),
                                new(230, nameof(PermissionCode.PossibilityToEditDocument), context.DralaDexId, null),
                                new(231, nameof(PermissionCode.PossibilityToRemoveDocument), context.DralaDexId, null),
                                new(232, nameof(PermissionCode.AccessToPreviewDocumentRelatedAttachmentList), context.DralaDexId, null),
                                new(233, nameof(PermissionCode.PossibilityToDownloadDocumentRelatedAttachment), context.DralaDexId, null),
                                new(234, nameof(PermissionCode.PossibilityToAddDocumentRelatedAttachment), context.DralaDexId, null),
                                new(235, nameof(PermissionCode.PossibilityToRemoveDocumentRelatedAttachment), context.DralaDexId, null),
                                new(236, nameof(PermissionCode.AccessToPreviewDocumentRelatedDocumentList), context.DralaDexId, null),
                                new(237, nameof(PermissionCode.PossibilityToAddDocumentRelatedDocument), context.DralaDexId, null),
                                new(238, nameof(PermissionCode.PossibilityToRemoveDocumentRelatedDocument), context.DralaDexId, null),
                                new(239, nameof(PermissionCode.AccessToPreviewDocumentRelatedCostCenterList), context.DralaDexId, null),
                                new(240, nameof(PermissionCode.PossibilityToAddDocumentRelatedCostCenter), context.DralaDexId, null),
                                new(241, nameof(PermissionCode.PossibilityToRemoveDocumentRelatedCostCenter), context.DralaDexId, null),
                                new(242, nameof(PermissionCode.AccessToPreviewDocumentRelatedOrganizationList), context.DralaDexId, null),
                                new(243, nameof(PermissionCode.PossibilityToAddDocumentRelatedOrganization), context.DralaDexId, null),
                                new(244, nameof(PermissionCode.PossibilityToRemoveDocumentRelatedOrganization), context.DralaDexId, null),
                                new(245, nameof(PermissionCode.AccessToPreviewDocumentRelatedPersonList), context.DralaDexId, null),
                                new(246, nameof(PermissionCode.PossibilityToAddDocumentRelatedPerson), context.DralaDexId, null),
                                new(247, nameof(PermissionCode.PossibilityToRemoveDocumentRelatedPerson), context.DralaDexId, null),
                            ]
                        },
                        new(248, nameof(PermissionCode.FullAccessToDocumentTypes), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(249, nameof(PermissionCode.AccessToPreviewDocumentTypeList), context.DralaDexId, null),
                                new(250, nameof(PermissionCode.PossibilityToAddDocumentType), context.DralaDexId, null),
                                new(251, nameof(PermissionCode.PossibilityToEditDocumentType), context.DralaDexId, null),
                                new(252, nameof(PermissionCode.PossibilityToRemoveDocumentType), context.DralaDexId, null),
                            ]
                        },
                        new(253, nameof(PermissionCode.FullAccessToDocumentFormDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(254, nameof(PermissionCode.AccessToPreviewDocumentFormDefinitionList), context.DralaDexId, null),
                                new(255, nameof(PermissionCode.AccessToDocumentFormDefinitionDetails), context.DralaDexId, null),
                            ]
                        },
                        new(256, nameof(PermissionCode.FullAccessToDocumentAttributes), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(257, nameof(PermissionCode.AccessToPreviewDocumentAttributeList), context.DralaDexId, null),
                            ]
                        },
                        new(427, nameof(PermissionCode.FullAccessToDocumentReports), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(428, nameof(PermissionCode.AccessToPreviewDocumentReportsList), context.DralaDexId, null),
                                new(429, nameof(PermissionCode.PossibilityToAddDocumentReport), context.DralaDexId, null),
                                new(430, nameof(PermissionCode.PossibilityToEditDocumentReport), context.DralaDexId, null),
                                new(431, nameof(PermissionCode.PossibilityToRemoveDocumentReport), context.DralaDexId, null),
                                new(432, nameof(PermissionCode.AccessToReportDocuemntDetails), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // Third branch list, with two top nodes: 28 is a leaf and 90 holds eighteen children.
            // Sixteen of those are FullAccessTo nodes with their own actions. Codes 348 and 460
            // are leaves among them with no children, so anything reading a parent's Children gets
            // nothing from them. Codes jump inside this list (305 to 347, then 348, 460, 359, 362,
            // 288 and onward), and nothing in this method orders by code. Within this method only
            // the admin grant reaches these nodes.
            var resourceManagemntPermission = new List<Permission>
            {
                new(28, nameof(PermissionCode.FullAccessToMobileDeviceManagement), context.DralaDexId, null),
                new(90, nameof(PermissionCode.FullAccessToSettings), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(305, nameof(PermissionCode.FullAccessToActiveDirectorySynchronizationConfigurations), context.DralaDexId, null)
                        {
                            // Four actions under 305: preview, add, edit and remove, the shape
                            // most subtrees in this list follow. The mailbox 336 and GSM modem 342
                            // subtrees add a fifth test action, and the domain controller subtree
                            // 310 adds a fifth details action. Each node's name comes from nameof,
                            // so renaming a PermissionCode member changes the stored name on the
                            // next seed. The issue-assignee filter near the end of the method
                            // reads Name, so renames matter there.
                            Children =
                            [
                                new(306, nameof(PermissionCode.AccessToPreviewActiveDirectorySynchronizationConfigurationList), context.DralaDexId, null),
                                new(307, nameof(PermissionCode.PossibilityToAddActiveDirectorySynchronizationConfiguration), context.DralaDexId, null),
                                new(308, nameof(PermissionCode.PossibilityToEditActiveDirectorySynchronizationConfiguration), context.DralaDexId, null),
                                new(309, nameof(PermissionCode.PossibilityToRemoveActiveDirectorySynchronizationConfiguration), context.DralaDexId, null),
                            ]
                        },
                        new(310, nameof(PermissionCode.FullAccessToDomianController), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(311, nameof(PermissionCode.AccessToPreviewDomianControllersList), context.DralaDexId, null),
                                new(312, nameof(PermissionCode.PossibilityToAddDomainController), context.DralaDexId, null),
                                new(313, nameof(PermissionCode.PossibilityToEditDomianController), context.DralaDexId, null),
                                new(314, nameof(PermissionCode.PossibilityToRemoveDomainController), context.DralaDexId, null),
                                new(315, nameof(PermissionCode.AccessToDomainControllerDetails), context.DralaDexId, null),
                            ]
                        },
                        new(316, nameof(PermissionCode.FullAccessToNetworkDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(317, nameof(PermissionCode.AccessToPreviewNetworkDefinitionsList), context.DralaDexId, null),
                                new(318, nameof(PermissionCode.PossibilityToAddNetworkDefinitions), context.DralaDexId, null),
                                new(319, nameof(PermissionCode.PossibilityToEditNetworkDefinitions), context.DralaDexId, null),
                                new(320, nameof(PermissionCode.PossibilityToRemoveNetworkDefinitions), context.DralaDexId, null),
                            ]
                        },
                        new(321, nameof(PermissionCode.FullAccessToCredentialsWindows), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(322, nameof(PermissionCode.AccessToPreviewCredentialsWindowsList), context.DralaDexId, null),
                                new(323, nameof(PermissionCode.PossibilityToAddCredentialsWindows), context.DralaDexId, null),
                                new(324, nameof(PermissionCode.PossibilityToEditCredentialsWindows), context.DralaDexId, null),
                                new(325, nameof(PermissionCode.PossibilityToRemoveCredentialsWindows), context.DralaDexId, null),
                            ]
                        },
                        new(326, nameof(PermissionCode.FullAccessToCredentialsSNMP), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(327, nameof(PermissionCode.AccessToPreviewCredentialsSNMPList), context.DralaDexId, null),
                                new(328, nameof(PermissionCode.PossibilityToAddCredentialsSNMP), context.DralaDexId, null),
                                new(329, nameof(PermissionCode.PossibilityToEditCredentialsSNMP), context.DralaDexId, null),
                                new(330, nameof(PermissionCode.PossibilityToRemoveCredentialsSNMP), context.DralaDexId, null),
                            ]
                        },
                        new(331, nameof(PermissionCode.FullAccessToDictionaryDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(332, nameof(PermissionCode.AccessToPreviewDictionaryDefinitionsList), context.DralaDexId, null),
                                new(333, nameof(PermissionCode.PossibilityToAddDictionaryDefinitions), context.DralaDexId, null),
                                new(334, nameof(PermissionCode.PossibilityToEditDictionaryDefinitions), context.DralaDexId, null),
                                new(335, nameof(PermissionCode.PossibilityToRemoveDictionaryDefinitions), context.DralaDexId, null),
                            ]
                        },
                        new(336, nameof(PermissionCode.FullAccessToMailboxConfigurations), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(337, nameof(PermissionCode.AccessToPreviewMailboxConfigurationsList), context.DralaDexId, null),
                                new(338, nameof(PermissionCode.PossibilityToAddMailboxConfigurations), context.DralaDexId, null),
                                new(339, nameof(PermissionCode.PossibilityToEditMailboxConfigurations), context.DralaDexId, null),
                                new(340, nameof(PermissionCode.PossibilityToRemoveMailboxConfigurations), context.DralaDexId, null),
                                new(341, nameof(PermissionCode.PossibilityToTestMailboxConfigurations), context.DralaDexId, null),
                            ]
                        },
                        new(342, nameof(PermissionCode.FullAccessToGSMModemConfigurations), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(343, nameof(PermissionCode.AccessToPreviewGSMModemConfigurationsList), context.DralaDexId, null),
                                new(344, nameof(PermissionCode.PossibilityToAddGSMModemConfigurations), context.DralaDexId, null),
                                new(345, nameof(PermissionCode.PossibilityToEditGSMModemConfigurations), context.DralaDexId, null),
                                new(346, nameof(PermissionCode.PossibilityToRemoveGSMModemConfigurations), context.DralaDexId, null),
                                new(347, nameof(PermissionCode.PossibilityToTestGSMModemConfigurations), context.DralaDexId, null),
                            ]
                        },
                        new(348, nameof(PermissionCode.FullAccessToConfiguration), context.DralaDexId, null),
                        new(460, nameof(PermissionCode.FullAccessToTranslations), context.DralaDexId, null),
                        new(359, nameof(PermissionCode.FullAccessToForms), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(360, nameof(PermissionCode.AccessToPreviewFormList), context.DralaDexId, null),
                                new(361, nameof(PermissionCode.AccessToFormsDetails), context.DralaDexId, null),
                            ]
                        },
                        new(362, nameof(PermissionCode.FullAccessToAttributes), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(363, nameof(PermissionCode.AccessToPreviewAttributeList), context.DralaDexId, null),
                            ]
                        },
                        new(288, nameof(PermissionCode.FullAccessToCostCenters), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(289, nameof(PermissionCode.AccessToPreviewCostCenterList), context.DralaDexId, null),
                                new(290, nameof(PermissionCode.PossibilityToAddCostCenter), context.DralaDexId, null),
                                new(291, nameof(PermissionCode.PossibilityToEditCostCenter), context.DralaDexId, null),
                                new(292, nameof(PermissionCode.PossibilityToRemoveCostCenter), context.DralaDexId, null),
                            ]
                        },
                        new(293, nameof(PermissionCode.FullAccessToTaskSchedulerDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(294, nameof(PermissionCode.AccessToPreviewTaskSchedulerDefinitionList), context.DralaDexId, null),
                                new(295, nameof(PermissionCode.PossibilityToAddTaskSchedulerDefinition), context.DralaDexId, null),
                                new(296, nameof(PermissionCode.PossibilityToEditTaskSchedulerDefinition), context.DralaDexId, null),
                                new(297, nameof(PermissionCode.PossibilityToRemoveTaskSchedulerDefinition), context.DralaDexId, null),
                            ]
                        },
                        new(298, nameof(PermissionCode.FullAccessToScheduleDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(299, nameof(PermissionCode.AccessToPreviewScheduleDefinitionList), context.DralaDexId, null),
                                new(300, nameof(PermissionCode.PossibilityToAddScheduleDefinition), context.DralaDexId, null),
                                new(301, nameof(PermissionCode.PossibilityToEditScheduleDefinition), context.DralaDexId, null),
                                new(302, nameof(PermissionCode.PossibilityToRemoveScheduleDefinition), context.DralaDexId, null),
                            ]
                        },
                        new(303, nameof(PermissionCode.FullAccessToNotificationQueue), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(304, nameof(PermissionCode.AccessToPreviewNotificationQueueList), context.DralaDexId, null),
                            ]
                        },
                        new(354, nameof(PermissionCode.FullAccessToWidgetDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(355, nameof(PermissionCode.AccessToPreviewWidgetDefinitionList), context.DralaDexId, null),
                                new(356, nameof(PermissionCode.PossibilityToAddWidgetDefinition), context.DralaDexId, null),
                                new(357, nameof(PermissionCode.PossibilityToEditWidgetDefinition), context.DralaDexId, null),
                                new(358, nameof(PermissionCode.PossibilityToRemoveWidgetDefinition), context.DralaDexId, null),
                            ]
                        },
                        new(439, nameof(PermissionCode.FullAccessToNetworkScanConfiguration), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(440, nameof(PermissionCode.AccessToPreviewNetworkScanConfigurationsList), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // Fourth list, with six top nodes: helpdesk configuration 137, notification templates
            // 177, SLA definitions 182, issue attributes 188, helpdesk form definitions 190 and
            // knowledge bases 193. It is not joined to the root directly. Instead it is spread
            // into the children of node 16 in the next list, so these six nodes become
            // grandchildren of the root. It must be declared before that list, because the next
            // list's initializer reads it.
            var projectPermission = new List<Permission>
            {
                new(137, nameof(PermissionCode.FullAccessToHelpdeskConfiguration), context.DralaDexId, null)
                {
                    // Seven children of 137. Five are lookup-style subtrees, each with preview,
                    // add, edit and remove: types 153, statuses 158, priorities 148, impacts 138
                    // and urgencies 143. The other two are the leaf 163, which has no actions, and
                    // communication channels 378. Sibling order again ignores code order, with 153
                    // and 158 listed ahead of 148, 138 and 143.
                    Children =
                    [
                        new(153, nameof(PermissionCode.FullAccessToIssueTypes), context.DralaDexId, null)
                        {
                            // Actions 154 to 157 under 153. Every subtree under 137 follows this
                            // four-action shape. The knowledge-base node 193 later in this list is
                            // the wide one, with ten actions split across bases, categories and
                            // posts. Its preview entries, AccessToPreviewKnowledgeBaseList and
                            // AccessToPreviewKnowledgeBasePostList, are the only members of this
                            // list that appear in the user role's fixed codes.
                            Children =
                            [
                                new(154, nameof(PermissionCode.AccessToPreviewIssueTypeList), context.DralaDexId, null),
                                new(155, nameof(PermissionCode.PossibilityToAddIssueType), context.DralaDexId, null),
                                new(156, nameof(PermissionCode.PossibilityToEditIssueType), context.DralaDexId, null),
                                new(157, nameof(PermissionCode.PossibilityToRemoveIssueType), context.DralaDexId, null),
                            ]
                        },
                        new(158, nameof(PermissionCode.FullAccessToIssueStatuses), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(159, nameof(PermissionCode.AccessToPreviewIssueStatusList), context.DralaDexId, null),
                                new(160, nameof(PermissionCode.PossibilityToAddIssueStatus), context.DralaDexId, null),
                                new(161, nameof(PermissionCode.PossibilityToEditIssueStatus), context.DralaDexId, null),
                                new(162, nameof(PermissionCode.PossibilityToRemoveIssueStatus), context.DralaDexId, null),
                            ]
                        },
                        new(148, nameof(PermissionCode.FullAccessToIssuePriorities), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(149, nameof(PermissionCode.AccessToPreviewIssuePriorityList), context.DralaDexId, null),
                                new(150, nameof(PermissionCode.PossibilityToAddIssuePriority), context.DralaDexId, null),
                                new(151, nameof(PermissionCode.PossibilityToEditIssuePriority), context.DralaDexId, null),
                                new(152, nameof(PermissionCode.PossibilityToRemoveIssuePriority), context.DralaDexId, null),
                            ]
                        },
                        new(138, nameof(PermissionCode.FullAccessToIssueImpacts), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(139, nameof(PermissionCode.AccessToPreviewIssueImpactList), context.DralaDexId, null),
                                new(140, nameof(PermissionCode.PossibilityToAddIssueImpact), context.DralaDexId, null),
                                new(141, nameof(PermissionCode.PossibilityToEditIssueImpact), context.DralaDexId, null),
                                new(142, nameof(PermissionCode.PossibilityToRemoveIssueImpact), context.DralaDexId, null),
                            ]
                        },
                        new(143, nameof(PermissionCode.FullAccessToIssueUrgencies), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(144, nameof(PermissionCode.AccessToPreviewIssueUrgencyList), context.DralaDexId, null),
                                new(145, nameof(PermissionCode.PossibilityToAddIssueUrgency), context.DralaDexId, null),
                                new(146, nameof(PermissionCode.PossibilityToEditIssueUrgency), context.DralaDexId, null),
                                new(147, nameof(PermissionCode.PossibilityToRemoveIssueUrgency), context.DralaDexId, null),
                            ]
                        },
                        new(163, nameof(PermissionCode.FullAccessToIssuePrioritiesMatrix), context.DralaDexId, null),
                        new(378, nameof(PermissionCode.FullAccessToCommunicationChannels), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(379, nameof(PermissionCode.AccessToPreviewCommunicationChannelList), context.DralaDexId, null),
                                new(380, nameof(PermissionCode.PossibilityToAddCommunicationChannel), context.DralaDexId, null),
                                new(381, nameof(PermissionCode.PossibilityToEditCommunicationChannel), context.DralaDexId, null),
                                new(382, nameof(PermissionCode.PossibilityToRemoveCommunicationChannel), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
                new(177, nameof(PermissionCode.FullAccessToNotificationTemplates), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(178, nameof(PermissionCode.AccessToPreviewNotificationTemplateList), context.DralaDexId, null),
                        new(179, nameof(PermissionCode.PossibilityToAddNotificationTemplate), context.DralaDexId, null),
                        new(180, nameof(PermissionCode.PossibilityToEditNotificationTemplate), context.DralaDexId, null),
                        new(181, nameof(PermissionCode.PossibilityToRemoveNotificationTemplate), context.DralaDexId, null),
                    ]
                },
                new(182, nameof(PermissionCode.FullAccessToSLADefinitions), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(183, nameof(PermissionCode.AccessToPreviewSLADefinitionList), context.DralaDexId, null),
                        new(184, nameof(PermissionCode.PossibilityToAddSLADefinition), context.DralaDexId, null),
                        new(185, nameof(PermissionCode.PossibilityToEditSLADefinition), context.DralaDexId, null),
                        new(186, nameof(PermissionCode.PossibilityToRemoveSLADefinition), context.DralaDexId, null),
                        new(187, nameof(PermissionCode.AccessToSLADefinitionDetails), context.DralaDexId, null),
                    ]
                },
                new(188, nameof(PermissionCode.FullAccessToIssueAttributes), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(189, nameof(PermissionCode.AccessToPreviewIssueAttributeList), context.DralaDexId, null),
                    ]
                },
                new(190, nameof(PermissionCode.FullAccessToHelpdeskFormDefinitions), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(191, nameof(PermissionCode.AccessToPreviewHelpdeskFormDefinitionList), context.DralaDexId, null),
                        new(192, nameof(PermissionCode.AccessToHelpdeskFormDefinitionDetails), context.DralaDexId, null),
                    ]
                },
                new(193, nameof(PermissionCode.FullAccessToKnowledgeBases), context.DralaDexId, null)
                {
                    Children =
                    [
                        new(194, nameof(PermissionCode.AccessToPreviewKnowledgeBaseList), context.DralaDexId, null),
                        new(195, nameof(PermissionCode.PossibilityToAddKnowledgeBase), context.DralaDexId, null),
                        new(196, nameof(PermissionCode.PossibilityToEditKnowledgeBase), context.DralaDexId, null),
                        new(197, nameof(PermissionCode.PossibilityToRemoveKnowledgeBase), context.DralaDexId, null),
                        new(198, nameof(PermissionCode.PossibilityToAddKnowledgeBaseCategory), context.DralaDexId, null),
                        new(199, nameof(PermissionCode.PossibilityToEditKnowledgeBaseCategory), context.DralaDexId, null),
                        new(200, nameof(PermissionCode.PossibilityToRemoveKnowledgeBaseCategory), context.DralaDexId, null),
                        new(201, nameof(PermissionCode.AccessToPreviewKnowledgeBasePostList), context.DralaDexId, null),
                        new(202, nameof(PermissionCode.PossibilityToAddKnowledgeBasePost), context.DralaDexId, null),
                        new(203, nameof(PermissionCode.PossibilityToEditKnowledgeBasePost), context.DralaDexId, null),
                    ]
                },
            };

            // Fifth list, with one top node, 16, which ends up holding the whole helpdesk area.
            // That covers its own issue subtrees plus, through the spread, every node of the
            // fourth list. It is the last list joined to the root, so node 16 becomes the final
            // direct child in the root's Children.
            var issuePermission = new List<Permission>
            {
                new(16, nameof(PermissionCode.FullAccessToHelpDesk), context.DralaDexId, null)
                {
                    // Nineteen children of 16, in this order: leaves 100 and 377, categories 101,
                    // issues 106, the six nodes spread from the fourth list, then 386, 396, 405,
                    // 50, the leaf 470, 55, 56, 410 and 433. A collection-expression spread
                    // inserts the source list's elements at that spot, so the fourth list's nodes
                    // sit between 106 and 386. Node 100, IssueAssignablePerson, is a sibling of
                    // 106 rather than its child. That is why the issue-assignee grant adds it by
                    // hand after collecting 106's children.
                    Children =
                    [
                        new(100, nameof(PermissionCode.IssueAssignablePerson), context.DralaDexId, null),
                        new(377, nameof(PermissionCode.PossibilityToEditDefaultViewDefinitions), context.DralaDexId, null),
                        new(101, nameof(PermissionCode.FullAccessToIssueCategories), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(102, nameof(PermissionCode.AccessToPreviewIssueCategoryList), context.DralaDexId, null),
                                new(103, nameof(PermissionCode.PossibilityToAddIssueCategory), context.DralaDexId, null),
                                new(104, nameof(PermissionCode.PossibilityToEditIssueCategory), context.DralaDexId, null),
                                new(105, nameof(PermissionCode.PossibilityToRemoveIssueCategory), context.DralaDexId, null),
                            ]
                        },
                        new(106, nameof(PermissionCode.FullAccessToIssues), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(107, nameof(PermissionCode.AccessToPreviewIssueList), context.DralaDexId, null),
                                new(108, nameof(PermissionCode.PossibilityToAddIssue), context.DralaDexId, null),
                                new(109, nameof(PermissionCode.PossibilityToEditIssue), context.DralaDexId, null),
                                new(110, nameof(PermissionCode.PossibilityToRemoveIssue), context.DralaDexId, null),
                                new(415, nameof(PermissionCode.PossibilityToCloseIssue), context.DralaDexId, null),
                                new(111, nameof(PermissionCode.AccessToIssueDetails), context.DralaDexId, null),
                                new(112, nameof(PermissionCode.AccessToPreviewIssueRelatedIssueList), context.DralaDexId, null),
                                new(113, nameof(PermissionCode.PossibilityToAddIssueRelatedIssue), context.DralaDexId, null),
                                new(114, nameof(PermissionCode.PossibilityToRemoveIssueRelatedIssue), context.DralaDexId, null),
                                new(115, nameof(PermissionCode.AccessToPreviewIssueRelatedToDoTaskList), context.DralaDexId, null),
                                new(116, nameof(PermissionCode.PossibilityToAddIssueRelatedPToDoTask), context.DralaDexId, null),
                                new(117, nameof(PermissionCode.PossibilityToRemoveIssueRelatedToDoTask), context.DralaDexId, null),
                                new(118, nameof(PermissionCode.AccessToPreviewIssueRelatedConfigurationItemList), context.DralaDexId, null),
                                new(119, nameof(PermissionCode.PossibilityToAddIssueRelatedConfigurationItem), context.DralaDexId, null),
                                new(120, nameof(PermissionCode.PossibilityToRemoveIssueRelatedConfigurationItem), context.DralaDexId, null),
                                new(121, nameof(PermissionCode.AccessToPreviewIssueRelatedOrganizationList), context.DralaDexId, null),
                                new(122, nameof(PermissionCode.PossibilityToAddIssueRelatedOrganization), context.DralaDexId, null),
                                new(123, nameof(PermissionCode.PossibilityToRemoveIssueRelatedOrganization), context.DralaDexId, null),
                                new(124, nameof(PermissionCode.AccessToPreviewIssueRelatedDocumentList), context.DralaDexId, null),
                                new(125, nameof(PermissionCode.PossibilityToAddIssueRelatedDocument), context.DralaDexId, null),
                                new(126, nameof(PermissionCode.PossibilityToRemoveIssueRelatedDocument), context.DralaDexId, null),
                                new(127, nameof(PermissionCode.AccessToPreviewIssueRelatedCostCenterList), context.DralaDexId, null),
                                new(128, nameof(PermissionCode.PossibilityToAddIssueRelatedCostCenter), context.DralaDexId, null),
                                new(129, nameof(PermissionCode.PossibilityToRemoveIssueRelatedCostCenter), context.DralaDexId, null),
                                new(130, nameof(PermissionCode.AccessToPreviewIssueSLAs), context.DralaDexId, null),
                                new(131, nameof(PermissionCode.AccessToPreviewIssueSLAsHistory), context.DralaDexId, null),
                                new(367, nameof(PermissionCode.AccessToPreviewIssueHistory), context.DralaDexId, null),
                                new(132, nameof(PermissionCode.AccessToPreviewIssueAssigneePersonsList), context.DralaDexId, null),
                                new(133, nameof(PermissionCode.PossibilityToAddIssueAssigneePersons), context.DralaDexId, null),
                                new(134, nameof(PermissionCode.PossibilityToRemoveIssueAssigneePersons), context.DralaDexId, null),
                                new(135, nameof(PermissionCode.AccessToPreviewIssueComments), context.DralaDexId, null),
                                new(136, nameof(PermissionCode.PossibilityToAddIssueComments), context.DralaDexId, null),
                                new(364, nameof(PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList), context.DralaDexId, null),
                                new(365, nameof(PermissionCode.PossibilityToAddIssueRelatedFileAttachment), context.DralaDexId, null),
                                new(366, nameof(PermissionCode.PossibilityToRemoveIssueRelatedFileAttachment), context.DralaDexId, null),
                                new(392, nameof(PermissionCode.PossibilityToSelfAssignToIssue), context.DralaDexId, null),
                                new(393, nameof(PermissionCode.PossibilityToAssignAssigneePerson), context.DralaDexId, null),
                                new(394, nameof(PermissionCode.PossibilityToAssignAssigneeGroup), context.DralaDexId, null),
                                new(395, nameof(PermissionCode.PossibilityToAssignDocument), context.DralaDexId, null),
                                new(401, nameof(PermissionCode.AccessToPreviewIssueSolutionList), context.DralaDexId, null),
                                new(402, nameof(PermissionCode.PossibilityToAddIssueSolution), context.DralaDexId, null),
                                new(403, nameof(PermissionCode.PossibilityToRemoveIssueSolution), context.DralaDexId, null),
                                new(404, nameof(PermissionCode.PossibilityToAddTask), context.DralaDexId, null),
                                new(407, nameof(PermissionCode.PossibilityToAddIssueWorkLog), context.DralaDexId, null),
                                new(426, nameof(PermissionCode.PossibilityToDownloadIssueRelatedAttachment), context.DralaDexId, null),
                                new(441, nameof(PermissionCode.AccessToPreviewIssueRelatedAssetList), context.DralaDexId, null),
                                new(442, nameof(PermissionCode.PossibilityToAddIssueRelatedAsset), context.DralaDexId, null),
                                new(443, nameof(PermissionCode.PossibilityToRemoveIssueRelatedAsset), context.DralaDexId, null),
                                new(594, nameof(PermissionCode.PossibilityToRemoteConnectionFromIssue), context.DralaDexId, null),
                            ]
                        },
                        .. projectPermission,
                        new(386, nameof(PermissionCode.FullAccessToUserConditionalGroups), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(387, nameof(PermissionCode.AccessToPreviewUserConditionalGroupsList), context.DralaDexId, null),
                                new(388, nameof(PermissionCode.PossibilityToAddUserConditionalGroup), context.DralaDexId, null),
                                new(389, nameof(PermissionCode.PossibilityToEditUserConditionalGroup), context.DralaDexId, null),
                                new(390, nameof(PermissionCode.PossibilityToRemoveUserConditionalGroup), context.DralaDexId, null),
                                new(391, nameof(PermissionCode.AccessToUserConditionalDetails), context.DralaDexId, null),
                            ]
                        },
                        new(396, nameof(PermissionCode.FullAccessToIssueCommentTemplates), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(397, nameof(PermissionCode.AccessToPreviewIssueCommentTemplateList), context.DralaDexId, null),
                                new(398, nameof(PermissionCode.PossibilityToAddIssueCommentTemplate), context.DralaDexId, null),
                                new(399, nameof(PermissionCode.PossibilityToEditIssueCommentTemplate), context.DralaDexId, null),
                                new(400, nameof(PermissionCode.PossibilityToRemoveIssueCommentTemplate), context.DralaDexId, null),
                            ]
                        },
                        new(405, nameof(PermissionCode.FullAccessToIssueWorkLog), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(406, nameof(PermissionCode.AccessToPreviewIssueWorkLogList), context.DralaDexId, null),
                                new(408, nameof(PermissionCode.PossibilityToEditIssueWorkLog), context.DralaDexId, null),
                                new(409, nameof(PermissionCode.PossibiityToRemoveIssueWorkLog), context.DralaDexId, null),
                            ]
                        },
                        new(50, nameof(PermissionCode.FullAccessToReports), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(349, nameof(PermissionCode.AccessToPreviewReportsList), context.DralaDexId, null),
                                new(350, nameof(PermissionCode.PossibilityToAddReport), context.DralaDexId, null),
                                new(351, nameof(PermissionCode.PossibilityToEditReport), context.DralaDexId, null),
                                new(352, nameof(PermissionCode.PossibilityToRemoveReport), context.DralaDexId, null),
                                new(353, nameof(PermissionCode.AccessToReportDetails), context.DralaDexId, null),
                            ]
                        },
                        new(470, nameof(PermissionCode.FullAccessToWorkflows), context.DralaDexId, null),
                        new(55, nameof(PermissionCode.FullAccessToRuleDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(164, nameof(PermissionCode.AccessToPreviewHelpdeskRuleDefinitionList), context.DralaDexId, null),
                                new(165, nameof(PermissionCode.AccessToHelpdeskRuleDefinitionDetails), context.DralaDexId, null),
                                new(166, nameof(PermissionCode.PossibilityToAddHelpdeskRuleDefinition), context.DralaDexId, null),
                                new(167, nameof(PermissionCode.PossibilityToEditHelpdeskRuleDefinition), context.DralaDexId, null),
                                new(168, nameof(PermissionCode.PossibilityToRemoveHelpdeskRuleDefinition), context.DralaDexId, null),
                                new(169, nameof(PermissionCode.PossibilityToAssignHelpdeskRuleAction), context.DralaDexId, null),
                                new(170, nameof(PermissionCode.PossibilityToAddHelpdeskRuleCondition), context.DralaDexId, null),
                                new(171, nameof(PermissionCode.PossibilityToEditHelpdeskRuleCondition), context.DralaDexId, null),
                                new(172, nameof(PermissionCode.PossibilityToRemoveHelpdeskRuleCondition), context.DralaDexId, null),
                            ]
                        },
                        new(56, nameof(PermissionCode.FullAccessToRuleActionDefinitions), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(173, nameof(PermissionCode.AccessToPreviewHelpdeskRuleActionDefinitionList), context.DralaDexId, null),
                                new(174, nameof(PermissionCode.PossibilityToAddHelpdeskRuleActionDefinition), context.DralaDexId, null),
                                new(175, nameof(PermissionCode.PossibilityToEditHelpdeskRuleActionDefinition), context.DralaDexId, null),
                                new(176, nameof(PermissionCode.PossibilityToRemoveHelpdeskRuleActionDefinition), context.DralaDexId, null),
                            ]
                        },
                        new(410, nameof(PermissionCode.FullAccessToAnnouncement), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(411, nameof(PermissionCode.AccessToPreviewAnnouncementList), context.DralaDexId, null),
                                new(412, nameof(PermissionCode.PossibilityToAddAnnouncement), context.DralaDexId, null),
                                new(413, nameof(PermissionCode.PossibilityToEditAnnouncement), context.DralaDexId, null),
                                new(414, nameof(PermissionCode.PossibilityToRemoveAnnouncement), context.DralaDexId, null),
                            ]
                        },
                        new(433, nameof(PermissionCode.FullAccessToIssueTemplate), context.DralaDexId, null)
                        {
                            Children =
                            [
                                new(434, nameof(PermissionCode.AccessToPreviewIssueTemplateList), context.DralaDexId, null),
                                new(435, nameof(PermissionCode.PossibilityToAddIssueTemplate), context.DralaDexId, null),
                                new(436, nameof(PermissionCode.PossibilityToEditIssueTemplate), context.DralaDexId, null),
                                new(437, nameof(PermissionCode.PossibilityToRemoveIssueTemplate), context.DralaDexId, null),
                                new(438, nameof(PermissionCode.AccessToIssueTemplateDetails), context.DralaDexId, null),
                            ]
                        },
                    ]
                },
            };

            // Attaches the branches to the root in one assignment, giving it seven direct children
            // in this order: 6, 11, 21, 26, 28, 90 and 16. The fourth list does not appear here
            // because its nodes are already inside 16. The assignment replaces the root's Children
            // rather than adding to them, so any node put on the root before this line would no
            // longer be part of the tree.
            systemPermission.Children = [.. userPermission, .. calendarPermission, .. resourceManagemntPermission, .. issuePermission];

            // Only the root is handed to AddAsync; every other node can reach the store only
            // through the root's Children graph. The grants below find nodes by Code, and the
            // admin grant takes every permission read back. Both therefore depend on this single
            // call saving the full tree, from the root down to the leaf actions.
            await context.Permissions.AddAsync(systemPermission);
            // Commits the tree before any grant is built. Each RolePermission below takes its
            // PermissionId from a permission read back with GetAllAsync, so the permissions are
            // saved first for those reads to return them along with their Id.
            await context.CommitAsync();

            // Finds the admin role by SystemCode among all roles. FirstOrDefault returns null when
            // no role has Admin_Role, and the next line then throws a NullReferenceException on
            // RolePermissions, after the tree has already been committed. If several roles share
            // the code, only the first one returned gets the grants.
            var roleAdmin = (await context.Roles.GetAllAsync()).Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.Admin_Role);
            // Grants the admin role every permission GetAllAsync returns: the root, every
            // FullAccessTo node and every action, not only leaves. If GetAllAsync returns just the
            // nodes seeded here, that is one grant per node. Grants the role already held stay in
            // RolePermissions. AddRange appends without checking for a permission already granted,
            // so running this step again adds the same grants a second time.
            roleAdmin.RolePermissions.AddRange((await context.Permissions.GetAllAsync()).Data.Select(x => new RolePermission { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleAdmin.Id }));
            // Records the changed admin role, but nothing is committed until the CommitAsync after
            // the user role is edited. The admin and user grants are therefore saved by the same
            // commit.
            await context.Roles.EditAsync(roleAdmin);

            // The fixed set of codes for the ordinary user role, twelve entries. Most are children of
            // EditIssue. ShadowTask is also under EditIssue, while DefaultShadowLifeCycle and
            // AddShadowTaskAttachment live under Shadow in the project tree. The role gets only
            // these leaves and none of their parents, for example EditIssue or Shadow.
            List<int> userPermissionCodes =
            [
                (int)PermissionCode.AccessToPreviewIssueList,
                (int)PermissionCode.PossibilityToAddIssue,
                (int)PermissionCode.PossibilityToEditIssue,
                (int)PermissionCode.AccessToIssueDetails,
                (int)PermissionCode.AccessToPreviewIssueComments,
                (int)PermissionCode.PossibilityToAddIssueComments,
                (int)PermissionCode.AccessToPreviewKnowledgeBaseList,
                (int)PermissionCode.AccessToPreviewKnowledgeBasePostList,
                (int)PermissionCode.AccessToPreviewIssueRelatedFileAttachmentsList,
                (int)PermissionCode.PossibilityToAddIssueRelatedFileAttachment,
                (int)PermissionCode.AccessToPreviewIssueHistory,
                (int)PermissionCode.AccessToPreviewIssueRelatedIssueList
            ];

            // Same lookup as for admin, keyed on User_Role, with the same null outcome if no such
            // role exists. Roles and permissions are fetched with fresh GetAllAsync calls rather
            // than by reusing earlier results. The twelve codes in the list above are matched
            // against Code, so a code that no permission carries is skipped without error and
            // grants nothing.
            var roleUser = (await context.Roles.GetAllAsync()).Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.User_Role);
            // Keeps only the permissions whose Code is in the twelve-entry list and grants each
            // one to the user role. The list holds leaves only, so the role gets no FullAccessTo
            // parent such as FullAccessToIssues or FullAccessToKnowledgeBases. It gets issue list
            // preview, add, edit, details, comments, attachments, history and related-issue list,
            // plus the two knowledge-base previews. Contains on a List<int> scans linearly, so
            // each permission costs up to twelve comparisons.
            roleUser.RolePermissions.AddRange((await context.Permissions.GetAllAsync()).Data.Where(x => userPermissionCodes.Contains(x.Code)).Select(x => new RolePermission { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleUser.Id }));
            // Records the user role's new grants. The following commit saves them together with
            // the admin grants recorded earlier.
            await context.Roles.EditAsync(roleUser);
            // Second commit, covering the admin and user grants. From here on, a failure in the
            // issue-assignee step leaves those two roles' grants saved while that role gets none.
            await context.CommitAsync();

            // Reads the permissions back once more, so the issue-assignee codes are derived from
            // the stored tree rather than from the local lists built above.
            var allPermissions = (await context.Permissions.GetAllAsync()).Data;
            // Takes the children of the node whose Code matches FullAccessToIssues. Unlike the
            // role lookups, First throws InvalidOperationException when no row matches. This step
            // relies on GetAllAsync returning that node with its Children filled in; with an empty
            // collection, the role would end up with IssueAssignablePerson alone. As seeded above,
            // node 106 has 49 children.
            var issueEditPermissions = allPermissions.First(x => x.Code == (int)PermissionCode.FullAccessToIssues).Children;
            // Picks the children whose name contains remove, in any letter case; ToLower folds the
            // name, so PossibilityToRemoveIssue matches. The test is a plain substring check, so
            // PossibilityToRemoteConnectionFromIssue (594) does not match, since remote differs
            // from remove. With the tree as seeded, eleven of the 49 match: 110, 114, 117, 120,
            // 123, 126, 129, 134, 366, 403 and 443. The query is deferred and only runs when a
            // later line enumerates it.
            var removeIssueEditPermissions = issueEditPermissions.Where(x => x.Name.ToLower().Contains("remove"));
            // Drops the removal actions from the full child set. Both sequences come from the same
            // Children collection, so Except compares the same objects with each other. Except
            // also yields each distinct element only once.
            var onlyIssueEditPermission = issueEditPermissions.Except(removeIssueEditPermissions);
            // Materialises the remaining codes into a list, which is the point where the deferred
            // queries above run against issueEditPermissions. As seeded, this gives 38 codes. They
            // include the issue preview, add, edit and close actions, the assign actions 392 to
            // 395, work log add 407, attachment download 426 and 594.
            var issuePersonCodes = onlyIssueEditPermission.Select(x => x.Code).ToList();
            // IssueAssignablePerson is added by hand because its node, 100, is a sibling of 106
            // under 16 and so is not among the children collected above. As seeded, the list grows
            // to 39 codes. FullAccessToIssues itself is never added, so the role receives the
            // actions but not their parent.
            issuePersonCodes.Add((int)PermissionCode.IssueAssignablePerson);

            // Looks up the IssueAssigneePerson_Role role by system code, with the same null
            // outcome as the other two lookups when it is missing.
            var roleIssuePerson = (await context.Roles.GetAllAsync()).Data.FirstOrDefault(x => x.SystemCode == SystemTypeCode.IssueAssigneePerson_Role);
            // Grants the issue-assignee role every permission whose Code is in the derived list.
            // The codes are matched against all permissions read back, not just 106's children.
            // Any other node that shared one of these codes would therefore be granted too.
            roleIssuePerson.RolePermissions.AddRange((await context.Permissions.GetAllAsync()).Data.Where(x => issuePersonCodes.Contains(x.Code)).Select(x => new RolePermission { PermissionId = x.Id, DralaDexId = context.DralaDexId, RoleId = roleIssuePerson.Id }));
            // Records the role change so the final commit can save it.
            await context.Roles.EditAsync(roleIssuePerson);
            // Final commit. It saves only the issue-assignee grants, since the tree and the other
            // two roles' grants were committed earlier.
            await context.CommitAsync();
        }
    }
}
