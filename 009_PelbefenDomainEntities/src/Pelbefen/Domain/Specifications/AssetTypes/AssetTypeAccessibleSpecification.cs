/*
 * Builds a predicate over asset/CI type rows that admits a type when at least one non-empty access
 * level grants it. Each level starts from an always-true predicate and is narrowed by its type
 * parameters through the And extension. The per-level predicates are then joined with Or, so a
 * level without type parameters admits every row. A list with no usable levels yields a predicate
 * that admits none.
 */
using System.Linq.Expressions;
using System.Reflection.Metadata;
using Microsoft.EntityFrameworkCore.Metadata;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

namespace Pelbefen.Domain.Specifications.AssetTypes;

public class AssetTypeAccessibleSpecification : Specification<AssetCITypeEF>
{
    private readonly List<AssetTypeDataAccessLevel> accessLevels;
    public AssetTypeAccessibleSpecification(List<AssetTypeDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<AssetCITypeEF, bool>> ToExpression()
    {
        Expression<Func<AssetCITypeEF, bool>> result = null;
        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<AssetCITypeEF, bool>> newExpr = ci => true;

            AssetTypeDataAccessLevelParams typeLevel = accessLevel.AssetTypeAccessLevel;
            if (typeLevel is not null)
            {
                newExpr = newExpr
               .And(x =>
                   typeLevel.AnyAssetType
                   || typeLevel.AllowedAssetTypes.Contains(x.Id)
               );
            }

            #region Final Composition
            if (result is null)
            {
                result = newExpr;
            }
            else
            {
                result = result.Or(newExpr);
            }
            #endregion
        }

        // Result is still null here when the list is empty or every level reports IsEmpty(), so no
        // row is granted.
        result ??= ci => false;

        return result;
    }
}
