/*
 * Defines fixed identifiers of rule actions, each a static readonly Guid created once during type
 * initialization. The existing summaries point each identifier at the handler member it selects.
 * The class runs no action and holds no mapping, so that link exists only where callers compare
 * against these values. Fields are declared with both new Guid(...) and target-typed new(...),
 * which produce identical values.
 */
namespace Pelbefen.Shared;

using System;

/// <summary>
/// Static, so it cannot be instantiated. A new action needs a field with a fresh Guid, because a
/// repeated value would make two actions impossible to tell apart.
/// </summary>
public static class SystemRuleActionCode
{
    /// <summary>
    /// PersonSystemITHasAccessCreateCIRelation.AddCreatedPermissionPerson
    /// /PersonDataStoreHasAccessCreateCIRelation.AddCreatedPermissionPerson
    /// </summary>
    public static readonly Guid CreatePersonSystemITHasAccessCIRelation
        = new Guid("FEEA24FA-604C-46A5-8540-3903E0AA6A20");


    /// <summary>
    /// PersonSystemITHasAccessCreateCIRelation.AddCreatedPermissionPerson
    /// /PersonDataStoreHasAccessCreateCIRelation.AddCreatedPermissionPerson
    /// </summary>
    public static readonly Guid CreatePersonDataStoreHasAccessCIRelation
        = new Guid("D8B0674D-6AEB-4283-83E3-553911DAB2AD");

    /// <summary>
    /// PersonSystemITHasAccessCreateCIRelation.AddUpdatedPermissionPerson
    /// </summary>
    public static readonly Guid UpdatePersonSystemITHasAccessCIRelation
        = new Guid("8BB1B388-8CC5-4135-B357-B79B8CA62534");

    /// <summary>
    /// DataStoreHasAccessCreateCIRelation.AddUpdatedPermissionPerson
    /// </summary>
    public static readonly Guid UpdatePersonDataStoreHasAccessCIRelation
        = new Guid("D3EC2F43-6486-419B-9293-390C793B9560");

    /// <summary>
    /// PersonSystemITHasAccessCreateCIRelation.RemoveDeletedPermissionPerson
    /// </summary>
    public static readonly Guid RemovePersonSystemITHasAccessCIRelation
        = new Guid("E5416CAB-B5A2-46E2-BF1A-182F27FEA093");

    /// <summary>
    /// PersonDataStoreHasAccessCreateCIRelation.RemoveDeletedPermissionPerson]
    /// </summary>
    public static readonly Guid RemovePersonDataStoreHasAccessCIRelation
        = new Guid("A1E2AA75-0CDD-4B47-AE99-70DBC4C22BE7");

    /// <summary>
    /// ITMAddOrUpdateWorkstation.ITMAddOrUpdateWorkstation
    /// </summary>
    public static readonly Guid ITMAddOrUpdateWorkstation
        = new Guid("99723425-E50A-4D8F-A468-86AA68B807C1");

    /// <summary>
    /// LiquidateAsset.LiquidateAsset
    /// </summary>
    public static readonly Guid LiquidateAsset
        = new Guid("8AAC50FE-856E-4FC9-BC1D-215F63C0DFA1");

    /// <summary>
    /// ArchiveAsset.ArchiveAsset
    /// </summary>
    public static readonly Guid ArchiveAsset
        = new Guid("BD112819-78C8-4E60-90C3-8A77BB8911F0");
    
     /// <summary>
    /// Set Asset State To InUse
    /// </summary>
    public static readonly Guid SetAssetStateToInUse = new ("9886DB98-E4E3-4DF6-8322-DC86DC1408EE");

    /// <summary>
    /// Set Asset State To InWarehouse
    /// </summary>
    public static readonly Guid SetAssetStateToInWarehouse = new ("7C525A86-F825-4304-A2AF-38FACB79C9BB");

    /// <summary>
    /// Set Asset State To Liquidated
    /// </summary>
    public static readonly Guid SetAssetStateToLiquidated = new ("23F6E333-1AE9-4C27-992D-BF2BC6988A93");

    /// <summary>
    /// Set Asset State To Archived
    /// </summary>
    public static readonly Guid SetAssetStateToArchived = new ("6B6EAAFD-C30B-4E47-8F14-DA08934F13C6");
    
    /// <summary>
    /// Unlike most fields above, the vulnerability actions have no summary naming a handler.
    /// </summary>
    public static readonly Guid UpdateBaseVulnerabilities = new("4DB75461-7199-4ED9-B7A5-2EE88D5730B2");

    /// <summary>
    /// Distinct from UpdateBaseVulnerabilities, so the two actions can be told apart by Guid
    /// equality alone.
    /// </summary>
    public static readonly Guid EvaluateSoftwareVulnerabilities = new("B05A7B12-C855-4D20-A720-6051B51757D6");
}
