/*
 * Reads tag titles by id on top of the shared CRUD repository. The base repository works on the
 * context's Tags set, which GetEntityRepository returns.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Tags;
using Pelbefen.Domain.Entities.Tags;

namespace Pelbefen.DataAccess.Core.Repositories;

public class TagDAORepository : CRUDDAORepository<Tag, TagEF>
{
    public TagDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    { }

    protected override DbSet<TagEF> GetEntityRepository()
    {
        return _context.Tags;
    }

    /// <summary>
    /// Returns the titles of the tags whose Id is in tagIds, in no set order; ids with no matching
    /// tag are skipped, so the list can be shorter than tagIds.
    /// </summary>
    public async Task<List<string>> GetTagTitles(params Guid[] tagIds)
    {
        var queryResult = await _context.Tags.Where(x => tagIds.Contains(x.Id)).Select(x => x.Title).ToListAsync();

        return queryResult;
    }

    public async Task<string> GetTagTitle(Guid tagId)
    {
        // Yields null when no tag has tagId.
        var queryResult = await GetEntityRepository().Where(x => x.Id == tagId).Select(x => x.Title).FirstOrDefaultAsync();

        return queryResult;
    }
}
