/*
 * Switches the document net value and gross value system attributes to the decimal data type. Both
 * get the same control options string. Each attribute is looked up by its system code, edited only
 * if it was found, and the changes are saved in one commit at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class Document_MigrateValuesToDecimal : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Either lookup may return null. A missing attribute is skipped and does not stop the
            // other from being processed.
            var att1 = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.DocumentNetValue);
            var att2 = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.DocumentGrossValue);

            if(att1 != null)
            {
                att1.DataType = AttributeDataType.Decimal;
                // The whole control options string is replaced, so any earlier options on the
                // attribute are overwritten.
                att1.ControlOptions = "{\"Content\":null,\"MaxLength\":0,\"MinLength\":0,\"MaxCount\":1,\"Icon\":\"fa fa-text\",\"ItemsSideBySide\":false,\"DecimalPoint\":\"n2\",\"IsUppercase\":false,\"IsLowercase\":false}";
                await context.AttributeDefinitionDAORepository.EditAsync(att1);
            }
            if (att2 != null)
            {
                att2.DataType = AttributeDataType.Decimal;
                att2.ControlOptions = "{\"Content\":null,\"MaxLength\":0,\"MinLength\":0,\"MaxCount\":1,\"Icon\":\"fa fa-text\",\"ItemsSideBySide\":false,\"DecimalPoint\":\"n2\",\"IsUppercase\":false,\"IsLowercase\":false}";
                await context.AttributeDefinitionDAORepository.EditAsync(att2);
            }

            // The commit runs even if neither attribute was found.
            await context.CommitAsync();
        }
    }
}
