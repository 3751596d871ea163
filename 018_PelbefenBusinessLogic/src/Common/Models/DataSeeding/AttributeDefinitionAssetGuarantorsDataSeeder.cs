/*
 * Seeds the AssetGuarantors Reference attribute for assets. When none is found, it also seeds an
 * asset relation context carrying the Guarantor system code, and both are committed together. The
 * attribute is added without any lookup, while the relation context is guarded by a lookup on its
 * system code.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionAssetGuarantorsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(
                                context.DralaDexId,
                                MHModule.CMDB,
                                BusinessObjectType.Asset,
                                AttributeDataType.Reference,
                                AttributeControlType.MultiSelect,
                                SystemAttributeCode.AssetGuarantors,
                                "AssetGuarantors",
                                "Gwarant",
                                "Guarantor",
                                "Bürge",
                                "Garante",
                                false,
                                true,
                                true,
                                false);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);

            // Seed additional organization/relation context if it does not exist
            var defaultSoftwareOrganizationContextResult = await context.AssetRelationContext.GetBySystemCodeAsync(OrganizationRelationContextCode.Guarantor);
            // The lookup's Data is read as a sequence. A null from FirstOrDefault() means no
            // matching context was returned, so one is created. Any entry in Data skips creation.
            if (defaultSoftwareOrganizationContextResult.Data.FirstOrDefault() == null)
            {
                // Languages outside the four listed leave the context's Name as an empty string.
                string name = context.UserLanguage switch
                {
                    LanguageCode.EN_US => "Guarantor",
                    LanguageCode.PL_PL => "Gwarant",
                    LanguageCode.DE_DE => "Bürge",
                    LanguageCode.ES_ES => "Garante",
                    _ => ""
                };

                // The Id is generated here with Guid.NewGuid. SystemCode is set to the same
                // Guarantor code used for the lookup above, with UserDefined false and
                // RelationType 0.
                var Context = new AssetRelationContext
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    UserDefined = false,
                    SystemCode = OrganizationRelationContextCode.Guarantor,
                    RelationType = 0
                };
                await context.AssetRelationContext.AddAsync(Context);
            }

            // One commit covers the attribute and, if it was created, the relation context.
            await context.CommitAsync();
        }
    }
}
