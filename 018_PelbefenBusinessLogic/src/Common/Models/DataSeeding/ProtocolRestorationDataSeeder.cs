/*
 * Seeds the asset restoration protocol. A report template file is read from the Resources folder
 * under the application base directory. Its bytes are stored as two file resources, a standard one
 * and a vendor one, and a protocol definition is created that points to both by id. All three
 * records are saved by one commit. For EN_US, the template comes from the "en" subfolder instead.
 */
using Path = System.IO.Path;
using Pelbefen.Shared;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using DAOContext = Pelbefen.DataAccess.Core.Context.DAOContext;

public class ProtocolRestorationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Console messages mark the start and the end of this seeder.
        Console.WriteLine("Seeding restoration protocol...");

        // Languages that have no case below leave the name at its initial value.
        var protocolName = "";
        switch (context.UserLanguage)
        {
            case LanguageCode.EN_US:
                protocolName = "Assets restoration protocol";
                break;
            case LanguageCode.PL_PL:
                protocolName = "Protokół przywracania zasobów";
                break;
            case LanguageCode.DE_DE:
                protocolName = "Protokoll zur Wiederherstellung von Vermögenswerten";
                break;
            case LanguageCode.ES_ES:
                protocolName = "Protocolo de restauración de activos";
                break;
            case LanguageCode.FR_FR:
                protocolName = "Protocole de restauration des actifs";
                break;
            case LanguageCode.VI_VN:
                protocolName = "Giao thức khôi phục tài sản";
                break;
            case LanguageCode.NL_NL:
                protocolName = "Protocol voor het herstellen van activa";
                break;
        }

        // The default template path is built from the application base directory, so the file must
        // ship under Resources next to the binaries.
        var filePath = Path.Combine(AppContext.BaseDirectory, "Resources", "AssetsRestorationProtocol.frx");

        // File.ReadAllBytes throws if the file is missing. The default template is read even for
        // EN_US and is then replaced below.
        var assetRestorationProt = File.ReadAllBytes(filePath);
        
        // For EN_US, the English template from the "en" subfolder replaces the bytes read above.
        if (context.UserLanguage == LanguageCode.EN_US) {
             filePath = Path.Combine(AppContext.BaseDirectory, "Resources","en", "AssetsRestorationProtocol_EN.frx");
             assetRestorationProt = File.ReadAllBytes(filePath);
        }

        // Both resources get the same template bytes and differ only in name and id. Their ids are
        // assigned in Create, so they are known before anything is saved.
        var restoreFile = Create(context, "AssetsRestorationProtocol.frx", assetRestorationProt);
        var restoreFileVendor = Create(context, "AssetsRestorationProtocol_Vendor.frx", assetRestorationProt);

        context.FileResourceRepository.Add(restoreFile);
        context.FileResourceRepository.Add(restoreFileVendor);

        // The definition refers to the two file resources through the ids generated above, with an
        // empty description and the fixed system code for asset restoration.
        await context.ProtocolDefinitionRepository.AddAsync(Create(
                                                                 context,
                                                                 protocolName,
                                                                 "",
                                                                 ProtocolType.AssetRestoration,
                                                                 ProtocolDataType.Asset,
                                                                 restoreFile.Id,
                                                                 restoreFileVendor.Id,
                                                                 SystemProtocolCode.AssetsRestoration));

        // One commit saves both file resources and the protocol definition together.
        await context.CommitAsync();
        
        Console.WriteLine("Seeding restoration protocol completed.");
    }

    /// <summary>
    /// Builds a protocol definition with a new id, for the context's DralaDexId, that points to the
    /// given report and vendor report file ids.
    /// </summary>
    private ProtocolDefinition Create(DAOContext context, string name, string description, ProtocolType type,
        ProtocolDataType dataType,
        Guid fileId, Guid vendorFileId, Guid systemCode)
    {
        return new ProtocolDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            Description = description,
            Type = type,
            DataType = dataType,
            SystemCode = systemCode,
            ReportFileId = fileId,
            VendorReportFileId = vendorFileId
        };
    }

    /// <summary>
    /// Wraps template bytes in a file resource with a new id and a generic binary content type.
    /// ContentLength is set from the array length, so a 2048-byte template gets 2048.
    /// </summary>
    private FileResource Create(DAOContext context, string name, byte[] content)
    {
        return new FileResource
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            ContentType = "application/octet-stream",
            ContentLength = content.Length,
            Content = content
        };
    }
}
