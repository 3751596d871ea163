/*
 * Seeds the five built-in asset protocol definitions and the report templates they print with. The
 * display names come from the context's user language. Each template file is read from the
 * Resources folder under the application base directory, and EN_US swaps in the variant from the
 * en subfolder. Its bytes are stored twice, as a regular and a vendor file resource with the same
 * content. Each definition then points at both resource Ids, and one CommitAsync at the end saves
 * the resources and definitions together.
 */
using Path = System.IO.Path;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
public class ProtocolsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        System.Console.WriteLine("Seeding protocols...");

        // The language sets both the display names below and, for EN_US only, which template files
        // are read.
        var language = context.UserLanguage;

        // name and transl2 to transl5 map in order to the handover, return, transfer, liquidation
        // and label definitions; a language other than the three handled below keeps all five as
        // empty strings.
        string name = "";
        string transl2 = "";
        string transl3 = "";
        string transl4 = "";
        string transl5 = "";
        if (language == LanguageCode.EN_US)
        {
            name = "Assets handover protocol";
            transl2 = "Assets return protocol";
            transl3 = "Assets transfer protocol";
            transl4 = "Assets liquidation protocol";
            transl5 = "Asset label";
        }
        else if (language == LanguageCode.PL_PL)
        {
            name = "Protokół przekazania zasobów";
            transl2 = "Protokół zwrotu zasobów";
            transl3 = "Protokół transferu zasobów";
            transl4 = "Protokół likwidacji zasobów";
            transl5 = "Etykieta zasobu";
        }
        else if (language == LanguageCode.DE_DE)
        {
            name = "Protokoll zur Vermögensübergabe";
            transl2 = "Protokoll zur Rückgabe von Vermögenswerten";
            transl3 = "Protokoll zur Übertragung von Vermögenswerten";
            transl4 = "Protokoll zur Vermögensliquidation";
            transl5 = "Asset-Beschriftung";
        }


        // The default template is read unconditionally, so this file must exist even under EN_US,
        // which then replaces the bytes with the en variant; a missing file makes ReadAllBytes
        // throw before anything is committed.
        var frxBytesReceive = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "AssetsHandoverProtocol.frx"));
        if (language == LanguageCode.EN_US)
        {
            frxBytesReceive = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "AssetsHandoverProtocol_EN.frx"));
        }
        // Both resources receive the same byte array and differ only in stored name, and each gets
        // its own new Guid, which the handover definition references below.
        var fileReceive = CreateFileResource("AssetsHandoverProtocol.frx", frxBytesReceive, context);
        var vendorFileReceive = CreateFileResource("AssetsHandoverProtocol_Vendor.frx", frxBytesReceive, context);

        // Nothing is committed here; the resources are persisted by the single CommitAsync at the
        // end of the method.
        context.FileResourceRepository.Add(fileReceive);
        context.FileResourceRepository.Add(vendorFileReceive);


        var frxBytesReturn = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "AssetsReturnProtocol.frx"));
        if (language == LanguageCode.EN_US)
        {
            frxBytesReturn = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "AssetsReturnProtocol_EN.frx"));
        }
        var returnFile = CreateFileResource("AssetsReturnProtocol.frx", frxBytesReturn, context);
        var vendorReturnFile = CreateFileResource("AssetsReturnProtocol_Vendor.frx", frxBytesReturn, context);
        context.FileResourceRepository.Add(returnFile);
        context.FileResourceRepository.Add(vendorReturnFile);


        var frxBytesTransfer = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "AssetsTransferProtocol.frx"));
        if (language == LanguageCode.EN_US)
        {
            frxBytesTransfer = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "AssetsTransferProtocol_EN.frx"));
        }
        var transferFile = CreateFileResource("AssetsTransferProtocol.frx", frxBytesTransfer, context);
        var vendorTransferFile = CreateFileResource("AssetsTransferProtocol_Vendor.frx", frxBytesTransfer, context);
        context.FileResourceRepository.Add(transferFile);
        context.FileResourceRepository.Add(vendorTransferFile);



        var frxBytesLiquidation = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "AssetsLiquidationProtocol.frx"));
        if (language == LanguageCode.EN_US)
        {
            frxBytesLiquidation = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "AssetsLiquidationProtocol_EN.frx"));
        }
        var liquidationFile = CreateFileResource("AssetsLiquidationProtocol.frx", frxBytesLiquidation, context);
        var vendorLiquidationFile = CreateFileResource("AssetsLiquidationProtocol_Vendor.frx", frxBytesLiquidation, context);
        context.FileResourceRepository.Add(liquidationFile);
        context.FileResourceRepository.Add(vendorLiquidationFile);

        // The label template has no language-specific variant, so every language gets the same
        // file.
        var frxBytesLabel = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "AssetLabel.frx"));
        var labelFile = CreateFileResource("AssetLabel.frx", frxBytesLabel, context);
        var vendorLabelFile = CreateFileResource("AssetLabel_Vendor.frx", frxBytesLabel, context);
        context.FileResourceRepository.Add(labelFile);
        context.FileResourceRepository.Add(vendorLabelFile);


        // The file Ids come from the resources created above, so the definitions must be built
        // after them; every built-in definition is given an empty description.
        await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition(name, "", ProtocolType.Handover, ProtocolDataType.Asset, fileReceive.Id, vendorFileReceive.Id, SystemProtocolCode.AssetsHandover, context));
        await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition(transl2, "", ProtocolType.Return, ProtocolDataType.Asset, returnFile.Id, vendorReturnFile.Id, SystemProtocolCode.AssetsReturn, context));
        await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition(transl3, "", ProtocolType.Transfer, ProtocolDataType.Asset, transferFile.Id, vendorTransferFile.Id, SystemProtocolCode.AssetsTransfer, context));
        await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition(transl4, "", ProtocolType.Liquidation, ProtocolDataType.Asset, liquidationFile.Id, vendorLiquidationFile.Id, SystemProtocolCode.AssetsLiquidation, context));
        await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition(transl5, "", ProtocolType.Label, ProtocolDataType.Asset, labelFile.Id, vendorLabelFile.Id, SystemProtocolCode.AssetsLabel, context));


        // This one commit covers all ten file resources and all five definitions.
        await context.CommitAsync();
        System.Console.WriteLine("Seeding protocols completed.");
    }

    /// <summary>
    /// Builds an unsaved definition with a fresh Id under the context's DralaDexId; fileId and
    /// vendorFileId fill ReportFileId and VendorReportFileId in that order, and systemCode is the
    /// fixed SystemProtocolCode value that identifies the built-in protocol.
    /// </summary>
    private static ProtocolDefinition CreateProtocolDefinition(string name, string description, ProtocolType type, ProtocolDataType dataType, Guid fileId, Guid vendorFileId, Guid systemCode, DAOContext context)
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
    /// Wraps raw template bytes as a generic binary resource whose ContentLength is the array
    /// length, so a 2048-byte template gives ContentLength 2048.
    /// </summary>
    private static FileResource CreateFileResource(string name, byte[] content, DAOContext context)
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
