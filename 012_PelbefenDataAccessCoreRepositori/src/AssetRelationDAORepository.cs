using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for asset links, where one row ties an asset to a document, organization, structure,
/// file or parent asset.
/// </summary>
public class AssetRelationDAORepository
    : CRUDDAORepository<AssetRelation, AssetRelationEF>
{
    public AssetRelationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<AssetRelationEF> GetEntityRepository()
    {
        return _context.AssetRelation;
    }

    public bool ExistsIssueDocumentRelation(Guid assetId, Guid documentId)
    {
        // Matches on asset and document only, so a relation of any context counts.
        return _context.AssetRelation.Any(x => x.AssetId == assetId && x.DocumentId == documentId);
    }

    public bool ExistsIssueOrganizationRelation(Guid assetId, Guid organizationId)
    {
        return _context.AssetRelation.Any(x => x.AssetId == assetId && x.OrganizationId == organizationId);
    }

    /// <summary>
    /// Checks if an asset-to-asset relation already exists.
    /// </summary>
    public async Task<bool> ExistsAssetToAssetRelation(Guid parentAssetId, Guid assetId)
    {
        return await _context.AssetRelation.AnyAsync(x =>
            x.ParentAssetId == parentAssetId && x.AssetId == assetId);
    }

    /// <summary>
    /// Checks if an asset-to-license-asset relation already exists.
    /// Looks for an asset linked to a License Inventory via Asset.LicenseInventoryId.
    /// </summary>
    public async Task<bool> ExistsAssetToLicenseAssetRelation(Guid parentAssetId, Guid licenseInventoryId)
    {
        // A relation with no linked asset, or an asset without a license inventory, never matches.
        return await _context.AssetRelation.AnyAsync(x =>
            x.ParentAssetId == parentAssetId && x.Asset!.LicenseInventoryId.HasValue &&
            x.Asset.LicenseInventoryId == licenseInventoryId);
    }

    public Task<DataAccessResult<AssetRelation>> GetAssetDocumentRelation(Guid assetId, Guid documentId)
    {
        return GetAllAsync(_context.AssetRelation.Where(x => x.AssetId == assetId && x.DocumentId == documentId), new DataQuery());
    }

    public Task<DataAccessResult<AssetRelation>> GetAllAssetDocumentRelation(Guid documentId)
    {
        return GetAllAsync(_context.AssetRelation.Where(x => x.DocumentId == documentId), new DataQuery());
    }

    public Task<DataAccessResult<AssetRelation>> GetAssetOrganizationRelation(Guid assetId, Guid organizationId, Guid relationContext)
    {
        // Joins through the relation context, so a relation with no context row is excluded rather
        // than matched.
        return GetAllAsync(_context.AssetRelation.Where(x => x.AssetId == assetId && x.OrganizationId == organizationId
        && x.AssetRelationContext!.SystemCode == relationContext), new DataQuery());
    }

    public Task<DataAccessResult<AssetRelation>> GetAssetFileAttachmentRelation(Guid assetId, Guid fileId)
    {
        return GetAllAsync(_context.AssetRelation.Where(x => x.AssetId == assetId && x.FileAttachmentId == fileId), new DataQuery());
    }

    public Task<DataAccessResult<AssetRelation>> GetAssetOrganizationalStructureRelations(Guid asssetId, DataQuery? dataQuery = null)
    {
        // Only rows that point to an organizational structure are returned; a null query falls
        // back to a default DataQuery.
        return GetAllAsync(_context.AssetRelation.Where(x => x.AssetId == asssetId && x.OrganizationalStructureId != null), dataQuery ?? new DataQuery());
    }

    public Task<DataAccessResult<AssetRelation>> GetAssetFileAttachmentRelationList(Guid assetId)
    {
        return GetAllAsync(_context.AssetRelation.Where(x => x.AssetId == assetId && x.FileAttachmentId != null), new DataQuery());
    }

    /// <summary>
    /// Retrieves all guarantor relations (organizations) linked to a specific asset.
    /// Uses the AssetOrganization relation context with system code Guarantor.
    /// </summary>
    public Task<DataAccessResult<AssetRelation>> GetAssetGuarantorRelationList(Guid assetId)
    {
        // Each row must have both an organization and the Guarantor context; other organization
        // links of the same asset are left out.
        return GetAllAsync(_context.AssetRelation.Where(x =>
            x.AssetId == assetId &&
            x.OrganizationId != null &&
            x.AssetRelationContext!.SystemCode == OrganizationRelationContextCode.Guarantor), new DataQuery());
    }

    /// <summary>
    /// Retrieves all organizations acting as guarantors for a specific asset.
    /// Returns a flat list of Organization entities based on AssetOrganization relations
    /// with the Guarantor relation context.
    /// </summary>
    public async Task<List<Domain.Entities.Organizations.Organization>> GetAssetGuarantors(Guid assetId)
    {
        // Projects only Id and Name, so the other members of the returned organizations stay at
        // their defaults.
        return await _context.AssetRelation
            .Where(x => x.AssetId == assetId &&
                        x.OrganizationId != null &&
                        x.AssetRelationContext!.SystemCode == OrganizationRelationContextCode.Guarantor)
            .Select(x => new Domain.Entities.Organizations.Organization
            {
                Id = x.Organization!.Id,
                Name = x.Organization.Name
            })
            .ToListAsync();
    }

    /// <summary>
    /// Retrieves IDs of assets related to a given asset as child (assets that have this asset as parent).
    /// </summary>
    public async Task<List<Guid>> GetRelatedAssetIdsAsChild(Guid parentId)
    {
        // Rows without an asset are skipped, which keeps the Value unwrap from failing; duplicate
        // relations yield duplicate ids.
        return await _context.AssetRelation
            .Where(x => x.ParentAssetId == parentId && x.AssetId != null)
            .Select(x => x.AssetId!.Value)
            .ToListAsync();
    }

    /// <summary>
    /// Retrieves IDs of assets related to a given asset as parent (assets that this asset belongs to).
    /// </summary>
    public async Task<List<Guid>> GetRelatedAssetIdsAsParent(Guid childId)
    {
        // Rows without a parent are skipped before the unwrap; an asset with no parents gives an
        // empty list.
        return await _context.AssetRelation
            .Where(x => x.AssetId == childId && x.ParentAssetId != null)
            .Select(x => x.ParentAssetId!.Value)
            .ToListAsync();
    }
}
