/*
 * Adds three system asset attributes in the CMDB module: last and next review dates as date-time
 * fields, and a multi-select dictionary field for service companies. It also adds an asset
 * relation context for service companies. All four are saved with one commit at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetAttributesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only the relation context name follows the user's language, while the attribute
            // labels are passed in all four languages; for any other language transl1 keeps its
            // initial value.
            var userLanguage = context.UserLanguage;
            string transl1 = "";
            if (userLanguage == LanguageCode.EN_US)
            {
                transl1 = "Service companies / subcontractors";
            }
            else if (userLanguage == LanguageCode.PL_PL)
            {
                transl1 = "Firma serwisowa / podwykonawca";
            }
            else if (userLanguage == LanguageCode.DE_DE)
            {
                transl1 = "Dienstleistungsunternehmen / Subunternehmer";
            }
            else if (userLanguage == LanguageCode.ES_ES)
            {
                transl1 = "Empresas de servicios / subcontratistas";
            }

            var lastReviewDateAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset,
                AttributeDataType.DateTime, AttributeControlType.DateTime, SystemAttributeCode.AssetLastReviewDate, "AssetLastReviewDate",
                labelPL: "Data ostatniego przeglądu", labelEN: "Last review date", labelDE: "Datum der letzten Überprüfung", labelES: "Fecha de la última revisión");

            var nextReviewDateAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset,
                AttributeDataType.DateTime, AttributeControlType.DateTime, SystemAttributeCode.AssetNextReviewDate, "AssetNextReviewDate",
                labelPL: "Data następnego przeglądu", labelEN: "Date of the next review", labelDE: "Datum der nächsten Überprüfung", labelES: "Fecha de la próxima revisión");

            // This attribute alone passes awaiableForForm: false, while the two date attributes
            // leave that flag at CreateSystem's default.
            var serviceComapniesAttribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.Asset,
                AttributeDataType.DictionaryValue, AttributeControlType.MultiSelect, SystemAttributeCode.AssetServiceComapnies, "AssetServiceComapnies",
                labelPL: "Firmy serwisowe / podwykonawcy", labelEN: "Service companies / subcontractors", labelDE: "Dienstleistungsunternehmen / Subunternehmer", labelES: "Empresas de servicio / subcontratistas",
                awaiableForForm: false);

            // The array lets one loop add all three attributes in order.
            AttributeDefinition[] newAttributes = [lastReviewDateAttribute, nextReviewDateAttribute, serviceComapniesAttribute];

            foreach (var attr in newAttributes)
            {
                await context.AttributeDefinitionDAORepository.AddAsync(attr);
            }

            // The context is a system entry (UserDefined false) identified by
            // OrganizationRelationContextCode.ServiceCompany, and its organization-to-asset
            // relation type is stored as a byte.
            var serviceCompaniesContext = new AssetRelationContext()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = transl1,
                UserDefined = false,
                SystemCode = OrganizationRelationContextCode.ServiceCompany,
                RelationType = (byte)AssetRelationType.OrganizationToAssetRelation
            };

            await context.AssetRelationContext.AddAsync(serviceCompaniesContext);

            // One commit covers the three attributes and the relation context, and it is reached
            // only after every AddAsync above has completed.
            await context.CommitAsync();
        }
    }
}
