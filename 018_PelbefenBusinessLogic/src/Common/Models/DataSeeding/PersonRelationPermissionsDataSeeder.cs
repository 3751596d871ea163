using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Builds the person-details permission tree under PersonNonAdmin, grants the new codes to the
    /// admin role, then moves older permissions under the new nodes.
    /// </summary>
    public class PersonRelationPermissionsDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // PersonNonAdmin must exist. A null id makes .Value throw before anything is added.
            var parentPerson = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonNonAdmin);
            // PersonDetails and PersonLicenseAndDevice are leaf permissions hung straight under
            // PersonNonAdmin, outside the PersonDetailAction subtree.
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.PersonDetails, parentPerson!.Value));
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.PersonLicenseAndDevice, parentPerson!.Value));
            // One nested graph: PersonDetailAction holds seven section nodes. PersonAssets,
            // PersonDocuments, PersonAttachments and PersonProtocols each carry their own
            // children. Only the root gets an explicit ParentId; the children are linked through
            // the Children collections.
            var personDetails = new Permission((int)PermissionCode.PersonDetailAction, PermissionCode.PersonDetailAction.ToString(), context.DralaDexId) { ParentId = parentPerson.Value,
                                                                                                                                                               Children = [
                                                                                                                                                                   new Permission((int)PermissionCode.PersonContacts, PermissionCode.PersonContacts.ToString(), context.DralaDexId),
                                                                                                                                                                   new Permission((int)PermissionCode.PersonLogins, PermissionCode.PersonLogins.ToString(), context.DralaDexId),
                                                                                                                                                                   new Permission((int)PermissionCode.PersonOrganizations, PermissionCode.PersonOrganizations.ToString(), context.DralaDexId),
                                                                                                                                                                   new Permission((int)PermissionCode.PersonAssets, PermissionCode.PersonAssets.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [
                                                                                                                                                                               new Permission((int)PermissionCode.PersonLicenses, PermissionCode.PersonLicenses.ToString(), context.DralaDexId)
                                                                                                                                                                           ]
                                                                                                                                                                       },
                                                                                                                                                                   new Permission((int)PermissionCode.PersonDocuments, PermissionCode.PersonDocuments.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [
                                                                                                                                                                               new Permission((int)PermissionCode.DocumentsToFilling, PermissionCode.DocumentsToFilling.ToString(), context.DralaDexId)
                                                                                                                                                                           ],
                                                                                                                                                                       },
                                                                                                                                                                   new Permission((int)PermissionCode.PersonAttachments, PermissionCode.PersonAttachments.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [
                                                                                                                                                                               new Permission((int)PermissionCode.AttachmentAddOrDelete, PermissionCode.AttachmentAddOrDelete.ToString(), context.DralaDexId),
                                                                                                                                                                               new Permission((int)PermissionCode.AttachmentDownload, PermissionCode.AttachmentDownload.ToString(), context.DralaDexId)
                                                                                                                                                                           ],
                                                                                                                                                                       },
                                                                                                                                                                   new Permission((int)PermissionCode.PersonProtocols, PermissionCode.PersonProtocols.ToString(), context.DralaDexId)
                                                                                                                                                                       {
                                                                                                                                                                           Children = [ new Permission((int)PermissionCode.ModifyReturnInProtocols, PermissionCode.ModifyReturnInProtocols.ToString(), context.DralaDexId) ],
                                                                                                                                                                       },
                                                                                                                                                               ] };
            // Adding the root adds its whole subtree. The commit that follows must come before the
            // grants and lookups below, which read these rows back by code.
            await context.Permissions.AddAsync(personDetails);
            await context.CommitAsync();

            // This list must cover every code created above, all 15 of them including the two
            // direct leaves, or the admin role lacks some of them. Add new nodes here too.
            await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.PersonDetailAction, (int)PermissionCode.PersonContacts,  (int)PermissionCode.PersonLogins, (int)PermissionCode.PersonOrganizations,
                                                                          (int)PermissionCode.PersonAssets, (int)PermissionCode.PersonDocuments, (int)PermissionCode.PersonAttachments, (int)PermissionCode.PersonProtocols,
                                                                          (int)PermissionCode.DocumentsToFilling, (int)PermissionCode.AttachmentAddOrDelete, (int)PermissionCode.AttachmentDownload,
                                                                          (int)PermissionCode.PersonDetails, (int)PermissionCode.PersonLicenseAndDevice, (int)PermissionCode.ModifyReturnInProtocols, (int)PermissionCode.PersonLicenses]);

            // Ids are looked up again by code because the entities were built without explicit
            // Ids. These lookups depend on the commit above.
            var personDetailsActionParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonDetailAction);
            var assetsParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonAssets);
            var protocolsParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonProtocols);
            var documentParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonDocuments);
            var attachmentParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonAttachments);
            var contactParentId  = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonContacts);
            var loginParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonLogins);
            var organizationsParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PersonOrganizations);
            // Each existing permission is expected to be present. A missing one yields null and
            // the ParentId assignment throws, leaving the edits made so far uncommitted.
            var permissionPersonDetailChange = (await context.Permissions.GetAll((int)PermissionCode.PersonDetailChange)).Data.FirstOrDefault()!;
            // GetValueOrDefault turns a missing parent lookup into Guid.Empty instead of throwing,
            // so a failed lookup would silently point the permission at an empty parent id.
            permissionPersonDetailChange.ParentId = personDetailsActionParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionPersonDetailChange);
            var permissionPersonDetailPortfolioChange = (await context.Permissions.GetAll((int)PermissionCode.PersonDetailPortfolioChange)).Data.FirstOrDefault()!;
            permissionPersonDetailPortfolioChange.ParentId = personDetailsActionParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionPersonDetailPortfolioChange);
            var permissionChangingActiveLicensesPortfolio = (await context.Permissions.GetAll((int)PermissionCode.ChangingActiveLicensesPortfolio)).Data.FirstOrDefault()!;
            permissionChangingActiveLicensesPortfolio.ParentId = assetsParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionChangingActiveLicensesPortfolio);
            var permissionChangingEquipmentStatus = (await context.Permissions.GetAll((int)PermissionCode.ChangingEquipmentStatus)).Data.FirstOrDefault()!;
            // ChangingEquipmentStatus and ChangeLicenseStatus both move under PersonProtocols.
            permissionChangingEquipmentStatus.ParentId = protocolsParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionChangingEquipmentStatus);
            var permissionChangeLicenseStatus = (await context.Permissions.GetAll((int)PermissionCode.ChangeLicenseStatus)).Data.FirstOrDefault()!;
            permissionChangeLicenseStatus.ParentId = protocolsParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionChangeLicenseStatus);
            var permissionDocumentFilling = (await context.Permissions.GetAll((int)PermissionCode.DocumentFilling)).Data.FirstOrDefault()!;
            permissionDocumentFilling.ParentId = documentParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionDocumentFilling);
            var permissionAttachmentFilling = (await context.Permissions.GetAll((int)PermissionCode.AttachmentFilling)).Data.FirstOrDefault()!;
            permissionAttachmentFilling.ParentId = attachmentParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionAttachmentFilling);

            // Login and LoginChange both move under PersonLogins.
            var permissionLogin = (await context.Permissions.GetAll((int)PermissionCode.Login)).Data.FirstOrDefault()!;
            permissionLogin.ParentId = loginParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionLogin);

            var permissionLoginChange = (await context.Permissions.GetAll((int)PermissionCode.LoginChange)).Data.FirstOrDefault()!;
            permissionLoginChange.ParentId = loginParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionLoginChange);

            // The organization, location, floor and building detail permissions all move under
            // PersonOrganizations.
            var permissionAparyment_OrganizationDetails = (await context.Permissions.GetAll((int)PermissionCode.Aparyment_OrganizationDetails)).Data.FirstOrDefault()!;
            permissionAparyment_OrganizationDetails.ParentId = organizationsParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionAparyment_OrganizationDetails);

            var permissionLocation_LocationDetails = (await context.Permissions.GetAll((int)PermissionCode.Location_LocationDetails)).Data.FirstOrDefault()!;
            permissionLocation_LocationDetails.ParentId = organizationsParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionLocation_LocationDetails);

            var permissionFloor_FloorDetails = (await context.Permissions.GetAll((int)PermissionCode.Floor_FloorDetails)).Data.FirstOrDefault()!;
            permissionFloor_FloorDetails.ParentId = organizationsParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionFloor_FloorDetails);

            var permissionBuilding_BuildingDetails = (await context.Permissions.GetAll((int)PermissionCode.Building_BuildingDetails)).Data.FirstOrDefault()!;
            permissionBuilding_BuildingDetails.ParentId = organizationsParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionBuilding_BuildingDetails);

            // ContactDetail, ContactAddOrDelete and ContactChange move under PersonContacts.
            var permissionContactDetail = (await context.Permissions.GetAll((int)PermissionCode.ContactDetail)).Data.FirstOrDefault()!;
            permissionContactDetail.ParentId = contactParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionContactDetail);

            var permissionContactAddOrDelete = (await context.Permissions.GetAll((int)PermissionCode.ContactAddOrDelete)).Data.FirstOrDefault()!;
            permissionContactAddOrDelete.ParentId = contactParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionContactAddOrDelete);

            var permissionContactChange = (await context.Permissions.GetAll((int)PermissionCode.ContactChange)).Data.FirstOrDefault()!;
            permissionContactChange.ParentId = contactParentId.GetValueOrDefault();
            await context.Permissions.EditAsync(permissionContactChange);

            // One commit saves every re-parenting edit above. If it is never reached, none of them
            // are kept.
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
