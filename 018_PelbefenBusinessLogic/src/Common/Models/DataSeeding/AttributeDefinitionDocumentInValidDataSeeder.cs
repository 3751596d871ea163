/*
 * Adds a Bit attribute that marks a Document Management document as invalid, shown through a
 * checkbox-group control. It is created through AttributeDefinition.CreateSystem and committed
 * right away, with no existence check first.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionDocumentInValidDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var attribute = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Bit, AttributeControlType.CheckBoxGroup,
                SystemAttributeCode.DocumentInValid, "DocumentInValid", "Nieważny", "Invalid", "Ungültig", "Inválido", false, true, true, false);
            await context.AttributeDefinitionDAORepository.AddAsync(attribute);

            await context.CommitAsync();
        }
    }
}
