/*
 * Makes one repository call that marks the AssetLiquidatedBy system attribute as available for
 * forms by passing true. It adds no entities and calls no CommitAsync itself.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Enables FormDesigner assignment of System attribute "AssetLiquidatedBy"
    /// </summary>
    public class AttributeDefinitionAssetLiquidatedBySetAvailableForFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.AttributeDefinitionDAORepository.SetAvailableForForm(SystemAttributeCode.AssetLiquidatedBy, true);
        }
    }
}
