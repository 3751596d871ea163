/*
 * Builds the visibility predicate for assets from a user's data access levels. Each non-empty
 * level becomes one conjunction of whichever parameter groups it carries: type, organizational
 * structure, location structure, subordinate, user and organization. These conjunctions are
 * combined with Or, so an asset is visible when any single level accepts it in full.
 * ManagerSubordinates must be assigned before ToExpression runs whenever a level has subordinate
 * parameters.
 */
using System.Linq.Expressions;
using System.Reflection.Metadata;
using Microsoft.EntityFrameworkCore.Metadata;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;

namespace Pelbefen.Domain.Specifications.Assets;

public class AssetAccessibleSpecification : Specification<AssetEF>
{
    private readonly List<AssetDataAccessLevel> accessLevels;

    /// <summary>
    /// Maps a level's UserId to that user's subordinate ids; it is read only for levels with a
    /// SubordinateAccessLevel.
    /// </summary>
    public Dictionary<Guid, List<Guid>> ManagerSubordinates { get; set; }

    public AssetAccessibleSpecification(List<AssetDataAccessLevel> accessLevels)
    {
        this.accessLevels = accessLevels;
    }

    public override Expression<Func<AssetEF, bool>> ToExpression()
    {
        Expression<Func<AssetEF, bool>> result = null;

        foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
        {
            // Starting from true means a level whose groups are all null accepts every asset; each
            // present group only narrows it.
            Expression<Func<AssetEF, bool>> newExpr = asset => true;

            AssetWithTypeDataAccessLevelParams typeLevel = accessLevel.TypeAccessLevel;
            if (typeLevel is not null)
            {
                newExpr = newExpr
               .And(x =>
                   typeLevel.AnyAssetType
                   || typeLevel.AllowedAssetTypes.Contains(x.AssetTypeId)
               );
            }

            AssetWithOrganizationalStructureDataAccessLevelParams orgStrLevel = accessLevel.OrganizationalStructureAccessLevel;
            if (orgStrLevel is not null)
            {
                // A null OrganizationalStructureId passes only when WithoutOrganizationalStructure
                // is set; the HasValue check guards the Value read.
                newExpr = newExpr
               .And(x =>
                   (x.OrganizationalStructureId.HasValue && orgStrLevel.AllowedOrganizationalStructures.Contains(x.OrganizationalStructureId.Value))
                   || (orgStrLevel.WithoutOrganizationalStructure && !x.OrganizationalStructureId.HasValue)
               );
            }

            AssetWithLocationStructureDataAccessLevelParams lsLevel = accessLevel.LocationStructureAccessLevel;
            if (lsLevel is not null)
            {
                // There is no separate flag for rows without a location structure; a null id is
                // replaced before the list lookup.
                newExpr = newExpr
                    .And(x =>
                        lsLevel.AllowedLocationStructures.Contains(x.LocationStructureId ?? Guid.Empty)
                    );
            }

            AssetWithSubordinateDataAccessLevelParams subLevel = accessLevel.SubordinateAccessLevel;
            if (subLevel is not null)
            {
                // Throws if ManagerSubordinates was not assigned or has no entry for this level's
                // UserId.
                List<Guid> subordinateIds = ManagerSubordinates[accessLevel.UserId];
                // Widening to Guid? lets Contains compare directly against the nullable UsedById,
                // ManagedById and LiquidatedById columns.
                var subordinateIdsConv = subordinateIds.Select(x => (Guid?)x).ToList();
                // Each enabled role flag matches when a subordinate holds that role on the asset;
                // with IncludeSubAssets the same test also runs against the parent asset of any
                // AssetRelation row. Example: with only SubordinateAsManager true, an asset
                // managed by a subordinate passes, but one merely used by a subordinate does not.
                newExpr = newExpr
                   .And(x =>
                       subLevel.SubordinateAsUser == true && subordinateIdsConv.Contains(x.UsedById) ||
                       subLevel.SubordinateAsManager == true && subordinateIdsConv.Contains(x.ManagedById) ||
                       subLevel.SubordinateAsLiquidator == true && subordinateIdsConv.Contains(x.LiquidatedById) ||
                       (subLevel.IncludeSubAssets && x.AssetRelation.Any(pr =>
                           subLevel.SubordinateAsUser == true && subordinateIdsConv.Contains(pr.ParentAsset.UsedById) ||
                           subLevel.SubordinateAsManager == true && subordinateIdsConv.Contains(pr.ParentAsset.ManagedById) ||
                           subLevel.SubordinateAsLiquidator == true && subordinateIdsConv.Contains(pr.ParentAsset.LiquidatedById)
                       ))
                   );
            }

            AssetWithUserDataAccessLevelParams userLevel = accessLevel.UserAccessLevel;
            if (userLevel is not null)
            {
                // Matches the level's own user as asset user or manager, directly or through a
                // parent asset when IncludeSubAssets is set. It also matches through relations of
                // the listed types on the asset's first configuration item, in either direction,
                // where the other end's PersonId is the user.
                newExpr = newExpr
                   .And(x =>
                       userLevel.UserAsAssetUser == true && x.UsedById == accessLevel.UserId ||
                       userLevel.UserAsAssetManager == true && x.ManagedById == accessLevel.UserId ||
                       (userLevel.IncludeSubAssets && x.AssetRelation.Any(pr =>
                           userLevel.UserAsAssetUser == true && pr.ParentAsset.UsedById == accessLevel.UserId ||
                           userLevel.UserAsAssetManager == true && pr.ParentAsset.ManagedById == accessLevel.UserId
                       )) ||
                       (userLevel.ConnectedToUserWithRelationTypes.Any() == true && (
                       x.ConfigurationItems.FirstOrDefault()
                           .ConfigurationItemRelationParentConfigurationItem.Any(r =>
                               userLevel.ConnectedToUserWithRelationTypes.Contains(r.ConfigurationItemRelationTypeId) && r.ChildConfigurationItem.PersonId == accessLevel.UserId
                       ) ||
                       x.ConfigurationItems.FirstOrDefault()
                           .ConfigurationItemRelationChildConfigurationItem.Any(r =>
                               userLevel.ConnectedToUserWithRelationTypes.Contains(r.ConfigurationItemRelationTypeId) && r.ParentConfigurationItem.PersonId == accessLevel.UserId
                       ))

                   ));
            }

            AssetWithOrganizationDataAccessLevelParams orgLevel = accessLevel.OrganizationAccessLevel;
            if (orgLevel is not null)
            {
                // WithoutOrganization admits rows with no organization; the null id is replaced so
                // Contains receives a non-nullable Guid.
                newExpr = newExpr
               .And(x =>
                   orgLevel.AllowedAssetOrganizations.Contains(x.OrganizationId ?? Guid.Empty)
                   || (orgLevel.WithoutOrganization && !x.OrganizationId.HasValue)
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

        result ??= asset => false;

        return result;
    }
}
