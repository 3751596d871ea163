/*
 * Sets the IssueAssets attribute id on asset relations through a single repository call, with no
 * commit in this method.
 */
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueRelationAssetAttributeIdUpdateToDefault : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueAssets);
            // .Value requires the lookup to have found the IssueAssets attribute.
            await context.IssueRelationRepository.UpdateAssetRelationAttributeId(attributeId.Value);
        }
    }
}
