/*
 * The same file bytes back both templates; the protocol definition links them by Id and gets a
 * name chosen from the context's user language, with an empty description. Everything except the
 * admin-role grant is stored by one commit.
 */
using Path = System.IO.Path;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the helpdesk issue protocol permission and its default <c>.frx</c> report templates (standard + vendor),
/// then grants the permission to the administrator role.
/// </summary>
public class HelpdeskProtocolsDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        // translated name depending on the configured user language (empty for other languages)
        var language = context.UserLanguage;
        // Chained conditionals compare against EN_US, PL_PL and DE_DE in turn; PL_PL, for
        // instance, selects the Polish name.
        var nameEn = language == LanguageCode.EN_US ? "An example of a notification protocol"
            : language == LanguageCode.PL_PL ? "Przykładowy protokół zgłoszenia"
            : language == LanguageCode.DE_DE ? "Ein Beispiel für ein Benachrichtigungsprotokoll"
            : "";

        // permission: HelpDesk group (parent code 16)
        var helpDeskPermission = (await context.Permissions.GetAll(16)).Data.FirstOrDefault();
        // Requires a permission with code 16 to exist already; its Id becomes the ParentId of the
        // new permission.
        await context.Permissions.AddAsync(PermissionInstance(PermissionCode.FullAccessToHelpdeskProtocols, helpDeskPermission!.Id));

        // default .frx report templates
        var frxBytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "IssueProtocol.frx"));
        var fileData = FileData("IssueProtocol.frx", frxBytes);
        // The vendor template starts with the same bytes as the standard one but is a separate
        // FileResource with its own Id.
        var vendorFileData = FileData("IssueProtocol_Vendor.frx", frxBytes);
        context.FileResourceRepository.Add(fileData);
        context.FileResourceRepository.Add(vendorFileData);

        // protocol definition
        await context.ProtocolDefinitionRepository.AddAsync(ProtocolDefinition(nameEn, string.Empty, ProtocolType.HelpDesk_IssueReport, ProtocolDataType.Issue, fileData.Id, vendorFileData.Id));

        // Committing here stores the permission before the admin-role grant below is requested for
        // its code.
        await context.CommitAsync();

        await MissingRolePermissionsService.AddForAdminRole(context, [(int)PermissionCode.FullAccessToHelpdeskProtocols]);

        // Builds a Permission from the enum's integer value and member name, e.g.
        // FullAccessToHelpdeskProtocols, with the context's DralaDexId.
        Permission PermissionInstance(PermissionCode code, Guid parentId) => new((int)code, code.ToString(), context.DralaDexId, null) { ParentId = parentId };

        ProtocolDefinition ProtocolDefinition(string name, string description, ProtocolType type, ProtocolDataType dataType, Guid fileId, Guid vendorFileId)
        {
            return new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Description = description,
                Type = type,
                DataType = dataType,
                ReportFileId = fileId,
                VendorReportFileId = vendorFileId,
            };
        }

        // ContentLength is taken from the byte array length, and the content type is fixed to
        // application/octet-stream regardless of file name.
        FileResource FileData(string name, byte[] content)
        {
            return new FileResource
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                ContentType = "application/octet-stream",
                ContentLength = content.Length,
                Content = content,
            };
        }
    }
}
