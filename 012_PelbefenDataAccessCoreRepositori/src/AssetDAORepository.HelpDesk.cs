using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository
    {
        /// <summary>
        /// Sets the date value of a custom attribute of the asset, adding the value row when the
        /// asset has none for this definition, and saves.
        /// </summary>
        public async Task<int> EditAssetAttributeValue(Guid assetId, Guid? attributeId, DateTime dateTimeValue)
        {
            var currentEntity = _context.AssetAttributeValue
                .Where(x => x.ParentId == assetId && x.DefinitionId == attributeId)
                .FirstOrDefault();
            if (currentEntity != null)
            {
                currentEntity.DateTimeValue = dateTimeValue;
            }
            else
            {
                await _context.AssetAttributeValue.AddAsync(
                    new AttributeValueEF<AssetEF>
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = _context.DralaDexId,
                        ParentId = assetId,
                        DefinitionId = attributeId.Value,
                        DateTimeValue = dateTimeValue,
                    }
                );
            }
            return await _context.SaveChangesAsync();
        }

        /// <summary>
        /// The assets related with the issue for editing it: every related asset, liquidated ones
        /// included, so an edit shows all that is assigned.
        /// </summary>
        public async Task<DataAccessResult<Asset>> GetAllAssociatedWithIssueToEdit(Guid issueId)
        {
            var query = _context.IssueRelation
                .Where(x => x.IssueId == issueId && x.AssetId.HasValue)
                .Select(x => x.Asset);

            return await base.GetAllAsync(query, new DataQuery());
        }
    }
}
