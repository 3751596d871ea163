/*
 * Reads and changes asset rows through an Entity Framework context shared with the base CRUD
 * repository, and writes a history row for most single-field edits. Most field editors follow one
 * pattern: load the tracked asset by id, keep the old value, assign the new value and UpdateDate,
 * then save. Only when that save reports affected rows do they look up display names for the old
 * and new values and add an AssetHistory entry in a second save. Confirmation and usage edits
 * share state on the asset: EditUsedBy clears the confirmation fields and records OldUsedById, and
 * EditConfirmReturnAsset requires that value. Some methods only change tracked entities and leave
 * saving to the caller, while the display-value methods update the database directly without
 * tracking.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        #region Constants

        /// <summary>
        /// Private key strings, reachable only from this class and its other partial declarations.
        /// </summary>
        private const string USED_BY_FULL_NAME_ATTRIBUTE_NAME = "UsedBy.FullName";
        private const string RECEIPT_CONFIRMATION_BY_FULL_NAME_ATTRIBUTE_NAME = "ReceiptConfirmationBy.FullName";
        private const string RECEIPT_CONFIRMATION_DATE = "ReceiptConfirmationDate";
        private const string RETURN_CONFIRMATION_BY_FULL_NAME_ATTRIBUTE_NAME = "ReturnConfirmationBy.FullName";
        private const string RETURN_CONFIRMATION_DATE = "ReturnConfirmationDate";
        private const string MANAGED_BY_FULL_NAME_ATTRIBUTE_NAME = "ManagedBy.FullName";
        private const string ASSET_TYPE_ATTRIBUTE_NAME = "AssetTypeId";
        private const string MY_ORGANIZATIONAL_STRUCTURE_FILTER = "MyOrganizationalStructure";
        private const string MY_LOCATION_STRUCTURE_FILTER = "MyLocationStructure";
        private const string ORGANIZATION_TYPE_ID = "OrganizationTypeId";
        private const string MY_ASSETS_FILTER = "MyAssets";
        private const string MEMBER_VALUE = "MEMBER";
        private const string MANAGER_VALUE = "MANAGER";
        private const string ASSIGNEE_VALUE = "ASSIGNEE";

        /// <summary>
        /// Public key strings, visible to code outside the class as well.
        /// </summary>
        public const string HORIZON_FILTER = "HorizonFilter";
        public const string ATTRIBUTES = "Attributes";
        public const string ORGANIZATIONAL_STRUCTURES = "OrganizationalStructures";
        public const string ORGANIZATIONAL_STRUCTURE_ID = "OrganizationalStructureId";
        public const string ORGANIZATIONAL_STRUCTURE_LEVEL_FILTER = "OrganizationalStructureLevel";
        public const string LOCATION_STRUCTURE_ID = "LocationStructureId";
        public const string ALL_USERACCOUNTS = "AllUserAccounts";
        public const string ALLOWED_USERACCOUNTS = "AllowedUserAccounts";
        public const string DISALLOWED_USERACCOUNTS = "DisAllowedUserAccounts";
        public const string GUARANTORS = "Guarantors";
        public const string LICENSE_NAME = "LicenseName";
        #endregion
        /// <summary>
        /// Both dependencies are handed to the base repository unchanged.
        /// </summary>
        public AssetDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }


        /// <summary>
        /// Supplies the set that the base class and every FindAsync lookup in this class go
        /// through.
        /// </summary>
        protected override DbSet<AssetEF> GetEntityRepository()
        {
            return _context.Asset;
        }

        public async Task<Guid?> GetFirstId()
        {
            // No ordering is applied, so which asset's id comes back is whatever row the database
            // yields first.
            var result = await _context.Asset.Select(x => x.Id).FirstOrDefaultAsync();
            // With no rows FirstOrDefaultAsync gives default(Guid), which is returned as null so
            // callers can test HasValue.
            return result != default(Guid) ? result : null;
        }

        public override Task AddAsync(Asset dao)
        {
            var efrecord = this.mapper.Map<AssetEF>(dao);
            // The mapped entity is only tracked as Added; it reaches the database when the caller
            // saves the context.
            return GetEntityRepository().AddAsync(efrecord).AsTask();
        }

        public override async Task EditAsync(Asset dao)
        {
            var assetEF = await GetEntityRepository().FindAsync(dao.Id);
            // FindAsync returns the tracked instance, so mapping the dao onto that same object
            // lets the change tracker see which properties changed.
            await MapOntoTrackedAsync(assetEF, () => mapper.Map(dao, assetEF));
        }

        public async Task<int> EditLocationStructure(Guid assetId, Guid? locStructureId, Guid? callingIdentityId)
        {
            // Stays 0 when the first save affects no rows, in which case no history row is written
            // either.
            int result = 0;
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            // Kept before overwriting so the history row can show both the old and the new side.
            Guid? oldLocStructureId = assetEF.LocationStructureId;
            assetEF.LocationStructureId = locStructureId;
            assetEF.UpdateDate = DateTime.UtcNow;
            // This save commits every change pending on the shared context, including ones left by
            // the WithoutCommit or asset-type methods, not just this asset.
            if (await _context.SaveChangesAsync() != default)
            {
                string oldLocStructureName = string.Empty;
                if (oldLocStructureId.HasValue)
                {
                    // Names are looked up only for non-null ids; a null side is recorded with an
                    // empty name.
                    oldLocStructureName = await QueryLocationStructureName(oldLocStructureId.Value);
                }

                string newLocStructureName = string.Empty;
                if (locStructureId.HasValue)
                {
                    newLocStructureName = await QueryLocationStructureName(locStructureId.Value);
                }
                //for traceability
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetLocationStructure);
                // For example, moving from structure X to none records X and its name as the old
                // side and null with an empty name as the new side, as an Update by
                // callingIdentityId.
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   oldLocStructureId, oldLocStructureName, locStructureId, newLocStructureName,
                   AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                // The second save commits the history row; its count, not the first save's, is
                // what the method returns.
                result = await _context.SaveChangesAsync();
            }

            return result;
        }

        /// <summary>
        /// Same two-save flow as EditLocationStructure, applied to OrganizationalStructureId and
        /// the organizational structure attribute.
        /// </summary>
        public async Task<int> EditOrganizationalStructure(Guid assetId, Guid? orgStructureId, Guid? callingIdentityId)
        {
            int result = 0;
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            Guid? oldOrgStructureId = assetEF.OrganizationalStructureId;
            assetEF.OrganizationalStructureId = orgStructureId;
            assetEF.UpdateDate = DateTime.UtcNow;
            // As above, history is written only after this save reports affected rows.
            if (await _context.SaveChangesAsync() != default)
            {
                string oldOrgStructureName = string.Empty;
                if (oldOrgStructureId.HasValue)
                {
                    oldOrgStructureName = await QueryOrganizationalStructureName(oldOrgStructureId.Value);
                }

                string newOrgStructureName = string.Empty;
                if (orgStructureId.HasValue)
                {
                    newOrgStructureName = await QueryOrganizationalStructureName(orgStructureId.Value);
                }
                //for traceability
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetOrganizationalStructure);
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   oldOrgStructureId, oldOrgStructureName, orgStructureId, newOrgStructureName,
                   AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                result = await _context.SaveChangesAsync();
            }

            return result;
        }

        /// <summary>
        /// Same two-save flow for OrganizationId, with names from QueryOrganizationName.
        /// </summary>
        public async Task<int> EditOrganization(Guid assetId, Guid? orgId, Guid? callingIdentityId)
        {
            int result = 0;
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            Guid? oldOrgId = assetEF.OrganizationId;
            assetEF.OrganizationId = orgId;
            assetEF.UpdateDate = DateTime.UtcNow;
            if (await _context.SaveChangesAsync() != default)
            {
                string oldOrgName = string.Empty;
                if (oldOrgId.HasValue)
                {
                    oldOrgName = await QueryOrganizationName(oldOrgId.Value);
                }

                string newOrgName = string.Empty;
                if (orgId.HasValue)
                {
                    newOrgName = await QueryOrganizationName(orgId.Value);
                }
                //for traceability
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetOrganization);
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   oldOrgId, oldOrgName, orgId, newOrgName,
                   AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                result = await _context.SaveChangesAsync();
            }

            return result;
        }

        /// <summary>
        /// Only changes the tracked entity: no save, no UpdateDate and no history, so the new type
        /// reaches the database on the caller's next SaveChangesAsync.
        /// </summary>
        public async Task EditAssetTypeAsync(Guid assetId, Guid assetTypeId)
        {
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            assetEF.AssetTypeId = assetTypeId;

        }

        public async Task<int> EditConfirmReceiptAsset(Guid assetId, Guid? PersonId, Guid? callingIdentityId)
        {
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            assetEF.ReceiptConfirmationById = PersonId;
            assetEF.ReceiptConfirmationDate = DateTime.UtcNow;
            // Clearing the return fields means a new receipt confirmation replaces any earlier
            // return confirmation.
            assetEF.ReturnConfirmationById = null;
            assetEF.ReturnConfirmationDate = null;

            // The old side of this history is always empty, because the previous confirmer is
            // never read.
            string oldReceiptFullName = string.Empty;

            string newReceiptFullName = string.Empty;

            if (PersonId.HasValue)
            {
                newReceiptFullName = await QueryGetPersonFullName(PersonId.Value);
            }

            //for traceability
            Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetReceiptConfirmationBy);
            // Null is passed as the old id, so the history shows only the new confirmer.
            AssetHistoryEF assetHistoryEF
                = PrepareAssetHistory(assetId, attributeId,
               null, oldReceiptFullName, PersonId, newReceiptFullName,
               AttributeChangeType.Update, callingIdentityId);
            await _context.AssetHistory.AddAsync(assetHistoryEF);

            // Unlike the two-save editors, one save commits the asset change and the history row
            // together, and UpdateDate is left unchanged.
            return await _context.SaveChangesAsync();

        }

        public async Task<int> EditConfirmReturnAsset(Guid assetId, Guid? PersonId, Guid? callingIdentityId)
        {
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            // A return can be confirmed only once EditUsedBy has released the asset: UsedById must
            // be null and OldUsedById set. Otherwise the method returns 0 without changing or
            // saving anything.
            if (assetEF.UsedById != null || assetEF.OldUsedById == null)
            {
                return 0;
            }
            // The receipt fields are not cleared here, so both confirmations can be set after this
            // call.
            assetEF.ReturnConfirmationById = PersonId;
            assetEF.ReturnConfirmationDate = DateTime.UtcNow;

            string oldReceiptFullName = string.Empty;

            string newReceiptFullName = string.Empty;

            if (PersonId.HasValue)
            {
                newReceiptFullName = await QueryGetPersonFullName(PersonId.Value);
            }

            //for traceability
            Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetReturnConfirmationBy);
            AssetHistoryEF assetHistoryEF
                = PrepareAssetHistory(assetId, attributeId,
               null, oldReceiptFullName, PersonId, newReceiptFullName,
               AttributeChangeType.Update, callingIdentityId);
            await _context.AssetHistory.AddAsync(assetHistoryEF);

            // Single save for the asset and its history row together.
            return await _context.SaveChangesAsync();
        }

        public async Task<int> EditUsedBy(Guid assetId, Guid? usedById, Guid? callingIdentityId)
        {
            int result = 0;
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            // Assigning the current user again returns 0 with no save and no history.
            if (assetEF.UsedById == usedById)
            {
                return result;
            }
            Guid? oldUsedById = assetEF.UsedById;
            assetEF.UsedById = usedById;
            assetEF.UpdateDate = DateTime.UtcNow;
            // The assignment date follows the new user: now when one is set, null when the asset
            // is released.
            assetEF.UsedByAssignmentDate = (usedById != null) ? DateTime.UtcNow : null;
            // Every change of user resets both confirmations and stores the previous user in
            // OldUsedById, which EditConfirmReturnAsset checks. For example, releasing user A
            // leaves UsedById null and OldUsedById A, so a return can then be confirmed; assigning
            // B afterwards sets OldUsedById to null.
            if (oldUsedById != usedById)
            {
                assetEF.ReceiptConfirmationById = null;
                assetEF.ReceiptConfirmationDate = null;
                assetEF.ReturnConfirmationById = null;
                assetEF.ReturnConfirmationDate = null;
                assetEF.OldUsedById = oldUsedById;
            }
            // History is written only when the asset update was saved, using the full names of the
            // previous and new users.
            if (await _context.SaveChangesAsync() != default)
            {
                string oldUsedByFullName = string.Empty;
                if (oldUsedById.HasValue)
                {
                    oldUsedByFullName = await QueryGetPersonFullName(oldUsedById.Value);
                }

                string newUsedByFullName = string.Empty;
                if (usedById.HasValue)
                {
                    newUsedByFullName = await QueryGetPersonFullName(usedById.Value);
                }
                //for traceability
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetUsedBy);
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   oldUsedById, oldUsedByFullName, usedById, newUsedByFullName,
                   AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                result = await _context.SaveChangesAsync();
            }

            return result;
        }

        public async Task<int> EditManagedBy(Guid assetId, Guid? managedById, Guid? callingIdentityId)
        {
            int result = 0;
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            // Same two-save flow for ManagedById; unlike EditUsedBy, confirmations are not touched
            // and assigning the same manager still saves.
            Guid? oldManagedById = assetEF.ManagedById;
            assetEF.ManagedById = managedById;
            assetEF.UpdateDate = DateTime.UtcNow;
            if (await _context.SaveChangesAsync() != default)
            {
                string oldManagedByFullName = string.Empty;
                if (oldManagedById.HasValue)
                {
                    oldManagedByFullName = await QueryGetPersonFullName(oldManagedById.Value);
                }

                string newManagedByFullName = string.Empty;
                if (managedById.HasValue)
                {
                    newManagedByFullName = await QueryGetPersonFullName(managedById.Value);
                }
                //for traceability
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetManagedBy);
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   oldManagedById, oldManagedByFullName, managedById, newManagedByFullName,
                   AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                result = await _context.SaveChangesAsync();
            }

            return result;
        }

        public async Task<int> EditAssetAttributeValue(Guid assetId, Guid? attributeId, bool bitValue)
        {
            // Finds the value row for this asset and definition; if several match, only the first
            // is updated.
            var currentEntity = _context.AssetAttributeValue
                .Where(x => x.ParentId == assetId && x.DefinitionId == attributeId)
                .FirstOrDefault();
            if (currentEntity != null)
            {
                currentEntity.BitValue = bitValue;
                // StringValue mirrors the bool through bool.ToString, giving "True" or "False".
                currentEntity.StringValue = bitValue.ToString();
            }
            else
            {
                // When no row exists, a new one is added under the context's DralaDexId;
                // attributeId must then have a value, because .Value is read.
                await _context.AssetAttributeValue.AddAsync(
                    new AttributeValueEF<AssetEF>
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = _context.DralaDexId,
                        ParentId = assetId,
                        DefinitionId = attributeId.Value,
                        BitValue = bitValue,
                        StringValue = bitValue.ToString(),
                    }
                );
            }
            // No history row is written for attribute values.
            return await _context.SaveChangesAsync();
        }

        public async Task<int> MarkAsArchived(Guid assetId, Guid personId, Guid identityId)
        {
            int result = 0;
            var dao = await GetEntityRepository().FindAsync(assetId);
            // Archiving stamps the date and the person but does not set UpdateDate.
            dao.ArchivingDate = DateTime.UtcNow;
            dao.ArchivingById = personId;
            if (await _context.SaveChangesAsync() != default)
            {
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetArchivingBy);

                // Holds the full name returned for personId, which becomes the history's new
                // display value.
                var datetimeNewValue = await QueryGetPersonFullName(personId);

                // Recorded as a Create with no old id or name, using identityId as the acting
                // identity.
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   null, null, personId, datetimeNewValue,
                   AttributeChangeType.Create, identityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                result = await _context.SaveChangesAsync();
            }

            return result;
        }

        public async Task EditLastPhysicalInventoryWithoutCommit(Guid assetId, Guid inventoryId)
        {
            var dao = await GetEntityRepository().FindAsync(assetId);
            // Changes the tracked asset only; the caller must save the context, and no history or
            // UpdateDate is written.
            dao.LastPhysicalInventoryId = inventoryId;
        }

        public async Task<int> EditLocation(Guid assetId, string location, Guid? callingIdentityId)
        {
            int result = 0;
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            // Location is free text, so the history carries null ids and puts the old and new text
            // in the name slots without any lookup.
            string oldLocation = assetEF.Location;
            assetEF.Location = location;
            assetEF.UpdateDate = DateTime.UtcNow;
            if (await _context.SaveChangesAsync() != default)
            {
                //for traceability
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetLocation);
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   null, oldLocation, null, location,
                   AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                result = await _context.SaveChangesAsync();
            }

            return result;
        }

        public async Task<int> EditCostCenter(Guid assetId, string costCenter, Guid? callingIdentityId)
        {
            int result = 0;
            var assetEF = await GetEntityRepository().FindAsync(assetId);
            // Same flow as EditLocation, applied to the CostCenter text.
            string oldCostCenter = assetEF.CostCenter;
            assetEF.CostCenter = costCenter;
            assetEF.UpdateDate = DateTime.UtcNow;
            if (await _context.SaveChangesAsync() != default)
            {
                //for traceability
                Guid? attributeId = await QueryAttributeDefinitionId(SystemAttributeCode.AssetCostCenter);
                AssetHistoryEF assetHistoryEF
                    = PrepareAssetHistory(assetId, attributeId,
                   null, oldCostCenter, null, costCenter,
                   AttributeChangeType.Update, callingIdentityId);
                await _context.AssetHistory.AddAsync(assetHistoryEF);
                result = await _context.SaveChangesAsync();
            }

            return result;
        }


        public  async Task<int> EditDisplayValue(Guid assetId, string v)
        {
            // ExecuteUpdateAsync issues one UPDATE in the database without loading or tracking the
            // entity, and returns the rows affected: 1 for an existing id, 0 otherwise. It sets
            // neither UpdateDate nor history, and Asset instances already tracked by this context
            // keep their old DisplayValue.
            return await _context.Asset
        .Where(x => x.Id == assetId)
        .ExecuteUpdateAsync(x => x
        .SetProperty(p => p.DisplayValue, v));
        }
   

        public async Task<int> ResetDisplayValueToDefault()
        {
            // Sets DisplayValue to null on every asset row in a single UPDATE with no filter,
            // returning the number of rows affected.
            return await _context.Asset.ExecuteUpdateAsync(
                x => x
                .SetProperty(p => p.DisplayValue, _ => null)
                );
        }
    }
}
