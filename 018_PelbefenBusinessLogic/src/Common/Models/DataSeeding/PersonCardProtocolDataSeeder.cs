/*
 * Stores the person record card report template twice as file resources and registers one report
 * protocol that points at both copies. The template is read from the Resources folder under the
 * application base directory; an English user language switches to the English file and name, and
 * every other language keeps the default. Both resources and the protocol are added first and then
 * saved by a single commit.
 */
using Path = System.IO.Path;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonCardProtocolDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var language = context.UserLanguage;
            // The default file is read even when the English one replaces it, so both files must
            // exist for an English run, since File.ReadAllBytes throws when a path is missing.
            var fileBytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "PersonRecordCard.frx"));
            var reportName = "Karta ewidencyjna";

            if (language == LanguageCode.EN_US)
            {
                fileBytes = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "en", "PersonRecordCard_EN.frx"));
                reportName = "Record card";
            }

            // Both resources get the same bytes; one becomes the protocol's report file and the
            // other its vendor report file.
            var fileResource = GenerateFileResource("PersonRecordCarda.frx", fileBytes, context);
            var vendorFileResource = GenerateFileResource("PersonRecordCard_Vendor.frx", fileBytes, context);

            context.FileResourceRepository.Add(fileResource);
            context.FileResourceRepository.Add(vendorFileResource);


            // The protocol can take the resource Ids before any commit because
            // GenerateFileResource assigns them with Guid.NewGuid.
            await context.ProtocolDefinitionRepository.AddAsync(GenerateProtocol(reportName, "", ProtocolType.Report,
                ProtocolDataType.Person, fileResource.Id, vendorFileResource.Id, SystemProtocolCode.PersonalCard, context));


            await context.CommitAsync();
        }

        private static ProtocolDefinition GenerateProtocol(string name, string description,
            ProtocolType type, ProtocolDataType dataType, Guid fileId, Guid vendorFileId, Guid systemCode, DAOContext context)
        {
            return new ProtocolDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Description = description,
                Type = type,
                DataType = dataType,
                ReportFileId = fileId,
                VendorReportFileId = vendorFileId,
                SystemCode = systemCode
            };
        }
        private static FileResource GenerateFileResource(string name, byte[] content, DAOContext context)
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
}
