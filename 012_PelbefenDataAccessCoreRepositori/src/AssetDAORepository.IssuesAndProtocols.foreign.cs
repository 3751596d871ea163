using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System.Linq.Expressions;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AssetDAORepository : CRUDDAORepository<Asset, AssetEF>
    {
        #endregion

        #region additional

        public AssetCITypeDto GetAssetCIType(Guid ciTypeId)
        {
            var query = (from at in _context.AssetCIType
                         where at.Id == ciTypeId
                         select new AssetCITypeDto
                         {
                             Id = at.Id,
                             Name = at.Name,
                             Description = at.Description,
                         });

            AssetCITypeDto typeResult = query.FirstOrDefault() as AssetCITypeDto;
            return typeResult;
        }
        #endregion

        #region Issues
        public async Task<List<AssetIssueDto>> GetAssetIssues(Guid assetId)
        {
            // The rows are loaded before projecting, so the Issue navigation and the date
            // formatting run in memory.
            return _context.AssetIssue
                .Where(x => x.AssetId == assetId && !x.Archived)
                .ToList()
                .Select(p => new AssetIssueDto
                {
                    Id = p.Id,
                    IssueId = p.Id,
                    Name = p.Issue.Name,
                    Description = p.Issue.Description,
                    IssueDate = p.Issue.Date.ToString("dd.MM.yyyy")
                })
                .OrderByDescending(x => x.IssueDate)
                .ToList();
        }

        #endregion
        #region Protocols

        /// <summary>
        /// Loads the protocols for the given IDs in a single query.
        /// </summary>
        public async Task<List<AssetProtocolDto>> GetProtocolsForAssets(List<Guid> issueIds)
        {
            // An empty ID list returns straight away, without querying the database.
            if (issueIds.Count == 0) return new List<AssetProtocolDto>();

            var entities = await _context.AssetIssue
                .Where(x => issueIds.Contains(x.Id))
                .ToListAsync();

            // The category is looked up once, and its name is used as the protocol type for every
            // entry; it is null when the category does not exist.
            var type = await _context.IssueCategory.Where(x => x.Code == "ProtokollType").FirstOrDefaultAsync();

            return entities.Select(p => new AssetProtocolDto
            {
                Id = p.Id,
                IssueId = p.IssueId,
                AssetId = p.AssetId,
                Name = p.IssueId != null ? p.Issue?.Name : null,
                ProtocolType = type != null ? type.Name : null,
                Description = p.IssueId != null ? p.Issue?.Description : null,
                IssueDate = p.Issue.Date.ToString("dd.MM.yyyy"),
            }).ToList();
        }
        public async Task<List<Guid>> GetSupervisedAssetIds(List<Guid> typeIds, List<Guid> organizationIds)
        {
            var allTypes = new List<Guid>();

            // Only ancestors are collected; the supplied type IDs themselves are not added to
            // allTypes.
            foreach (var typeId in typeIds)
                await GetParentHierarchy(typeId); // walk up

            // The recursion stops at a type with no parent, so it relies on the type hierarchy
            // having no cycles. It runs one query per level.
            async Task GetParentHierarchy(Guid assetTypeId)
            {
                var parentId = await _context.AssetCIType
                    .Where(x => x.Id == assetTypeId && x.ParentId != null)
                    .Select(x => x.ParentId)
                    .FirstOrDefaultAsync();
                if (parentId.HasValue)
                {
                    allTypes.Add(parentId.Value);
                    await GetParentHierarchy(parentId.Value);
                }
            }

            // Returns live assets of the given organisations whose type is one of the collected
            // ancestors. If no type has a parent, the result is empty.
            var result = _context.Asset
                .Where(x =>
                    x.OrganizationId != null &&
                    x.ArchivingById == null &&
                    x.LiquidatedById == null &&
                    organizationIds.Contains(x.OrganizationId.Value) &&
                    x.AssetCITypeId != null && allTypes.Contains(x.AssetCITypeId.Value)
                )
                .Select(x => x.Id);

            return await result.ToListAsync();
        }

        /// <summary>
        /// Loads a single person by ID.
        /// </summary>
        public async Task<PersonProtocolDto> GetProtocolPerson(Guid personId)
        {
            // Returns null when no person has this ID.
            return await _context.Person
                .AsNoTracking()
                .Where(p => p.Id == personId)
                .Select(p => new PersonProtocolDto
                {
                    Id = p.Id,
                    DisplayValue = p.DisplayValue,
                    FirstName = p.FirstName,
                    LastName = p.LastName,
                })
                .SingleOrDefaultAsync();
        }
        }
    }
