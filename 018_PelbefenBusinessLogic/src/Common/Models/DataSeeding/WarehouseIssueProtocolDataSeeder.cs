/*
 * Reads the warehouse issue report template from the Resources folder under the application base
 * directory. When the context language is EN_US it uses the English copy in Resources/en instead.
 * It stages two file resources built from the same byte array. For English, Polish and German it
 * also stages a protocol definition that points at both files. One CommitAsync then stores
 * everything together.
 */
using Path = System.IO.Path;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the warehouse issue (goods issued from a warehouse) report template, stored twice
/// (standard and vendor copy), and its protocol definition, the same way as WarehouseProtocolsDataSeeder.
/// </summary>
public class WarehouseIssueProtocolDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        LanguageCode lang = context.UserLanguage;
        // The default template is always read first, so a missing default file throws even when
        // the English copy would replace it.
        byte[] template = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "WarehouseIssueDocument.frx"));
        if (lang == LanguageCode.EN_US)
        {
            template = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "WarehouseIssueDocument_EN.frx"));
        }

        // Ids are made here with Guid.NewGuid, so the protocol definition below can reference both
        // files before anything is committed.
        FileResource file = CreateFile("WarehouseIssueDocument.frx", template);
        FileResource vendorFile = CreateFile("WarehouseIssueDocument_Vendor.frx", template);
        context.FileResourceRepository.Add(file);
        context.FileResourceRepository.Add(vendorFile);

        // Any other language maps to null, and then only the two files are stored.
        string name = lang switch
        {
            LanguageCode.EN_US => "Warehouse issue document",
            LanguageCode.PL_PL => "Dokument wydania z magazynu (WZ)",
            LanguageCode.DE_DE => "Lagerausgabedokument",
            _ => null
        };

        // As in WarehouseProtocolsDataSeeder, only English, Polish and German get a protocol definition.
        if (name != null)
        {
            await context.ProtocolDefinitionRepository.AddAsync(new ProtocolDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Description = "",
                Type = ProtocolType.WarehouseIssue,
                DataType = ProtocolDataType.WarehouseDocument,
                SystemCode = SystemProtocolCode.WarehouseIssueProtocol,
                ReportFileId = file.Id,
                VendorReportFileId = vendorFile.Id
            });
        }

        await context.CommitAsync();

        // Local function that captures context, so every file carries the context's DralaDexId;
        // ContentLength is taken from the array, e.g. a 2048-byte template gives 2048.
        FileResource CreateFile(string fileName, byte[] content)
            => new FileResource
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = fileName,
                ContentType = "application/octet-stream",
                ContentLength = content.Length,
                Content = content
            };
    }
}
