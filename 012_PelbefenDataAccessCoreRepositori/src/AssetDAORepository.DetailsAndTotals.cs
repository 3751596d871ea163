/*
 * Reads single details of an asset and counts of assets through Entity Framework Core queries on
 * the shared context `_context`. Most methods filter the Asset set by id and project one column or
 * one navigation column, so only that value is loaded. Several Guid lookups turn a Guid.Empty
 * result into null, so callers need only a null check. The count methods apply the same kind of
 * filter and call CountAsync. Every query is awaited on its own, so no call order is required.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.DataAccess.Entities;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.AssetManagement.Assets.Asset, AssetEF>
    {
        /// <summary>
        /// Takes the AssetId of the agent linked to the asset. The AgentId != null filter keeps
        /// assets without an agent from matching, so the Agent navigation is present on every
        /// matched row.
        /// </summary>
        public async Task<Guid?> GetAgentAssetIdByAssetId(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id && x.AgentId != null)
                .Select(x => x.Agent.AssetId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same lookup as GetAgentAssetIdByAssetId, but global query filters configured on the
        /// context are switched off, so rows they would hide can still match.
        /// </summary>
        public async Task<Guid?> GetAgentAssetIdByAssetIdWithIgnoreQueryFilters(Guid id)
        {
            return await _context.Asset
                .IgnoreQueryFilters()
                .Where(x => x.Id == id && x.AgentId != null)
                .Select(x => x.Agent.AssetId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same filter as the agent asset lookup, projecting the agent's ITMAgentId instead.
        /// </summary>
        public async Task<int?> GetITMAgentIdByAssetId(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id && x.AgentId != null)
                .Select(x => x.Agent.ITMAgentId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Projects only the IPv4Address column; an unknown id gives null.
        /// </summary>
        public async Task<string> GetIPv4AddressByAssetId(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.IPv4Address)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetTeamViewerIdByAssetId(Guid id)
        {
            return await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.TeamViewerId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Among workstation assets with an agent used by this user, sorting by LastSeenDate and
        /// taking the last row picks the most recently seen one. For example, with assets last seen
        /// on two days, the AgentId of the later one is returned.
        /// </summary>
        public async Task<Guid?> GetLastSeenWorkstationAgentIdByUsedById(Guid usedById)
        {
            var agentId = await _context.Asset
                .Where(x => x.AssetType.SystemTypeCode == SystemAssetCITypeCode.Workstation && x.AgentId != null && x.UsedById == usedById)
                .OrderBy(x => x.LastSeenDate)
                .Select(x => x.AgentId).LastOrDefaultAsync();

            // An empty Guid result is reported as null.
            return agentId == default(Guid) ? null : agentId;
        }

        public async Task<Guid?> GetOrganizationalStructureIdByAssetId(Guid id)
        {
            Guid? organizationStructureId = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.OrganizationalStructureId)
                .FirstOrDefaultAsync();

            // A Guid.Empty value is reported as null in the same way as a missing row.
            return organizationStructureId == default(Guid) ? null : organizationStructureId;
        }

        public async Task<Guid?> GetLocationStructureIdByAssetId(Guid id)
        {
            Guid? locationStructureId = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.LocationStructureId)
                .FirstOrDefaultAsync();

            return locationStructureId == default(Guid) ? null : locationStructureId;
        }

        /// <summary>
        /// Gets manages by of location where asset is using refers to.
        /// </summary>
        public async Task<Guid?> GetAssetLocationStructureManagedById(Guid id)
        {
            // Reads ManagedById through the LocationStructure navigation in a single query.
            Guid? organizationalStructureId = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.LocationStructure.ManagedById)
                .FirstOrDefaultAsync();

            return organizationalStructureId == default(Guid) ? null : organizationalStructureId;
        }

        /// <summary>
        /// Gets manages group of location where asset is using refers to.
        /// </summary>
        public async Task<Guid?> GetAssetLocationStructureManagedByUserGroupId(Guid id)
        {
            Guid? userGroupId = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.LocationStructure.ManagedByUserGroupId)
                .FirstOrDefaultAsync();

            return userGroupId == default(Guid) ? null : userGroupId;
        }

        /// <summary>
        /// The license inventory id of the asset, with Guid.Empty mapped to null.
        /// </summary>
        public async Task<Guid?> GetAssetLicenseInventoryId(Guid id)
        {
            Guid? licenseInventoryId = await _context.Asset
                .Where(x => x.Id == id)
                .Select(x => x.LicenseInventoryId)
                .FirstOrDefaultAsync();

            return licenseInventoryId == default(Guid) ? null : licenseInventoryId ;
        }

        /// <summary>
        /// Uses the asset's history entries for the AssetLicense attribute, ordered by ModifiedAt,
        /// so the last entry is the newest change. OldValueId is the value before that change. With
        /// changes A to B and then B to C, the result is B.
        /// </summary>
        public async Task<Guid?> GetLastOldAssetLicenseId(Guid id)
        {
            var oldValueId = await _context.AssetHistory
                .Where(x =>
                    x.AssetId == id &&
                    x.AttributeDefinition.SystemAttributeCode == SystemAttributeCode.AssetLicense
                )
                .OrderBy(x => x.ModifiedAt)
                .Select(x => x.OldValueId)
                .LastOrDefaultAsync();

            return oldValueId == default(Guid) ? null : oldValueId;
        }

        /// <summary>
        /// A relation can link the asset in either direction, so both cases are tested and the
        /// Select returns the other end. For example, relation (AssetId X, ParentAssetId W) with W
        /// a workstation gives W when called with X. No ordering is applied, so when there are
        /// several matches the database decides which one comes first.
        /// </summary>
        public async Task<Guid?> GetFirstAssignedWorkstationTo(Guid assetId)
        {
            return await _context.AssetRelation
                .Where(x =>
                    x.AssetId != null && x.ParentAssetId != null &&
                    (
                        (x.AssetId == assetId && x.ParentAsset.AssetType.SystemTypeCode == SystemAssetCITypeCode.Workstation) ||
                        (x.ParentAssetId == assetId && x.Asset.AssetType.SystemTypeCode == SystemAssetCITypeCode.Workstation)
                    )
                )
                .Select(x => x.AssetId == assetId ? x.ParentAssetId : x.AssetId)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Finds a license-type asset in the given inventory whose Assigned flag is false. The
        /// result is a non-nullable Guid, so no match gives Guid.Empty, which is then turned into
        /// null.
        /// </summary>
        public async Task<Guid?> GetFirstNotAssignedLicenseAssetId(Guid licenseInventoryId)
        {
            Guid assetId = await _context.Asset
                .Where(x =>
                x.AssetType.SystemTypeCode == SystemAssetCITypeCode.License
                && x.LicenseInventoryId == licenseInventoryId
                && !x.Assigned
                )
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            return assetId == default(Guid) ? null : assetId;
        }

        /// <summary>
        /// Simple projection of Distributor; an unknown id gives null. The Model, Vendor and
        /// SerialNo lookups below follow the same pattern.
        /// </summary>
        public async Task<string> GetAssetDistributor(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.Distributor)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetAssetModel(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.Model)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetAssetVendor(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.Vendor)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetAssetSerialNo(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.SerialNo)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Reads FullPathName through the OrganizationalStructure navigation inside the query, so
        /// an asset without a structure yields null rather than a loaded entity.
        /// </summary>
        public async Task<string> GetAssetOrganizationalStructureFullPath(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.OrganizationalStructure.FullPathName)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetAssetLocationStructureFullPath(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.LocationStructure.FullPathName)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Reads the domain controller's Name through the navigation in the same way as the
        /// structure paths.
        /// </summary>
        public async Task<string> GetAssetDomainControllerName(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.DomainController.Name)
                .FirstOrDefaultAsync();
        }

        public async Task<string> GetAssetDomainControllerAddress(Guid assetId)
        {
            return await _context.Asset
                .Where(x => x.Id == assetId)
                .Select(x => x.DomainController.DomainControllerAddress)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Counts every asset without an agent, with no organization or type filter.
        /// </summary>
        public async Task<int> GetTotalNonAgentAssets()
        {
            return await _context.Asset.Where(x => x.AgentId == null).CountAsync();
        }

        /// <summary>
        /// Counts assets that match both the type and the organization.
        /// </summary>
        public async Task<int> GetTotalAssetsForTypeAndOrganization(Guid assetTypeId, Guid organizationId)
        {
            return await _context.Asset
                .Where(x => x.AssetTypeId == assetTypeId && x.OrganizationId == organizationId)
                .CountAsync();
        }

        /// <summary>
        /// The explicit LicenseInventoryId != null check makes a null argument match nothing, so it
        /// gives 0 instead of counting assets with no inventory. Liquidated assets are excluded.
        /// </summary>
        public async Task<int> GetTotalLicenseInventoryAsset(Guid? licenseInventoryId)
        {
            return await _context.Asset.Where(x => x.LicenseInventoryId != null
            && x.LicenseInventoryId == licenseInventoryId
            && x.LiquidatedDate == null).CountAsync();
        }
        
        /// <summary>
        /// Same count as GetTotalLicenseInventoryAsset, limited to assets that have a UsedById.
        /// </summary>
        public async Task<int> GetTotalLicenseInventoryAssetWithUsedBy(Guid? licenseInventoryId)
        {
            return await _context.Asset.Where(x => x.LicenseInventoryId != null
            && x.LicenseInventoryId == licenseInventoryId
            && x.LiquidatedDate == null
            && x.UsedById != null).CountAsync();
        }

        /// <summary>
        /// Counts relations whose child or parent asset belongs to the inventory. Because
        /// &amp;&amp; binds tighter than ||, each side is checked as a pair, and a relation with
        /// both ends in the inventory is counted once.
        /// </summary>
        public async Task<int> GetTotalLicenseInventoryAssetAssignedToOtherAsset(Guid? licenseInventoryId)
        {
            return await _context.AssetRelation
                .Where(x => x.AssetId != null && x.ParentAssetId != null &&
                (
                    x.Asset.LicenseInventoryId != null && x.Asset.LicenseInventoryId == licenseInventoryId ||
                    x.ParentAsset.LicenseInventoryId != null && x.ParentAsset.LicenseInventoryId == licenseInventoryId
                ))
                .CountAsync();
        }

        /// <summary>
        /// Reads a property by name through reflection. propName must name a public instance
        /// property on the runtime type of src.
        /// </summary>
        private static object GetPropValue(object src, string propName)
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }
    }
}
