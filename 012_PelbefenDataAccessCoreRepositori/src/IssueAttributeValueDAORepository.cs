/*
 * Reads the attribute values attached to issues, where each row ties an issue (ParentId) to an
 * attribute definition (DefinitionId). The list reads build a filtered query with the needed
 * navigations included and pass it to the base GetAllAsync with a default DataQuery. The
 * single-value read maps the entity itself through AutoMapper.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
using Pelbefen.Utilities.Extensions;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueAttributeValueDAORepository : CRUDDAORepository<IssueAttributeValue, AttributeValueEF<IssueEF>>
    {
        public IssueAttributeValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AttributeValueEF<IssueEF>> GetEntityRepository()
        {
            return _context.IssueAttributeValue;
        }

        public Task<DataAccessResult<IssueAttributeValue>> GetAllForIssue(Guid issueId)
        {
            // Only Definition is included, so Parent is not loaded here.
            return GetAllAsync(_context.IssueAttributeValue.Where(x => x.ParentId == issueId)
                .Include(x => x.Definition), new DataQuery());
        }

        /// <summary>
        /// Returns all attribute values for an issue as a plain list with Definition includes.
        /// Uses AsNoTracking to avoid entity tracking overhead for read-only use.
        /// </summary>
        public async Task<List<IssueAttributeValue>> GetAllForIssueIncludeAttributeDefinitionAsNoTracking(Guid issueId)
        {
            var query = _context.IssueAttributeValue
                .Where(x => x.ParentId == issueId)
                .Include(x => x.Definition)
                .AsNoTracking();
            var result = await GetAllAsync(query, new DataQuery());
            // Only Data from the base result is kept, and the rest of the DataAccessResult is
            // dropped.
            return result.Data.ToList();
        }

        public Task<DataAccessResult<IssueAttributeValue>> GetAllForAttributeDefinition(Guid attributeDefinitionId)
        {
            // The query spans every issue that uses this definition, so Parent is included to
            // bring each owning issue along.
            return GetAllAsync(_context.IssueAttributeValue.Where(x => x.DefinitionId == attributeDefinitionId)
                .Include(x => x.Definition).Include(x => x.Parent), new DataQuery());
        }

        public async Task<IssueAttributeValue?> GetForIssue(Guid attributeDefinitionId, Guid issueId)
        {
            // No Include is used, so this query loads no navigations and the entity stays tracked.
            var entity = await _context.IssueAttributeValue
                .FirstOrDefaultAsync(x => x.DefinitionId == attributeDefinitionId &&
                                          x.ParentId == issueId);
            // Returns null when no value exists for this definition and issue pair.
            return entity != null ? mapper.Map<IssueAttributeValue>(entity) : null;
        }
    }
}
