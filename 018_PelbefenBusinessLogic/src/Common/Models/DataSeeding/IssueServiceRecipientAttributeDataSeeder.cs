/*
 * Adds the IssueServiceRecipient system attribute with the internal name PersonIsVIP and labels
 * for a service recipient. It is list-typed, uses the location-structure control, is optional, and
 * is available for forms.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueServiceRecipientAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attributeDef = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                Pelbefen.Shared.Common.MHModule.CMDB,
                Pelbefen.Shared.Common.BusinessObjectType.Default,
                AttributeDataType.List,
                AttributeControlType.LocationStructure,
                SystemAttributeCode.IssueServiceRecipient,
                "PersonIsVIP",
                "Odbiorca usługi",
                "Service recipient",
                "Dienstleistungsempfänger",
                "Destinatario del servicio",
                required: false,
                awaiableForForm: true);
            // UserDefined is set to true after creation, before the add and commit.
            attributeDef.UserDefined = true;

            await context.AttributeDefinitionDAORepository.AddAsync(attributeDef);
            await context.CommitAsync();
        }
    }
}
