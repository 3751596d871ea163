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
    }
}
