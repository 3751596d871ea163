/*
 * Switches the system attribute definition with code ProductTaskTemplate to the DictionaryValue
 * data type and saves the edit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ProductTaskTemplateAttributeDataTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var taskAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ProductTaskTemplate);
            // If no definition has that code, nothing is edited or committed.
            if (taskAttribute != null)
            {
                taskAttribute.DataType = AttributeDataType.DictionaryValue;
                await context.AttributeDefinitionDAORepository.EditAsync(taskAttribute);
                await context.CommitAsync();
            }
        }
    }
}
