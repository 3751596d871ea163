/*
 * Seeds permissions and an event definition for document rules. SeedDataAsync picks an event name
 * for the context's UserLanguage and finds the FullAccessToManageDocument permission. That
 * permission's Id becomes ParentId for two new permission trees,
 * FullAccessToManagementRuleDefinitions and FullAccessToDocuments, each built with child
 * permissions in its Children list. The seeder adds both trees and the event definition, commits,
 * and only then passes the permission codes to MissingRolePermissionsService.AddForAdminRole.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentRuleDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var lang = context.UserLanguage;

        // transl1 is replaced only for EN_US, PL_PL and DE_DE; any other UserLanguage leaves it as
        // initialized here, and that value becomes the event name.
        string transl1 = "";
        if (lang == LanguageCode.EN_US) { transl1 = "Registering a new document"; } //en
        else if (lang == LanguageCode.PL_PL) { transl1 = "Rejestracja nowego dokumentu"; } // pl
        else if (lang == LanguageCode.DE_DE) { transl1 = "Registrierung eines neuen Dokuments"; } // ge

        // Both permission trees below hang from this permission through ParentId; the lookup runs
        // once, and its Id is reused for both.
        var documentManagementPermissions = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToManageDocument)).Data.FirstOrDefault();

        // The children here set no ParentId; they are linked only through this parent's Children
        // list. Each takes its name from ToString on its enum member.
        var documentPermission = new Permission(
                (int)PermissionCode.FullAccessToManagementRuleDefinitions,
                ((PermissionCode)PermissionCode.FullAccessToManagementRuleDefinitions).ToString(),
                context.DralaDexId
            )
        {
            ParentId = documentManagementPermissions.Id,
            Children = new List<Permission>()
                {
                    new Permission((int)PermissionCode.AccessToPreviewDocumentRelatedAttachmentList, ((PermissionCode)PermissionCode.AccessToPreviewDocumentRelatedAttachmentList).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToPreviewDocumentRelatedDocumentList, ((PermissionCode)PermissionCode.AccessToPreviewDocumentRelatedDocumentList).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToPreviewDocumentRelatedPersonList, ((PermissionCode)PermissionCode.AccessToPreviewDocumentRelatedPersonList).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToPreviewDocumentRelatedOrganizationList, ((PermissionCode)PermissionCode.AccessToPreviewDocumentRelatedOrganizationList).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToPreviewDocumentRelatedCostCenterList, ((PermissionCode)PermissionCode.AccessToPreviewDocumentRelatedCostCenterList).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToPreviewDocumentAttributeList, ((PermissionCode)PermissionCode.AccessToPreviewDocumentAttributeList).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToDocumentDetails, ((PermissionCode)PermissionCode.AccessToDocumentDetails).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToDocumentDetails, ((PermissionCode)PermissionCode.AccessToDocumentDetails).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.AccessToDocumentDetails, ((PermissionCode)PermissionCode.AccessToDocumentDetails).ToString(), context.DralaDexId),
                }
        };

        // A second tree under the same parent, headed by FullAccessToDocuments, with children that
        // include PossibilityToGenerateDocumentProtocol.
        var permissionAction = new Permission(
                (int)PermissionCode.FullAccessToDocuments,
                ((PermissionCode)PermissionCode.FullAccessToDocuments).ToString(),
                context.DralaDexId
                )
        {
            ParentId = documentManagementPermissions.Id,
            Children = new List<Permission>()
            {
                new Permission((int)PermissionCode.AccessToDocumentDetails, ((PermissionCode)PermissionCode.AccessToDocumentDetails).ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.PossibilityToGenerateDocumentProtocol, ((PermissionCode)PermissionCode.PossibilityToGenerateDocumentProtocol).ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.AccessToDocumentDetails, ((PermissionCode)PermissionCode.AccessToDocumentDetails).ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.AccessToDocumentDetails, ((PermissionCode)PermissionCode.AccessToDocumentDetails).ToString(), context.DralaDexId),
            }
        };

        // Only the two top-level permissions are passed to AddAsync; their children are reachable
        // only through the Children lists built above.
        await context.Permissions.AddAsync(documentPermission);

        await context.Permissions.AddAsync(permissionAction);

        // The argument order is eventCode and then module, so 24 lands in Code and 5 in Module;
        // swapping them would store a different event.
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(24, 5, transl1, context));

        // The commit comes before the admin role grant, so AddForAdminRole is called after the new
        // permissions and the event definition are saved.
        await context.CommitAsync();

        // The list holds every permission code created above, parents and children of both trees,
        // so the admin role is granted each one.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.FullAccessToManagementRuleDefinitions, (int)PermissionCode.AccessToPreviewDocumentRelatedAttachmentList, (int)PermissionCode.AccessToPreviewDocumentRelatedDocumentList, (int)PermissionCode.AccessToPreviewDocumentRelatedPersonList, (int)PermissionCode.AccessToPreviewDocumentRelatedOrganizationList, (int)PermissionCode.AccessToPreviewDocumentRelatedCostCenterList, (int)PermissionCode.AccessToPreviewDocumentAttributeList, (int)PermissionCode.AccessToDocumentDetails, (int)PermissionCode.AccessToDocumentDetails, (int)PermissionCode.AccessToDocumentDetails, (int)PermissionCode.FullAccessToDocuments, (int)PermissionCode.AccessToDocumentDetails, (int)PermissionCode.PossibilityToGenerateDocumentProtocol, (int)PermissionCode.AccessToDocumentDetails, (int)PermissionCode.AccessToDocumentDetails });
    }

    /// <summary>
    /// Builds an event definition with a fresh Id, the context's DralaDexId and an empty
    /// Description. The context is passed as a read-only in reference, and only DralaDexId is read
    /// from it.
    /// </summary>
    private static EventDefinition CreateEventDefinition(int eventCode, int module, string name, in DAOContext context)
    {
        return new EventDefinition()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Module = module,
            Code = eventCode,
            Name = name,
            Description = ""
        };
    }
}
