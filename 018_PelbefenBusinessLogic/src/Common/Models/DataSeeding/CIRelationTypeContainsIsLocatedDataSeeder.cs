/*
 * Seeds the CMDB relation type "contains / is located on" and permits it with the Cluster CI type
 * as parent and the VMHost CI type as child. SeedDataAsync looks up both CI type ids, builds the
 * relation type with CreateRelationType and adds it. It then builds a permit with
 * CreateRelationPermit that refers to the relation's freshly generated id. Both entities are saved
 * by one CommitAsync at the end.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.AssetManagement;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class CIRelationTypeContainsIsLocatedDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds CMDB relation types between virtualization hierarchy entities.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Both lookups must find a type, because the permit reads them with .Value, which throws
        // on a null id.
        var clusterCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Cluster);
        var vmHostCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.VMHost);

        #region CIRelationTypes
        // The first argument becomes the translation key suffix; the forward names follow in
        // English, Polish, German, Spanish order, then the inverse names in the same order.
        var containsIsLocated = CreateRelationType(
            "Contains_Is_Located_On", "contains", "zawiera", "enthält", "contiene",
            "is located on", "znajduje się na", "befindet sich auf", "se encuentra en",
            SystemCIRelationCode.CIRelation_Contains_Is_Located_On, context);

        await context.CIRelationTypesRepository.AddAsync(containsIsLocated);
        #endregion

        #region CIRelationTypePermits
        // The relation type's Id was set by Guid.NewGuid in CreateRelationType, so it can be used
        // here before any commit.
        await context.CIRelationPermitRepository.AddAsync(
            CreateRelationPermit(clusterCITypeId.Value, vmHostCITypeId.Value, containsIsLocated.Id, context));
        #endregion

        await context.CommitAsync();
    }

    /// <summary>
    /// Builds two translations keyed by name; for "Contains_Is_Located_On" the keys are
    /// "CIRelation_Name_Contains_Is_Located_On" and
    /// "CIRelation_InverseName_Contains_Is_Located_On", and code is stored as SystemRelationCode.
    /// </summary>
    private CIRelationType CreateRelationType(
        string name, string enName, string plName, string deName, string esName,
        string enInverse, string plInverse, string deInverse, string esInverse,
        Guid code, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.Create($"CIRelation_Name_{name}", enName, plName, deName, esName),
            InverseName = Translation.Create($"CIRelation_InverseName_{name}", enInverse, plInverse, deInverse, esInverse),
            SystemRelationCode = code
        };

    /// <summary>
    /// Refers to the CI types and the relation type through new instances that carry only an Id;
    /// the direction is fixed by which id is passed as parent and which as child.
    /// </summary>
    private CIRelationPermit CreateRelationPermit(Guid parentId, Guid childId, Guid relationId, DAOContext context) => new()
    {
        Id = Guid.NewGuid(),
        DralaDexId = context.DralaDexId,
        ParentCIType = new AssetCIType { Id = parentId },
        ChildCIType = new AssetCIType { Id = childId },
        RelationType = new CIRelationType { Id = relationId }
    };
}
