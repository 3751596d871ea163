/*
 * Keeps license inventory records, the asset and configuration item (CI) rows created per licensed
 * unit, and their assignments to people and workstations consistent with one another. Creating or
 * editing an inventory adds or removes one asset/CI unit per unit of quantity through AddAssetCI
 * and RemoveAsset. Each creation first passes an asset or CI limit check. Assigning a license
 * takes the first unassigned unit and then calls UpdateLicenseDataIntegrityBasedOnAsset. That
 * method mirrors the asset's used-by person and workstation into CI relations and recomputes the
 * inventory's in-use counters. UpdateLicenseDataIntegrityBasedOnCI runs the same sync in the other
 * direction, from CI relations back onto the asset.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;

namespace Pelbefen.BusinessLogic.Services.AssetManagement;

/// <summary>
/// All work goes through the shared DAOContext. Some methods call CommitAsync themselves and others
/// only stage changes on the context, so the order of calls decides what a later commit saves.
/// </summary>
public class InventoryLicensesService
{
    private readonly DAOContext context;
    private readonly ICallingUserService callingUserService;
    private readonly IServiceProvider serviceProvider;
    private readonly IStringLocalizer<SharedResource> localizer;

    /// <summary>
    /// Caches the id of the asset/CI type whose system code is License for the lifetime of this
    /// service instance.
    /// </summary>
    private Guid? licenseId { get; set; }

    /// <summary>
    /// Looks the type id up on first use and reuses it afterwards. Because ??= only assigns when
    /// the field is null, a lookup that returns null is repeated on the next call.
    /// </summary>
    protected async Task<Guid?> GetLicenseId()
    {
        licenseId ??= await this.context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.License);

        return licenseId;
    }

    /// <summary>
    /// The calling-user service and the localizer are resolved with GetService, so either is null
    /// when it is not registered in the container.
    /// </summary>
    public InventoryLicensesService(DAOContext context, IServiceProvider serviceProvider)
    {
        this.context = context;
        this.callingUserService = serviceProvider.GetService<ICallingUserService>();
        this.serviceProvider = serviceProvider;
        this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
    }

    /// <summary>
    /// Builds an inventory from an existing asset's organization, purchase, expiry, invoice, gross
    /// price and description, then commits it at once. No quantity is set here and no asset or CI
    /// units are created.
    /// </summary>
    public async Task<Guid> Inventory(Asset asset)
    {
        LicenseInventory i = new LicenseInventory()
        {
            OrganizationalStructureId = asset.OrganizationalStructureId,
            PurchaseDate = asset.PurchaseDate,
            ExpiryDate = asset.ExpiryDate,
            InvoiceNo = asset.PurchaseInvoiceNo,
            GrossUnitPrice = asset.PurchaseGrossValue,
            Description = asset.Description
        };

        await this.context.LicenseInventoryRepository.AddAsync(i);
        await this.context.CommitAsync();

        return i.Id;
    }

    /// <summary>
    /// Stages the given inventory and creates one asset/CI unit per unit of Quantity. This method
    /// itself calls no CommitAsync.
    /// </summary>
    public async Task<Guid> Inventory(LicenseInventory inv)
    {
        await this.context.LicenseInventoryRepository.AddAsync(inv);

        // With Quantity 0 or negative the loop does not run and the inventory is staged without
        // units.
        for (int i = 0; i < inv.Quantity; i++)
        {
            await this.AddAssetCI(inv);
        }

        return inv.Id;
    }

    /// <summary>
    /// Creates an inventory from a form command: attribute values first, then the keys, then one
    /// asset/CI unit per unit of quantity, all saved by a single commit at the end.
    /// </summary>
    public async Task<Guid> Inventory(InventoryLicensesCommand c)
    {
        LicenseInventory i = new LicenseInventory();

        // Attribute values are mapped before anything else, so the Quantity that drives the loop
        // below is whatever the entity holds after mapping.
        await this.MapAttributes(i, c.AttributeValues);

        i.Keys = new List<LicenseInventoryKey>();
        foreach (var item in c.Keys)
        {
            // A non-empty key password is stored encrypted with SecretCryptography. A null or
            // empty one is stored unchanged.
            i.Keys.Add(new LicenseInventoryKey
            {
                Key = item.Key,
                Description = item.Description,
                CardKey = item.CardKey,
                ActivationDate = item.ActivationDate,

                CompanyName = item.CompanyName,
                AccountProvider = item.AccountProvider,
                UserPassword = string.IsNullOrEmpty(item.UserPassword) ? item.UserPassword : SecretCryptography.Encrypt(item.UserPassword),
                UserEmail = item.UserEmail,
                UserFirstName = item.UserFirstName,
                UserLastName = item.UserLastName,
                UserName = item.UserName,
                UserBirthDate = item.UserBirthDate,
                UserPhone = item.UserPhone
            });
        }

        await this.context.LicenseInventoryRepository.AddAsync(i);

        // Each unit is created through AddAssetCI, so a failing asset or CI limit check throws
        // midway, before the commit below is reached.
        for (int j = 0; j < i.Quantity; j++)
        {
            await this.AddAssetCI(i);
        }

        // A single commit saves the inventory, its keys and every unit created above together.
        await this.context.CommitAsync();

        return i.Id;
    }


    /// <summary>
    /// Brings the number of units in line with inv.Quantity, saves inv, and then pushes the stored
    /// inventory's fields onto all of its assets. This method itself calls no CommitAsync.
    /// </summary>
    public async Task<Guid> Edit(LicenseInventory inv, AssetHistoryService historyService)
    {
        DataQuery query = new();

        // Loads the stored inventory without Keys, because only its Id and Quantity are compared
        // here.
        DataAccessResult<LicenseInventory> result = await this.context.LicenseInventoryRepository.GetAsync(inv.Id, query);
        LicenseInventory? inventory = result.Data.FirstOrDefault();

        // Example: stored quantity 4 and new quantity 6 create 2 units. Equal quantities skip both
        // branches and leave the units untouched.
        if (inv.Quantity > inventory.Quantity)
        {
            int quantityToAdd = inv.Quantity - inventory.Quantity;

            for (int i = 0; i < quantityToAdd; i++)
            {
                await this.AddAssetCI(inventory);
            }
        }
        else if (inv.Quantity < inventory.Quantity)
        {
            int quantityToAdd = inventory.Quantity - inv.Quantity;

            // Only units not assigned to anyone are eligible for removal. The first ids in the
            // order the repository returns them are the ones removed.
            List<Guid> assetIds = await this.context.AssetRepository.GetNotAssignedLicenseAssetIds(inventory.Id);
            // Example: stored 10, new 7, needs 3 removals; with only 2 unassigned units it throws
            // before removing anything, so the unit count stays unchanged.
            if (assetIds.Count < quantityToAdd)
            {
                throw new LicenseQuantityUpdatingException();
            }

            for (int i = 0; i < quantityToAdd; i++)
            {
                await this.RemoveAsset(assetIds[i]);
            }
        }

        // The passed object is what gets saved, while the asset update below reads the copy loaded
        // at the start of the method.
        await this.context.LicenseInventoryRepository.EditAsync(inv);
        await this.UpdateAsset(inventory, historyService);

        return inventory.Id;
    }

    /// <summary>
    /// Edit path for the form command: rebuild the keys, resize the units to the sum of the
    /// per-user and per-computer quantities, map attributes, save, then update every linked asset.
    /// </summary>
    public async Task<Guid> Edit(UpdateLicenseInventoryCommand c, AssetHistoryService historyService)
    {
        DataQuery query = new();
        // Keys are loaded with the inventory so that the stored key list is available when it is
        // replaced below.
        query.AddWith("Keys");

        DataAccessResult<LicenseInventory> result = await this.context.LicenseInventoryRepository.GetAsync(c.Id, query);
        LicenseInventory? inventory = result.Data.FirstOrDefault();

        // An unknown id fails here, before any key or unit is touched.
        if (inventory == null)
        {
            throw new Exception("License inventory with given id doesn't exists!");
        }

        // The key list is rebuilt from the command on every edit, so any stored key absent from
        // the command is not carried over; a key added in the form comes without an Id and gets one.
        inventory.Keys = new List<LicenseInventoryKey>();
        foreach (var item in c.Keys)
        {
            inventory.Keys.Add(new LicenseInventoryKey
            {
                Id = item.Id ?? Guid.NewGuid(),
                Key = item.Key,
                Description = item.Description,
                CardKey = item.CardKey,
                ActivationDate = item.ActivationDate,

                CompanyName = item.CompanyName,
                AccountProvider = item.AccountProvider,
                UserPassword = string.IsNullOrEmpty(item.UserPassword) ? item.UserPassword : SecretCryptography.Encrypt(item.UserPassword),
                UserEmail = item.UserEmail,
                UserFirstName = item.UserFirstName,
                UserLastName = item.UserLastName,
                UserName = item.UserName,
                UserBirthDate = item.UserBirthDate,
                UserPhone = item.UserPhone
            });
        }

        // The target quantity comes from the command's attribute values, not from a Quantity
        // field. Example: 5 per users and 3 per computers give 8; a stored quantity of 6 then
        // creates 2 new units.
        int quantityPerUsers = await this.GetQuantityPerUsers(c);
        int quantityPerComputers = await this.GetQuantityPerComputers(c);
        int quantity = quantityPerUsers + quantityPerComputers;

        if (quantity > inventory.Quantity)
        {
            int quantityToAdd = quantity - inventory.Quantity;

            for (int i = 0; i < quantityToAdd; i++)
            {
                await this.AddAssetCI(inventory);
            }
        }
        else if (quantity < inventory.Quantity)
        {
            // Removal needs enough unassigned units. If fewer exist,
            // LicenseQuantityUpdatingException is thrown before any unit is removed.
            int quantityToAdd = inventory.Quantity - quantity;

            List<Guid> assetIds = await this.context.AssetRepository.GetNotAssignedLicenseAssetIds(inventory.Id);
            if (assetIds.Count < quantityToAdd)
            {
                throw new LicenseQuantityUpdatingException();
            }

            for (int i = 0; i < quantityToAdd; i++)
            {
                await this.RemoveAsset(assetIds[i]);
            }
        }

        // Attributes are mapped after the unit count is adjusted, so the loops above compare
        // against the quantity stored before this edit.
        await this.MapAttributes(inventory, c.AttributeValues);
        await this.context.LicenseInventoryRepository.EditAsync(inventory);
        await this.context.CommitAsync();

        // The asset update runs after the inventory is committed, and its own edits and history
        // rows are committed separately.
        await this.UpdateAsset(inventory, historyService);
        await this.context.CommitAsync();

        return inventory.Id;
    }

    /// <summary>
    /// Copies the inventory's naming, organization, location, numbering, vendor, dates and purchase
    /// values onto every asset tied to it. An AssetHistory row is staged for each change the
    /// history service reports. Nothing is committed here.
    /// </summary>
    private async Task UpdateAsset(LicenseInventory inventory, AssetHistoryService historyService)
    {
        // Asset attribute definitions are loaded once, outside the loop, and reused for every
        // asset's history comparison.
        var assetAttributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.Asset, new DataQuery())).Data;

        var result = await context.AssetRepository.GetAllWithLicenseInventory(inventory.Id);
        var assets = result.Data.ToList();
        foreach (var asset in assets)
        {
            asset.Name = inventory.Name;
            asset.OrganizationId = inventory.OrganizationId;
            asset.OrganizationalStructureId = inventory.OrganizationalStructureId;
            asset.LocationStructureId = inventory.LocationStructureId;
            asset.Location = inventory.Location;
            asset.SerialNo = inventory.SerialNo;
            asset.InventoryNo = inventory.InventoryNo;
            asset.Vendor = inventory.Vendor;
            asset.DistributorOrganizationId = inventory.DistributorOrganizationId;
            asset.ExpiryDate = inventory.ExpiryDate;
            asset.SupportDate = inventory.SupportDate;
            asset.PurchaseDate = inventory.PurchaseDate;
            asset.PurchaseInvoiceNo = inventory.InvoiceNo;
            asset.PurchaseNetValue = inventory.NetUnitPrice;
            asset.PurchaseVAT = inventory.PurchaseVAT;
            asset.PurchaseGrossValue = inventory.GrossUnitPrice;
            asset.Description = inventory.Description;
            
            await this.context.AssetRepository.EditAsync(asset);
            
            // History rows are built from the asset's Changes list after EditAsync has been called
            // for this asset.
            List<AttributeChange> changes = asset.Changes;
            List<AssetHistory> historyChanges = await historyService.GetAssetHistory(asset, changes, assetAttributes);

            if (historyChanges.Any())
            {
                foreach (AssetHistory history in historyChanges)
                {
                    await this.context.AssetHistoryRepository.AddAsync(history);
                }
            }
        }
    }

    /// <summary>
    /// Reads the numeric value the command carries for the attribute whose system code is the
    /// per-users quantity.
    /// </summary>
    private async Task<int> GetQuantityPerUsers(UpdateLicenseInventoryCommand c)
    {
        var quantityPerUsers = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.LicenseInventoryQuantityPerUsers);

        var attr = quantityPerUsers;

        // A missing attribute value yields 0 through GetValueOrDefault, and the result is cast to
        // int.
        return (int)(c.AttributeValues.FirstOrDefault(x => x.AttributeId == attr.Id)?.NumericValue).GetValueOrDefault();
    }

    /// <summary>
    /// Same lookup as GetQuantityPerUsers, for the per-computers quantity attribute.
    /// </summary>
    private async Task<int> GetQuantityPerComputers(UpdateLicenseInventoryCommand c)
    {
        var quantityPerComputers = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.LicenseInventoryQuantityPerComputers);

        var attr = quantityPerComputers;

        return (int)(c.AttributeValues.FirstOrDefault(x => x.AttributeId == attr.Id)?.NumericValue).GetValueOrDefault();
    }

    /// <summary>
    /// Removes the inventory, then its assets, then its CIs, passing the calling user's ids.
    /// Nothing is committed here.
    /// </summary>
    public async Task Remove(Guid id)
    {
        await this.context.LicenseInventoryRepository.RemoveAsync(id, callingUserService.UserId, callingUserService.IdentityId);
        await this.context.AssetRepository.RemoveWithLicenseInventoryAsync(id, callingUserService.UserId, callingUserService.IdentityId);
        await this.context.ConfigurationItemRepository.RemoveWithLicenseInventoryAsync(id, callingUserService.UserId);
    }

    /// <summary>
    /// Assigns one free unit of the inventory to a person. The limit is the per-users quantity,
    /// compared with the number of units that already have a used-by person.
    /// </summary>
    public async Task<bool> AssignLicenses(AssignLicenseToPersonCommand c)
    {
        int licenseQuantity = await this.context.LicenseInventoryRepository.GetQuantityPerUsers(c.LicenseInventoryId);
        int licenseQuantityInUse = await this.context.AssetRepository.GetTotalLicenseInventoryAssetWithUsedBy(c.LicenseInventoryId);

        Guid? licenseAssetId = await this.context.AssetRepository.GetFirstNotAssignedLicenseAssetId(c.LicenseInventoryId);

        // Example: per-users quantity 5 and 5 units already used fails. It also fails when no
        // unassigned unit is left, even if the count is below the limit.
        if (licenseQuantityInUse >= licenseQuantity || licenseAssetId is null)
        {
            throw new LicenseAssignmentLimitReachedException();
        }

        // The assign rule only fires when the used-by edit reports changed rows. A nonzero result
        // means the person actually changed.
        if (await this.context.AssetRepository.EditUsedBy(licenseAssetId.Value, c.PersonId, callingUserService?.IdentityId) != 0)
        {
            var invoker = new RulesInvoker(EventType.AssignUsedByToAsset, new Asset() { Id = licenseAssetId.Value }, this.context, this.serviceProvider);
            await invoker.Invoke();
        }

        // Mirrors the new used-by person into CI relations and refreshes the inventory counters
        // and the asset's assigned flag.
        await this.UpdateLicenseDataIntegrityBasedOnAsset(licenseAssetId.Value);

        return true;
    }

    /// <summary>
    /// Assigns one free unit to another asset, normally a workstation. The limit is the
    /// per-computers quantity, compared with the units already related to another asset.
    /// </summary>
    public async Task<bool> AssignLicenses(AssignLicenseToAssetCommand c)
    {
        int licenseQuantity = await this.context.LicenseInventoryRepository.GetQuantityPerComputers(c.LicenseInventoryId);
        int licenseQuantityInUse = await this.context.AssetRepository.GetTotalLicenseInventoryAssetAssignedToOtherAsset(c.LicenseInventoryId);

        Guid? licenseAssetId = await this.context.AssetRepository.GetFirstNotAssignedLicenseAssetId(c.LicenseInventoryId);

        // Example: per-computers quantity 2 and 2 units already related fails. It also fails when
        // no unassigned unit remains.
        if (licenseQuantityInUse >= licenseQuantity || licenseAssetId is null)
        {
            throw new LicenseAssignmentLimitReachedException();
        }

        // Links the license unit to the target asset, then syncs the CI relations and counters the
        // same way as the person path.
        await this.context.AssetRepository.AddNewAssetRelation(licenseAssetId.Value, c.AssetId, c.AssetId, callingUserService.IdentityId);

        await this.UpdateLicenseDataIntegrityBasedOnAsset(licenseAssetId.Value);

        return true;
    }



    /// <summary>
    /// Entry point after an asset-side change. CI relations are synced first, then the counters and
    /// the assigned flag.
    /// </summary>
    public async Task UpdateLicenseDataIntegrityBasedOnAsset(Guid assetId)
    {
        await this.UpdateCIRelations(assetId);

        await this.UpdateInventoryState(assetId);
    }

    /// <summary>
    /// Entry point after a CI-side change. The asset's used-by person and workstation are rebuilt
    /// from CI relations, and then the inventory counters are refreshed for the asset behind the
    /// CI.
    /// </summary>
    public async Task UpdateLicenseDataIntegrityBasedOnCI(Guid configurationItemId)
    {
        await this.UpdateAssetRelations(configurationItemId);

        Guid? licensedAssetId = await this.context.ConfigurationItemRepository.GetConfigurationItemAssetId(configurationItemId);

        if (licensedAssetId is not null)
        {
            await this.UpdateInventoryState(licensedAssetId.Value);
        }
    }

    /// <summary>
    /// Assets that belong to no license inventory are skipped, so neither counters nor the assigned
    /// flag change for them.
    /// </summary>
    private async Task UpdateInventoryState(Guid assetId)
    {
        Guid? licenseInventoryId = await this.context.AssetRepository.GetAssetLicenseInventoryId(assetId);

        if (licenseInventoryId is null)
        {
            return;
        }

        await this.UpdateInventoryLicenseState(licenseInventoryId.Value);
        await this.SetAssetAssigned(assetId);
    }

    /// <summary>
    /// Makes the asset's CI relations of the HasAssigned/IsAssignedTo type match the asset's
    /// used-by person and first assigned workstation. Missing relations are added and any other
    /// relation of that type is disabled.
    /// </summary>
    private async Task UpdateCIRelations(Guid assetId)
    {
        Guid? relationTypeId = await this.context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_HasAssigned_IsAssignedTo);
        Guid? usedById = await this.context.AssetRepository.GetUsedByIdByAssetId(assetId);
        Guid? assetWorkstationId = await this.context.AssetRepository.GetFirstAssignedWorkstationTo(assetId);

        Guid? usedByCIId = null;
        if (usedById is not null)
        {
            usedByCIId = await this.context.ConfigurationItemRepository.GetConfigurationItemIdByPersonId(usedById.Value);
        }

        Guid? workstationCIId = null;
        if (assetWorkstationId is not null)
        {
            workstationCIId = await this.context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(assetWorkstationId.Value);
        }

        Guid? assetCIId = await this.context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(assetId);

        // Without a CI for the asset there is nothing to relate, so no relation is added or
        // disabled.
        if (assetCIId is null)
        {
            return;
        }

        // The person or workstation CI is the parent and the license asset's CI is the child. A
        // relation is only added when the existence check finds none.
        if (usedByCIId is not null && !await this.context.CIRelationRepository.ExistsCIRelation(assetCIId.Value, usedByCIId.Value, relationTypeId.Value))
        {
            await this.AddCIRelation(usedByCIId.Value, assetCIId.Value, relationTypeId.Value);
        }

        if (workstationCIId is not null && !await this.context.CIRelationRepository.ExistsCIRelation(assetCIId.Value, workstationCIId.Value, relationTypeId.Value))
        {
            await this.AddCIRelation(workstationCIId.Value, assetCIId.Value, relationTypeId.Value);
        }

        // Every relation of this type where the asset's CI is the child is examined. Only
        // relations to the current person CI and workstation CI survive.
        var relations = await this.context.CIRelationRepository.GetAllForChildConfigurationItems(assetCIId.Value, relationTypeId.Value);

        foreach (var relation in relations)
        {
            if (usedByCIId is not null && relation.ParentCIId == usedByCIId.Value)
            {
                continue;
            }

            if (workstationCIId is not null && relation.ParentCIId == workstationCIId.Value)
            {
                continue;
            }

            // Stale relations are disabled rather than removed, with the calling user's ids.
            await this.context.CIRelationRepository.DisableAsync(relation.Id, this.callingUserService.UserId, callingUserService.IdentityId);
        }
    }

    /// <summary>
    /// Reverse of UpdateCIRelations. It reads the CI's parent relations of the assignment type,
    /// takes the person CI and the workstation CI among them, and applies them to the asset's
    /// used-by person and workstation relation.
    /// </summary>
    private async Task UpdateAssetRelations(Guid configurationItemId)
    {
        Guid? assetId = await this.context.ConfigurationItemRepository.GetConfigurationItemAssetId(configurationItemId);

        if (assetId is null)
        {
            return;
        }

        Guid? relationTypeId = await this.context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_HasAssigned_IsAssignedTo);

        Guid? personCIId = null;
        Guid? workstationCIId = null;

        // If several parents share a type, the later relation in this list wins. Parents of any
        // other type are ignored.
        var relations = await this.context.CIRelationRepository.GetAllForChildConfigurationItems(configurationItemId, relationTypeId.Value);

        foreach (var relation in relations)
        {
            if (await this.context.ConfigurationItemRepository.GetConfigurationItemTypeSystemCode(relation.ParentCIId) == SystemAssetCITypeCode.Person)
            {
                personCIId = relation.ParentCIId;
            }
            else if (await this.context.ConfigurationItemRepository.GetConfigurationItemTypeSystemCode(relation.ParentCIId) == SystemAssetCITypeCode.Workstation)
            {
                workstationCIId = relation.ParentCIId;
            }
        }

        Guid? personId = null;
        if (personCIId is not null)
        {
            personId = await this.context.ConfigurationItemRepository.GetConfigurationItemPersonId(personCIId.Value);
        }

        Guid? assetWorkstationId = null;
        if (workstationCIId is not null)
        {
            assetWorkstationId = await this.context.ConfigurationItemRepository.GetConfigurationItemAssetId(workstationCIId.Value);
        }

        Guid? assetUsedById = await this.context.AssetRepository.GetUsedByIdByAssetId(assetId.Value);
        // A change of person goes through EditUsedBy so that the assign or remove rule fires. A
        // missing person CI clears used-by.
        if (assetUsedById != personId)
        {
            await this.EditUsedBy(assetId.Value, personId);
        }

        Guid? assetAssignedWorkstation = await this.context.AssetRepository.GetFirstAssignedWorkstationTo(assetId.Value);
        // When the workstation differs, the old link is removed in both directions before the new
        // one is added. A null target leaves the asset with no workstation.
        if (assetAssignedWorkstation != assetWorkstationId)
        {
            if (assetAssignedWorkstation is not null)
            {
                await this.RemoveAssetRelation(assetId.Value, assetAssignedWorkstation.Value);
                await this.RemoveAssetRelation(assetAssignedWorkstation.Value, assetId.Value);
            }

            if (assetWorkstationId is not null)
            {
                await this.AddAssetRelation(assetId.Value, assetWorkstationId.Value);
            }
        }
    }



    /// <summary>
    /// Adds an enabled-by-default relation with a fresh id and commits immediately, unlike the
    /// asset relation helpers.
    /// </summary>
    private async Task AddCIRelation(Guid parentId, Guid childId, Guid relationTypeId)
    {
        CIRelation newRelation = new()
        {
            Id = Guid.NewGuid(),
            ParentCIId = parentId,
            ChildCIId = childId,
            RelationTypeId = relationTypeId
        };

        await this.context.CIRelationRepository.AddAsync(newRelation);
        await this.context.CommitAsync();
    }

    /// <summary>
    /// The parent asset id is passed in both parent positions of AddNewAssetRelation, matching the
    /// call in the asset assignment path.
    /// </summary>
    private async Task AddAssetRelation(Guid assetId, Guid parentAssetId)
    {
        await this.context.AssetRepository.AddNewAssetRelation(assetId, parentAssetId, parentAssetId, callingUserService.IdentityId);
    }

    /// <summary>
    /// The repository takes the parent first, so the arguments are passed in reverse of this
    /// method's parameter order.
    /// </summary>
    private async Task RemoveAssetRelation(Guid assetId, Guid parentAssetId)
    {
        await this.context.AssetRepository.RemoveAssetToAssetRelation(parentAssetId, assetId, callingUserService.IdentityId);
    }

    /// <summary>
    /// Rules run only when the repository reports changed rows. A person fires the assign event,
    /// and null fires the removed event.
    /// </summary>
    private async Task EditUsedBy(Guid assetId, Guid? personId)
    {
        if (await this.context.AssetRepository.EditUsedBy(assetId, personId, callingUserService?.IdentityId) != 0)
        {
            if (personId.HasValue)
            {
                var invoker = new RulesInvoker(EventType.AssignUsedByToAsset, new Asset() { Id = assetId }, this.context, this.serviceProvider);
                await invoker.Invoke();
            }
            else
            {
                var invoker = new RulesInvoker(EventType.RemovedUsedByFromAsset, new Asset() { Id = assetId }, this.context, this.serviceProvider);
                await invoker.Invoke();
            }
        }
    }

    /// <summary>
    /// Stores two separate in-use counts on the inventory: units with a used-by person and units
    /// related to another asset.
    /// </summary>
    private async Task UpdateInventoryLicenseState(Guid licenseInventoryId)
    {
        int quantityUsedBy = await context.AssetRepository.GetTotalLicenseInventoryAssetWithUsedBy(licenseInventoryId);
        int quantityAssigned = await context.AssetRepository.GetTotalLicenseInventoryAssetAssignedToOtherAsset(licenseInventoryId);

        await context.LicenseInventoryRepository.SetQuantityInUse(licenseInventoryId, quantityUsedBy, quantityAssigned);
    }

    /// <summary>
    /// An asset counts as assigned if it has a used-by person or is related to another asset.
    /// Otherwise the flag is cleared.
    /// </summary>
    private async Task SetAssetAssigned(Guid assetId)
    {
        if (await context.AssetRepository.IsUsedByAssigned(assetId))
        {
            await context.AssetRepository.SetAssetAssigned(assetId, true);
            return;
        }

        if (await context.AssetRepository.IsAssignedToOtherAsset(assetId))
        {
            await context.AssetRepository.SetAssetAssigned(assetId, true);
            return;
        }

        await context.AssetRepository.SetAssetAssigned(assetId, false);
    }

    /// <summary>
    /// Creates one license unit asset of the given type. The asset limit is checked first, and the
    /// limit message is passed through the localizer.
    /// </summary>
    private async Task<Asset> AddAsset(LicenseInventory inventory, Guid assetCITypeId)
    {
        bool isAssetLicenseValid = await this.CheckAssetLicense();

        if (!isAssetLicenseValid)
        {
            throw new Exception(localizer.GetString("License asset limit exceeded!"));
        }

        // The builder prepares an asset of the given type. The inventory's fields are copied onto
        // it before it is added.
        Asset? newAsset = await new AssetBuilder(context)
            .AddAssetType(assetCITypeId)
            .BuildAsync();

        newAsset.Name = inventory.Name;
        newAsset.OrganizationId = inventory.OrganizationId;
        newAsset.OrganizationalStructureId = inventory.OrganizationalStructureId;
        newAsset.LocationStructureId = inventory.LocationStructureId;
        newAsset.Location = inventory.Location;
        newAsset.InventoryNo = inventory.InventoryNo;
        newAsset.DistributorOrganizationId = inventory.DistributorOrganizationId;
        newAsset.ExpiryDate = inventory.ExpiryDate;
        newAsset.SupportDate = inventory.SupportDate;
        newAsset.PurchaseDate = inventory.PurchaseDate;
        newAsset.PurchaseInvoiceNo = inventory.InvoiceNo;
        newAsset.PurchaseNetValue = inventory.NetUnitPrice;
        newAsset.PurchaseVAT = inventory.PurchaseVAT;
        newAsset.PurchaseGrossValue = inventory.GrossUnitPrice;
        newAsset.Description = inventory.Description;

        // This link lets the repositories find the inventory's units for removal, assignment and
        // bulk updates.
        newAsset.LicenseInventoryId = inventory.Id;

        await new AssetRepositoryService(context, newAsset).AddAsync();

        return newAsset;
    }

    /// <summary>
    /// Same as the typed overload, but the type is the cached License type, falling back to
    /// Guid.Empty when that lookup returns null.
    /// </summary>
    private async Task<Asset> AddAsset(LicenseInventory inventory)
    {
        bool isAssetLicenseValid = await this.CheckAssetLicense();

        if (!isAssetLicenseValid)
        {
            throw new Exception(localizer.GetString("License asset limit exceeded!"));
        }

        Guid? assetCITypeId = await this.GetLicenseId();

        Asset? newAsset = await new AssetBuilder(context)
            .AddAssetType(assetCITypeId ?? Guid.Empty)
            .BuildAsync();

        newAsset.Name = inventory.Name;
        newAsset.OrganizationId = inventory.OrganizationId;
        newAsset.OrganizationalStructureId = inventory.OrganizationalStructureId;
        newAsset.LocationStructureId = inventory.LocationStructureId;
        newAsset.Location = inventory.Location;
        newAsset.InventoryNo = inventory.InventoryNo;
        newAsset.DistributorOrganizationId = inventory.DistributorOrganizationId;
        newAsset.ExpiryDate = inventory.ExpiryDate;
        newAsset.SupportDate = inventory.SupportDate;
        newAsset.PurchaseDate = inventory.PurchaseDate;
        newAsset.PurchaseInvoiceNo = inventory.InvoiceNo;
        newAsset.PurchaseNetValue = inventory.NetUnitPrice;
        newAsset.PurchaseVAT = inventory.PurchaseVAT;
        newAsset.PurchaseGrossValue = inventory.GrossUnitPrice;
        newAsset.Description = inventory.Description;

        newAsset.LicenseInventoryId = inventory.Id;

        await new AssetRepositoryService(context, newAsset).AddAsync();

        return newAsset;
    }

    /// <summary>
    /// Creates one CI for a unit, optionally tied to an asset. The CI limit check runs first and
    /// throws a localized error when exceeded.
    /// </summary>
    private async Task AddConfigurationItem(LicenseInventory inventory, Guid? assetId, Guid assetCITypeId)
    {
        bool isCILicenseValid = await this.CheckCILicense();

        if (!isCILicenseValid)
        {
            throw new Exception(localizer.GetString("License configuration item limit exceeded!"));
        }

        ConfigurationItem newCI = new()
        {
            Name = inventory.Name,
            AssetId = assetId,
            CITypeId = assetCITypeId,
            LicenseInventoryId = inventory.Id
        };

        await new ConfigurationItemRepositoryService(context, newCI).AddAsync();
    }

    /// <summary>
    /// Same as the typed overload, using the cached License type id.
    /// </summary>
    private async Task AddConfigurationItem(LicenseInventory inventory, Guid? assetId)
    {
        bool isCILicenseValid = await this.CheckCILicense();

        if (!isCILicenseValid)
        {
            throw new Exception(localizer.GetString("License configuration item limit exceeded!"));
        }

        Guid? assetCITypeId = await this.GetLicenseId();

        ConfigurationItem newCI = new()
        {
            Name = inventory.Name,
            AssetId = assetId,
            CITypeId = assetCITypeId.Value,
            LicenseInventoryId = inventory.Id
        };

        await new ConfigurationItemRepositoryService(context, newCI).AddAsync();
    }

    /// <summary>
    /// Creates one unit according to the mode the repository returns for the type.
    /// </summary>
    private async Task AddAssetCI(LicenseInventory i, Guid assetCITypeId)
    {
        int mode = await this.context.AssetCITypesRepository.GetAwailableForAssetCI(assetCITypeId);

        // Mode 0 creates only an asset, mode 1 only a CI, and mode 2 an asset plus a CI pointing
        // at it. Any other value creates nothing.
        if (mode == 0)
        {
            await this.AddAsset(i, assetCITypeId);
        }
        else if (mode == 1)
        {
            await this.AddConfigurationItem(i, null, assetCITypeId);
        }
        else if (mode == 2)
        {
            Asset asset = await this.AddAsset(i);
            await this.AddConfigurationItem(i, asset.Id, assetCITypeId);
        }
    }

    /// <summary>
    /// Same dispatch as the typed overload, using the cached License type. This is the overload
    /// used by the create and edit paths above.
    /// </summary>
    private async Task AddAssetCI(LicenseInventory i)
    {
        Guid? assetCITypeId = await this.GetLicenseId();

        int mode = await this.context.AssetCITypesRepository.GetAwailableForAssetCI(assetCITypeId.GetValueOrDefault());

        if (mode == 0)
        {
            await this.AddAsset(i);
        }
        else if (mode == 1)
        {
            await this.AddConfigurationItem(i, null);
        }
        else if (mode == 2)
        {
            Asset asset = await this.AddAsset(i);
            await this.AddConfigurationItem(i, asset.Id);
        }
    }

    /// <summary>
    /// Removes one unit: the CI tied to the asset first, when one exists, then the asset itself.
    /// </summary>
    private async Task RemoveAsset(Guid id)
    {
        Guid? ciId = await this.context.ConfigurationItemRepository.GetConfigurationItemIdByAssetId(id);

        if (ciId is not null)
        {
            await this.context.ConfigurationItemRepository.RemoveAsync(ciId.Value, callingUserService.UserId);
        }

        await this.context.AssetRepository.RemoveAsync(id, callingUserService.UserId, callingUserService.IdentityId);
    }

    /// <summary>
    /// Applies each submitted attribute value to the inventory. Values whose attribute id has no
    /// matching definition are ignored.
    /// </summary>
    private async Task MapAttributes(LicenseInventory inventory, List<Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> attributeValues)
    {
        // Definitions are loaded once with fixed numeric arguments and then matched by id for each
        // submitted value.
        var attributeDefinitions = (await context.AttributeDefinitionDAORepository.GetAllAsync(3, 55, new DataQuery())).Data;

        foreach (var attributeValue in attributeValues)
        {
            var attributeDefinition = attributeDefinitions.Where(x => x.Id == attributeValue.AttributeId).FirstOrDefault();
            if (attributeDefinition != null)
            {
                inventory.UpdateAttributeValue(attributeDefinition, attributeValue);
            }
        }
    }

    /// <summary>
    /// Asks the license calculator whether room exists for one more asset. Each unit creation calls
    /// this anew.
    /// </summary>
    private async Task<bool> CheckAssetLicense()
    {
        LicenseCalculator calc = new LicenseCalculator(context);

        return await calc.CheckAssetsLimitLicense(1);
    }

    /// <summary>
    /// Same check as CheckAssetLicense, for one more CI.
    /// </summary>
    private async Task<bool> CheckCILicense()
    {
        LicenseCalculator calc = new LicenseCalculator(context);

        return await calc.CheckCIsLimitLicense(1);
    }

    /// <summary>
    /// Thrown by both AssignLicenses overloads when the quantity limit is reached or no unassigned
    /// unit remains.
    /// </summary>
    public class LicenseAssignmentLimitReachedException : Exception
    {
        public LicenseAssignmentLimitReachedException()
        {

        }
    }

    /// <summary>
    /// Thrown by both Edit overloads when lowering the quantity would need more unassigned units
    /// than exist.
    /// </summary>
    public class LicenseQuantityUpdatingException : Exception
    {
        public LicenseQuantityUpdatingException()
        {

        }
    }
}
