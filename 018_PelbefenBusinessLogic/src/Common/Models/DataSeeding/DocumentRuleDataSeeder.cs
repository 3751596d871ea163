using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Adds the documents permission tree and the actions permission tree, adds the registration event,
/// and grants every new permission to the admin role.
/// </summary>
public class DocumentRuleDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The event name is chosen by the language of the current user, so it is stored in that
        // language only.
        var lang = context.UserLanguage;

        // Any language other than English, Polish or German leaves the name as an empty string.
        string transl1 = "";
        if (lang == LanguageCode.EN_US) { transl1 = "Registering a new document"; } //en
        else if (lang == LanguageCode.PL_PL) { transl1 = "Rejestracja nowego dokumentu"; } // pl
        else if (lang == LanguageCode.DE_DE) { transl1 = "Registrierung eines neuen Dokuments"; } // ge

        // Both new permission trees hang under the Dashboards permission, which must already exist
        // or the Id lookup throws a null reference.
        var documentManagementPermissions = (await context.Permissions.GetAll((int)PermissionCode.Dashboards)).Data.FirstOrDefault();

        var documentPermission = new Permission(
                (int)PermissionCode.DocumentManagementDocuments,
                ((PermissionCode)PermissionCode.DocumentManagementDocuments).ToString(),
                context.DralaDexId
            )
        {
            // Children are saved together with their parent and take their parent link from this
            // nesting, not from an explicit ParentId.
            ParentId = documentManagementPermissions.Id,
            Children = new List<Permission>()
                {
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsAttachments, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsAttachments).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsDocuments, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsDocuments).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsPeople, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsPeople).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsOrganizations, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsOrganizations).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsCostCenters, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsCostCenters).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsAttributes, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsAttributes).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsNotes, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsNotes).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsHistory, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsHistory).ToString(), context.DralaDexId),
                    new Permission((int)PermissionCode.DocumentManagementDocumentDetailsProperties, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsProperties).ToString(), context.DralaDexId),
                }
        };

        var permissionAction = new Permission(
                (int)PermissionCode.DocumentManagementDocumentsActions,
                ((PermissionCode)PermissionCode.DocumentManagementDocumentsActions).ToString(),
                context.DralaDexId
                )
        {
            ParentId = documentManagementPermissions.Id,
            Children = new List<Permission>()
            {
                new Permission((int)PermissionCode.DocumentManagementDocumentDetailsActionAssign, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsActionAssign).ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.DocumentManagementDocumentDetailsActionProtocol, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsActionProtocol).ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.DocumentManagementDocumentDetailsActionRepeat, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsActionRepeat).ToString(), context.DralaDexId),
                new Permission((int)PermissionCode.DocumentManagementDocumentDetailsActionSend, ((PermissionCode)PermissionCode.DocumentManagementDocumentDetailsActionSend).ToString(), context.DralaDexId),
            }
        };

        await context.Permissions.AddAsync(documentPermission);

        await context.Permissions.AddAsync(permissionAction);

        // The event uses code 24 in module 5, and its name is the language-dependent text chosen
        // above.
        await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(24, 5, transl1, context));

        // The commit must come first, because the admin grant looks the new permissions up by
        // code.
        await context.CommitAsync();

        // This list has to repeat every code created above, both parents and all children; any
        // code left out is not granted to the admin role.
        await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.DocumentManagementDocuments, (int)PermissionCode.DocumentManagementDocumentDetailsAttachments, (int)PermissionCode.DocumentManagementDocumentDetailsDocuments, (int)PermissionCode.DocumentManagementDocumentDetailsPeople, (int)PermissionCode.DocumentManagementDocumentDetailsOrganizations, (int)PermissionCode.DocumentManagementDocumentDetailsCostCenters, (int)PermissionCode.DocumentManagementDocumentDetailsAttributes, (int)PermissionCode.DocumentManagementDocumentDetailsNotes, (int)PermissionCode.DocumentManagementDocumentDetailsHistory, (int)PermissionCode.DocumentManagementDocumentDetailsProperties, (int)PermissionCode.DocumentManagementDocumentsActions, (int)PermissionCode.DocumentManagementDocumentDetailsActionAssign, (int)PermissionCode.DocumentManagementDocumentDetailsActionProtocol, (int)PermissionCode.DocumentManagementDocumentDetailsActionRepeat, (int)PermissionCode.DocumentManagementDocumentDetailsActionSend });
    }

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
