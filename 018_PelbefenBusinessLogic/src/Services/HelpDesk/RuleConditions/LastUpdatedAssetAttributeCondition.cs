/*
 * Decides whether an asset's most recent history changes touched chosen attribute definitions, as
 * a help-desk rule condition. One asset is checked in memory by CheckConditionAsync, which
 * CheckCondition blocks on, using the last change set from the history repository.
 * GetDataQueryOnTrue and GetDataQueryOnFalse instead filter an asset query by history rows
 * modified at or after each asset's UpdatedDate. The operator is compared case-insensitively and
 * picks "ANY OF" or "ALL FROM THE LIST"; any other operator gives false or leaves the query
 * unfiltered.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
  public class LastUpdatedAssetAttributeCondition : AssetCondition, ISubjectCondition
  {
    public List<Guid> SelectedAttributeIds    { get; set; }
    private readonly DAOContext _context;


    public LastUpdatedAssetAttributeCondition(Asset asset, LastUpdatedAssetAttributeConditionParams _params, DAOContext context) : base(asset, _params.Operator, _params.RightOperandValue)
    {
      _context = context;
      // Each id string is parsed into a Guid, so a malformed id makes the constructor throw.
      SelectedAttributeIds = _params.SelectedAttributeIds.Select(x => new Guid(x)).ToList();
    }

    public bool CheckCondition()
    {

      return CheckConditionAsync().GetAwaiter().GetResult();
    }
    public async Task<bool> CheckConditionAsync()
    {
      if (asset == null)
      {
        return false;
      }
      var lastAssetChanges = (await _context.AssetHistoryRepository.GetLastHistoryChangesForAsset(asset.Id)).Data;
      // No recorded changes counts as no match, whichever operator is set.
      if (lastAssetChanges == null || lastAssetChanges.Count == 0)
      {
        return false;
      }

      switch (_operator.ToUpper())
      {
        case "ANY OF":
          // Changes without an attribute definition are skipped; with selected {A,B} and changes
          // on B and C, the result is true.
          return lastAssetChanges.Any(x => x.AttributeDefinitionId.HasValue && SelectedAttributeIds.Contains(x.AttributeDefinitionId.Value));
        case "ALL FROM THE LIST":
          // Every selected id must appear in some change: with selected {A,B} and changes only on
          // A, B fails and the result is false; an empty selection gives true.
          foreach (var attribute in SelectedAttributeIds)
          {
            if (!lastAssetChanges.Any(x => x.AttributeDefinitionId == attribute))
            {
              return false;
            }
          }
          return true;
        
      }
      return false;
    }

    public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
    {
      var assetHistory = _context.AssetHistoryRepository.EFContext;
      if (_operator.ToUpper() == "ANY OF")
      {
        return q.Where(asset => assetHistory.Any(ah => ah.AssetId == asset.Id && ah.ModifiedAt >= asset.UpdatedDate && SelectedAttributeIds.Contains((Guid)ah.AttributeDefinitionId)));
      }
      if (_operator.ToUpper() == "ALL FROM THE LIST")
      {
        return q.Where(asset => SelectedAttributeIds.All(selectedId => assetHistory.Any(ah => ah.AssetId == asset.Id && ah.ModifiedAt >= asset.UpdatedDate && ah.AttributeDefinitionId == selectedId)));
      }
      return q;
    }

    public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
    {
      var assetHistory = _context.AssetHistoryRepository.EFContext;
      if (_operator.ToUpper() == "ANY OF")
      {
        // This negates the true-branch filter, so for a known operator the two queries split the
        // assets between them.
        return q.Where(asset => !assetHistory.Any(ah => ah.AssetId == asset.Id && ah.ModifiedAt >= asset.UpdatedDate && SelectedAttributeIds.Contains((Guid)ah.AttributeDefinitionId)));
      }
      if (_operator.ToUpper() == "ALL FROM THE LIST")
      {
        return q.Where(asset => !SelectedAttributeIds.All(selectedId => assetHistory.Any(ah => ah.AssetId == asset.Id && ah.ModifiedAt >= asset.UpdatedDate && ah.AttributeDefinitionId == selectedId)));
      }
      return q;
    }
  }
}
