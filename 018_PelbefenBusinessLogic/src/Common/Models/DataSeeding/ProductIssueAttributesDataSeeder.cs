/*
 * Adds the system attribute definition with code IssueProducts and commits it at once. It is a
 * reference attribute shown as a datagrid checkbox, with its name given in Polish, English, German
 * and Spanish, and no existing definition is looked up before the add.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ProductIssueAttributesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            AttributeDefinition attributeDefinition = AttributeDefinition.CreateSystem(context.DralaDexId, 0, 0, AttributeDataType.Reference, AttributeControlType.DatagridCheckbox, SystemAttributeCode.IssueProducts, 
                nameof(SystemAttributeCode.IssueProducts), "Produkty", "Products", "Produkte", "Productos", false, true, true, false);
            await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
            await context.CommitAsync();
        }
    }
}
