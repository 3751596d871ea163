/*
 * Builds the person-details permission subtree under FullAccessToPersons, grants its codes to the
 * admin role, and then moves a set of existing permissions beneath nodes of that subtree. The
 * steps run in a fixed order: the new rows are added and committed, the admin grant runs, and only
 * then are the parent ids read back by code for the re-parenting pass. Each re-parenting step
 * looks up the first permission with a given code and, when one exists, sets its ParentId and
 * calls EditAsync. One final commit follows them all.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonRelationPermissionsDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Returns a nullable Guid. The parentPerson!.Value reads below throw
            // InvalidOperationException when no FullAccessToPersons permission exists, so the
            // seeder stops before anything is added.
            var parentPerson = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersons);
            // These two permissions hang directly under FullAccessToPersons and carry no children;
            // CreatePermission receives the already unwrapped Guid.
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToPersonDetailsActions, parentPerson!.Value));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToMobileDeviceManagement, parentPerson!.Value));
            // Only the root of this tree sets ParentId explicitly; every nested Permission is
            // given only through a Children list, at most two levels down. Assets holds licenses,
            // documents holds FullAccessToDocuments, attachments holds the add and download
            // permissions, and protocols holds one child. Each node is named after its enum member
            // and scoped to the context's DralaDexId.
            var personDetails = new Permission((int)PermissionCode.FullAccessToPersonDetailsActions, PermissionCode.FullAccessToPersonDetailsActions.ToString(), context.DralaDexId) { ParentId = parentPerson.Value,
                                                                                                                                                               Children = [
                                                                                                                                                                   new Permission((int)PermissionCode.FullAccessToPersonRelatedContacts, PermissionCode.FullAccessToPersonRelatedContacts.ToString(), context.DralaDexId),
                                                                                                                                                                   new Permission((int)PermissionCode.FullAccessToPersonRelatedLogins, PermissionCode.FullAccessToPersonRelatedLogins.ToString(), context.DralaDexId),
                                                                                                                                                                   new Permission((int)PermissionCode.AccessToPreviewOrganizationPersonList, PermissionCode.AccessToPreviewOrganizationPersonList.ToString(), context.DralaDexId),
                                                                                                                                                                   new Permission((int)PermissionCode.FullAccessToPersonRelatedAssets, PermissionCode.FullAccessToPersonRelatedAssets.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [
                                                                                                                                                                               new Permission((int)PermissionCode.FullAccessToLicenses, PermissionCode.FullAccessToLicenses.ToString(), context.DralaDexId)
                                                                                                                                                                           ]
                                                                                                                                                                       },
                                                                                                                                                                   new Permission((int)PermissionCode.FullAccessToPersonRelatedDocuments, PermissionCode.FullAccessToPersonRelatedDocuments.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [
                                                                                                                                                                               new Permission((int)PermissionCode.FullAccessToDocuments, PermissionCode.FullAccessToDocuments.ToString(), context.DralaDexId)
                                                                                                                                                                           ],
                                                                                                                                                                       },
                                                                                                                                                                   new Permission((int)PermissionCode.FullAccessToPersonRelatedAttachments, PermissionCode.FullAccessToPersonRelatedAttachments.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [
                                                                                                                                                                               new Permission((int)PermissionCode.PossibilityToAddPersonRelatedAttachment, PermissionCode.PossibilityToAddPersonRelatedAttachment.ToString(), context.DralaDexId),
                                                                                                                                                                               new Permission((int)PermissionCode.PossibilityToDownloadIssueRelatedAttachment, PermissionCode.PossibilityToDownloadIssueRelatedAttachment.ToString(), context.DralaDexId)
                                                                                                                                                                           ],
                                                                                                                                                                       },
                                                                                                                                                                   new Permission((int)PermissionCode.FullAccessToPersonProtocols, PermissionCode.FullAccessToPersonProtocols.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [ new Permission((int)PermissionCode.FullAccessToPersonProtocols, PermissionCode.FullAccessToPersonProtocols.ToString(), context.DralaDexId) ],
                                                                                                                                                                       },
                                                                                                                                                               ] };
            // A single AddAsync for the root; the nested permissions are handed over only inside
            // its Children.
            await context.Permissions.AddAsync(personDetails);
            // This commit comes before both the admin grant and the parent-id lookups that follow.
            await context.CommitAsync();

            // Grants the admin role the codes of the permissions added above: the whole subtree
            // plus the two direct children of FullAccessToPersons, including
            // FullAccessToMobileDeviceManagement.
            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.FullAccessToPersonDetailsActions, (int)PermissionCode.FullAccessToPersonRelatedContacts,  (int)PermissionCode.FullAccessToPersonRelatedLogins, (int)PermissionCode.AccessToPreviewOrganizationPersonList,
                                                                          (int)PermissionCode.FullAccessToPersonRelatedAssets, (int)PermissionCode.FullAccessToPersonRelatedDocuments, (int)PermissionCode.FullAccessToPersonRelatedAttachments, (int)PermissionCode.FullAccessToPersonProtocols,
                                                                          (int)PermissionCode.FullAccessToDocuments, (int)PermissionCode.PossibilityToAddPersonRelatedAttachment, (int)PermissionCode.PossibilityToDownloadIssueRelatedAttachment,
                                                                          (int)PermissionCode.FullAccessToPersonDetailsActions, (int)PermissionCode.FullAccessToMobileDeviceManagement, (int)PermissionCode.FullAccessToPersonProtocols, (int)PermissionCode.FullAccessToLicenses]);

            // These lookups run after the commit above. Each returns a nullable Guid that is read
            // below with GetValueOrDefault, which does not throw when a code has no row.
            var personDetailsActionParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonDetailsActions);
            var assetsParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonRelatedAssets);
            var protocolsParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonProtocols);
            var documentParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonRelatedDocuments);
            var attachmentParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonRelatedAttachments);
            var contactParentId  = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonRelatedContacts);
            var loginParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToPersonRelatedLogins);
            var organizationsParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.AccessToPreviewOrganizationPersonList);
            // Pattern for every block that follows: GetAll by code, take the first row, and only
            // if one was found set its ParentId and call EditAsync. The ! after FirstOrDefault has
            // no runtime effect, so the null check still skips codes with no row. When the parent
            // lookup returned null, GetValueOrDefault yields default(Guid) in place of an
            // exception.
            var permissionPersonDetailChange = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToPersonDetailsActions)).Data.FirstOrDefault()!;
            if (permissionPersonDetailChange != null) { permissionPersonDetailChange.ParentId = personDetailsActionParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionPersonDetailChange); }
            var permissionPersonDetailPortfolioChange = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToPersonDetailsActions)).Data.FirstOrDefault()!;
            if (permissionPersonDetailPortfolioChange != null) { permissionPersonDetailPortfolioChange.ParentId = personDetailsActionParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionPersonDetailPortfolioChange); }
            // Places the licenses permission beneath the person-related assets node.
            var permissionChangingActiveLicensesPortfolio = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToLicenses)).Data.FirstOrDefault()!;
            if (permissionChangingActiveLicensesPortfolio != null) { permissionChangingActiveLicensesPortfolio.ParentId = assetsParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionChangingActiveLicensesPortfolio); }
            // FullAccessToIssueStatuses moves under the person protocols node.
            var permissionChangingEquipmentStatus = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToIssueStatuses)).Data.FirstOrDefault()!;
            if (permissionChangingEquipmentStatus != null) { permissionChangingEquipmentStatus.ParentId = protocolsParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionChangingEquipmentStatus); }
            // PossibilityToEditIssueStatus goes under the same protocols node.
            var permissionChangeLicenseStatus = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToEditIssueStatus)).Data.FirstOrDefault()!;
            if (permissionChangeLicenseStatus != null) { permissionChangeLicenseStatus.ParentId = protocolsParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionChangeLicenseStatus); }
            // FullAccessToManageDocument moves under the person-related documents node.
            var permissionDocumentFilling = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToManageDocument)).Data.FirstOrDefault()!;
            if (permissionDocumentFilling != null) { permissionDocumentFilling.ParentId = documentParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionDocumentFilling); }
            var permissionAttachmentFilling = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToPersonRelatedAttachments)).Data.FirstOrDefault()!;
            if (permissionAttachmentFilling != null) { permissionAttachmentFilling.ParentId = attachmentParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionAttachmentFilling); }

            var permissionLogin = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToPersonRelatedLogins)).Data.FirstOrDefault()!;
            if (permissionLogin != null) { permissionLogin.ParentId = loginParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionLogin); }

            // PossibilityToEditUserLogin moves under the person-related logins node, next to the
            // logins permission itself.
            var permissionLoginChange = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToEditUserLogin)).Data.FirstOrDefault()!;
            if (permissionLoginChange != null) { permissionLoginChange.ParentId = loginParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionLoginChange); }

            var permissionAparyment_OrganizationDetails = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewOrganizationPersonList)).Data.FirstOrDefault()!;
            if (permissionAparyment_OrganizationDetails != null) { permissionAparyment_OrganizationDetails.ParentId = organizationsParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionAparyment_OrganizationDetails); }

            // The location-structure preview list goes under the organization person list node.
            var permissionLocation_LocationDetails = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewOrganizationLocationStructureList)).Data.FirstOrDefault()!;
            if (permissionLocation_LocationDetails != null) { permissionLocation_LocationDetails.ParentId = organizationsParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionLocation_LocationDetails); }

            // AccessToPreviewAccessAndPermissionList is also placed under the organization person
            // list node.
            var permissionFloor_FloorDetails = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewAccessAndPermissionList)).Data.FirstOrDefault()!;
            if (permissionFloor_FloorDetails != null) { permissionFloor_FloorDetails.ParentId = organizationsParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionFloor_FloorDetails); }

            var permissionBuilding_BuildingDetails = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewAccessAndPermissionList)).Data.FirstOrDefault()!;
            if (permissionBuilding_BuildingDetails != null) { permissionBuilding_BuildingDetails.ParentId = organizationsParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionBuilding_BuildingDetails); }

            // The contact preview list, add-contact and edit-contact permissions in the next three
            // blocks each move under the person-related contacts node.
            var permissionContactDetail = (await context.Permissions.GetAll((int)PermissionCode.AccessToPreviewContactList)).Data.FirstOrDefault()!;
            if (permissionContactDetail != null) { permissionContactDetail.ParentId = contactParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionContactDetail); }

            var permissionContactAddOrDelete = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToAddContact)).Data.FirstOrDefault()!;
            if (permissionContactAddOrDelete != null) { permissionContactAddOrDelete.ParentId = contactParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionContactAddOrDelete); }

            var permissionContactChange = (await context.Permissions.GetAll((int)PermissionCode.PossibilityToEditContact)).Data.FirstOrDefault()!;
            if (permissionContactChange != null) { permissionContactChange.ParentId = contactParentId.GetValueOrDefault(); await context.Permissions.EditAsync(permissionContactChange); }

            // A single commit after all the re-parenting edits, mirroring the commit that followed
            // the adds.
            await context.CommitAsync();

            // Creates a leaf permission whose name is the enum member name, scoped to the
            // context's DralaDexId.
            Permission CreatePermission(PermissionCode code, Guid parentId)
            {
                return new Permission((int)code, code.ToString(), context.DralaDexId)
                       {
                           ParentId = parentId,
                       };
            }
        }
    }
}
