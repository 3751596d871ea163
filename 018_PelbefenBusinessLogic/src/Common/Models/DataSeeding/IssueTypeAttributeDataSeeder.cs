/*
 * Adds the IssueType system attribute. Its data type is DictionaryValue, paired with the
 * location-structure control. It is optional, is available for forms, and has labels passed in
 * Polish, English, German and Spanish order.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueTypeAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attributeDef = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                Pelbefen.Shared.Common.MHModule.CMDB,
                Pelbefen.Shared.Common.BusinessObjectType.Default,
                AttributeDataType.DictionaryValue,
                AttributeControlType.LocationStructure,
                SystemAttributeCode.IssueType,
                "IssueType",
                "Typ",
                "Type",
                "Art",
                "Tipo",
                required: false,
                awaiableForForm: true);
            // UserDefined is set to true after creation.
            attributeDef.UserDefined = true;

            await context.AttributeDefinitionDAORepository.AddAsync(attributeDef);
            await context.CommitAsync();
        }
    }
}
