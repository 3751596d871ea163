/*
 * Builds a predicate over AssetCITypeEF rows for configuration item type access. Each non-empty
 * level starts from true and is narrowed by its type parameters via And. Levels are then combined
 * with Or, so a single granting level is enough for a row to pass.
 */
using System.Linq.Expressions;
using System.Reflection.Metadata;
using Microsoft.EntityFrameworkCore.Metadata;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

namespace Pelbefen.Domain.Specifications.ConfigurationItemTypes;

public class ConfigurationItemTypeAccessibleSpecification : Specification<AssetCITypeEF>
{
    private readonly List<ConfigurationItemTypeDataAccessLevel> accessLevels;
    public ConfigurationItemTypeAccessibleSpecification(List<ConfigurationItemTypeDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<AssetCITypeEF, bool>> ToExpression()
    {
        Expression<Func<AssetCITypeEF, bool>> result = null;
        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            Expression<Func<AssetCITypeEF, bool>> newExpr = ci => true;

            ConfigurationItemTypeDataAccessLevelParams typeLevel = accessLevel.ConfigurationItemTypeAccessLevel;
            if (typeLevel is not null)
            {
                // A row passes if the level allows any type, or if its Id appears in either
                // ConfigurationItemTypes or AllowedConfigurationItemTypes; appearing in just one
                // list is enough.
                newExpr = newExpr
               .And(x =>
                   typeLevel.AnyConfigurationItemType
                   || typeLevel.ConfigurationItemTypes.Contains(x.Id)
                   || typeLevel.AllowedConfigurationItemTypes.Contains(x.Id)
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

        // Falls back to rejecting every row when no non-empty level exists.
        result ??= ci => false;

        return result;
    }
}
