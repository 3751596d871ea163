/*
 * Seeds the warehouse report templates and the protocol definitions that link to them, localized
 * by context.UserLanguage. For each of four warehouse documents, it reads a template from
 * Resources under the application base directory. When the language is EN_US, it uses the copy
 * from Resources/en instead. The same bytes go into two FileResource records, a plain one and a
 * _Vendor one. Four ProtocolDefinition rows then point at each pair through ReportFileId and
 * VendorReportFileId. The local helpers assign Guid ids up front, so file ids can be wired into
 * definitions before anything is saved, and one CommitAsync persists everything.
 */
using Path = System.IO.Path;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using System;
using System.IO;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{

    public class WarehouseProtocolsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            Console.WriteLine("Seeding WarehouseProtocols... ");

            //goods received note:
            LanguageCode lang = context.UserLanguage;
            // The default template is always read first, so it must exist even for EN_US installs.
            // If the file is missing, File.ReadAllBytes throws and the method stops before
            // CommitAsync is reached.
            byte[] invD = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "WarehouseGoodsReceivedNoteDocument.frx"));

            // Only EN_US swaps in the Resources/en copy with the _EN suffix. PL_PL, DE_DE and any
            // other language keep the default template bytes.
            if (lang == LanguageCode.EN_US)
            {
                invD = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "WarehouseGoodsReceivedNoteDocument_EN.frx"));
            }

            // Both records wrap the same byte array but get separate Guids from CreateFile. Those
            // two Ids become the report file and vendor report file of the matching protocol
            // definition.
            FileResource outFile = CreateFile("WarehouseGoodsReceivedNoteDocument.frx", invD);
            FileResource outVendorListFile = CreateFile("WarehouseGoodsReceivedNoteDocument_Vendor.frx", invD);

            // Adding only hands the records to the repository. They are written by the single
            // CommitAsync near the end, together with the definitions.
            context.FileResourceRepository.Add(outFile);
            context.FileResourceRepository.Add(outVendorListFile);


            //Internal goods received note:
            byte[] invD2 = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "WarehouseInternalGoodsReceivedNoteDocument.frx"));

            if (lang == LanguageCode.EN_US)
            {
                // The same default-then-English pattern repeats for the internal goods received,
                // internal goods issued and interbranch transfer templates, each producing its own
                // plain and _Vendor pair.
                invD2 = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "WarehouseInternalGoodsReceivedNoteDocument_EN.frx"));
            }

            FileResource internalGoodsReceivedFile = CreateFile("WarehouseInternalGoodsReceivedNoteDocument.frx", invD2);
            FileResource vendorInternalGoodsReceivedFile = CreateFile("WarehouseInternalGoodsReceivedNoteDocument_Vendor.frx.frx", invD2);

            context.FileResourceRepository.Add(internalGoodsReceivedFile);
            context.FileResourceRepository.Add(vendorInternalGoodsReceivedFile);



            //Internal goods issued note:
            byte[] invD3 = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "WarehouseInternalGoodsIssuedNoteDocument.frx"));

            if (lang == LanguageCode.EN_US)
            {
                invD3 = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "WarehouseInternalGoodsIssuedNoteDocument_EN.frx"));
            }

            FileResource internalGoodsIssuedFile = CreateFile("WarehouseInternalGoodsIssuedNoteDocument.frx", invD3);
            FileResource vendorInternalGoodsIssuedFile = CreateFile("WarehouseInternalGoodsIssuedNoteDocument_Vendor.frx", invD3);

            context.FileResourceRepository.Add(internalGoodsIssuedFile);
            context.FileResourceRepository.Add(vendorInternalGoodsIssuedFile);

            //Interbranch transfer:
            byte[] invD4 = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "WarehouseInterbranchTransferDocument.frx"));

            if (lang == LanguageCode.EN_US)
            {
                invD4 = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "WarehouseInterbranchTransferDocument_EN.frx"));
            }

            FileResource interbranchTransferFile = CreateFile("WarehouseInterbranchTransferDocument.frx", invD4);
            FileResource vendorInterbranchTransferFile = CreateFile("WarehouseInterbranchTransferDocument_Vendor.frx", invD4);

            context.FileResourceRepository.Add(interbranchTransferFile);
            context.FileResourceRepository.Add(vendorInterbranchTransferFile);

            // The branch chooses only the display names. Type, data type, file ids and system code
            // are identical in all three branches. For a language other than EN_US, PL_PL or
            // DE_DE, no definitions are added, but the eight file resources are still committed.
            if (lang == LanguageCode.EN_US)
            {
                // Every definition gets an empty description. WarehouseDocument is the data type
                // for all four.
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("External acceptance document", "",
                    ProtocolType.WarehouseGoodsReceivedNoteDocument, ProtocolDataType.WarehouseDocument, outFile.Id, outVendorListFile.Id, SystemProtocolCode.WarehouseGoodsReceivedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Internal acceptance document", "",
                    ProtocolType.WarehouseInternalGoodsReceivedNoteDocument, ProtocolDataType.WarehouseDocument, internalGoodsReceivedFile.Id, vendorInternalGoodsReceivedFile.Id, SystemProtocolCode.WarehouseInternalGoodsReceivedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Internal issue document", "",
                    ProtocolType.WarehouseInternalGoodsIssuedNoteDocument, ProtocolDataType.WarehouseDocument, internalGoodsIssuedFile.Id, vendorInternalGoodsIssuedFile.Id, SystemProtocolCode.WarehouseInternalGoodsIssuedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Inventory transfer document", "",
                    ProtocolType.WarehouseInterbranchTransferDocument, ProtocolDataType.WarehouseDocument, interbranchTransferFile.Id, vendorInterbranchTransferFile.Id, SystemProtocolCode.WarehouseInterbranchTransfer));
            }
            else if (lang == LanguageCode.PL_PL)
            {
                // The Polish and German names sit on top of the default templates, since only
                // EN_US loads the English files.
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Dokument przyjęcia zewnętrznego (PZ)", "",
                    ProtocolType.WarehouseGoodsReceivedNoteDocument, ProtocolDataType.WarehouseDocument, outFile.Id, outVendorListFile.Id, SystemProtocolCode.WarehouseGoodsReceivedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Dokument przyjęcia wewnętrznego (PW)", "",
                    ProtocolType.WarehouseInternalGoodsReceivedNoteDocument, ProtocolDataType.WarehouseDocument, internalGoodsReceivedFile.Id, vendorInternalGoodsReceivedFile.Id, SystemProtocolCode.WarehouseInternalGoodsReceivedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Dokument rozchodu wewnętrznego (RW)", "",
                    ProtocolType.WarehouseInternalGoodsIssuedNoteDocument, ProtocolDataType.WarehouseDocument, internalGoodsIssuedFile.Id, vendorInternalGoodsIssuedFile.Id, SystemProtocolCode.WarehouseInternalGoodsIssuedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Dokument przesunięcia międzymagazynowego (MM)", "",
                    ProtocolType.WarehouseInterbranchTransferDocument, ProtocolDataType.WarehouseDocument, interbranchTransferFile.Id, vendorInterbranchTransferFile.Id, SystemProtocolCode.WarehouseInterbranchTransfer));
            }
            else if (lang == LanguageCode.DE_DE)
            {
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Externes Abnahmedokument", "",
                    ProtocolType.WarehouseGoodsReceivedNoteDocument, ProtocolDataType.WarehouseDocument, outFile.Id, outVendorListFile.Id, SystemProtocolCode.WarehouseGoodsReceivedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Internes Abnahmedokument", "",
                    ProtocolType.WarehouseInternalGoodsReceivedNoteDocument, ProtocolDataType.WarehouseDocument, internalGoodsReceivedFile.Id, vendorInternalGoodsReceivedFile.Id, SystemProtocolCode.WarehouseInternalGoodsReceivedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Internes Ausgabedokument", "",
                    ProtocolType.WarehouseInternalGoodsIssuedNoteDocument, ProtocolDataType.WarehouseDocument, internalGoodsIssuedFile.Id, vendorInternalGoodsIssuedFile.Id, SystemProtocolCode.WarehouseInternalGoodsIssuedNote));
                await context.ProtocolDefinitionRepository.AddAsync(CreateProtocolDefinition("Lagerumlagerungsbeleg", "",
                    ProtocolType.WarehouseInterbranchTransferDocument, ProtocolDataType.WarehouseDocument, interbranchTransferFile.Id, vendorInterbranchTransferFile.Id, SystemProtocolCode.WarehouseInterbranchTransfer));
            }

            // One commit stores the eight file resources and, for the three handled languages, the
            // four protocol definitions.
            await context.CommitAsync();
            Console.WriteLine("Seeding WarehouseProtocols completed");

            // Local functions capture context so every record gets the current DralaDexId.
            ProtocolDefinition CreateProtocolDefinition(string name, string description, ProtocolType type, ProtocolDataType dataType, Guid fileId, Guid vendorFileId, Guid systemCode)
                => new ProtocolDefinition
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


            // ContentLength is the byte count of the template, so a 2048-byte file gives 2048.
            // Every file uses the generic application/octet-stream content type.
            FileResource CreateFile(string name, byte[] content)
                => new FileResource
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
}
