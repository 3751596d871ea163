/*
 * Makes one repository call that marks the AssetArchivingBy system attribute as available for
 * forms by passing true. It creates nothing and calls no CommitAsync itself.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Enables FormDesigner assignment of System attribute "AssetArchivingBy"
    /// </summary>
    public class AttributeDefinitionAssetArchivingBySetAvailableForFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.AttributeDefinitionDAORepository.SetAvailableForForm(SystemAttributeCode.AssetArchivingBy, true);
        }
    }
}
