/*
 * Reads worklog types from the EF context and maps them to domain WorkLogType objects through the
 * CRUD base class and AutoMapper. Queries filter by translated name entries or parent id, or walk
 * the parent-child tree. Name checks match an entry in any language, except ExistsType, which
 * compares only the user-language entry. Paged listings go through the base GetAllAsync, while the
 * recursive child listing maps its results directly.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.WorklogTypes.Queries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public class WorkLogTypeDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<WorkLogType, WorklogTypeEF>(context, mapper)
{
    protected override DbSet<WorklogTypeEF> GetEntityRepository()
    {
        return this._context.WorklogTypes;
    }

    /// <summary>
    /// Worklog-type filters and sorts are built and applied to the request's DataSourceRequest
    /// before the base class runs the query.
    /// </summary>
    public override Task<DataAccessResult<WorkLogType>> GetAllAsync(DataQuery dataQuery)
    {
        new DataFilterBuilder<WorklogTypeEF>()
            .AddWorklogTypeFiltersAndSorts(this._context)
            .BuildAndApply(dataQuery.DataSourceRequest);

        return base.GetAllAsync(dataQuery);
    }

    public Task<DataAccessResult<WorkLogType>> GetAllWithName(string name)
    {
        return GetAllAsync(_context.WorklogTypes.Where(x=>x.Name.Entries.Any(e=>e.Text==name)), new DataQuery());
    }

    public bool ExistsType(string name)
    {
        // Unlike GetAllWithName, only the name entry in the context's user language is compared.
        return _context.WorklogTypes.Any(x=>x.Name.Entries.First(y=>(int)y.LanguageCode == (int)_context.UserLanguage).Text == name);
    }

    public Task<DataAccessResult<WorkLogType>> GetAllForParentAsync(GetWorkLogTypeNodeListQuery dataQuery)
    {
        // Types without an OrderIndex sort as int.MaxValue, so they come after all ordered
        // siblings.
        var dbset = this._context.WorklogTypes.Include(x => x.Name.Entries).Where(x => x.ParentId == dataQuery.ParentId).OrderBy(x => x.OrderIndex ?? int.MaxValue);
        return base.GetAllAsync(dbset, dataQuery);
    }

    public async Task<bool> HasCategoryChildren(Guid id)
    {
        return await this._context.WorklogTypes.AnyAsync(x => x.ParentId == id);
    }

    public DataAccessResult<WorkLogType> GetChildsRecuresive(Guid workLogTypeId)
    {
        var rootModule = _context.WorklogTypes
            .Include(x => x.Name.Entries).Include(x => x.FullPathName.Entries)
            .FirstOrDefault(x => x.Id == workLogTypeId);

        // The root itself is not in the result; only its descendants are.
        List<WorklogTypeEF> result = GetChildsRecuresive(rootModule).ToList();

        return new DataAccessResult<WorkLogType>(mapper.Map<List<WorkLogType>>(result));
    }

    /// <summary>
    /// With no parentId the name is checked among all types; a match in any language counts.
    /// </summary>
    public async Task<bool> ExistsAny(string name, Guid? parentId)
    {
        var dbset = _context.WorklogTypes
            .Where(x => x.Name.Entries.Any(e => e.Text == name));

        if (parentId != null)
        {
            dbset = dbset.Where(x=>x.ParentId == parentId);
        }

        return await dbset.AnyAsync();
    }

    private IEnumerable<WorklogTypeEF> GetChildsRecuresive(WorklogTypeEF ef)
    {
        // Runs one query per node, lazily as the caller enumerates; children are untracked, and
        // each is yielded before its own subtree.
        List<WorklogTypeEF> children = _context.WorklogTypes.Include(x => x.Name.Entries).Where(c => c.ParentId == ef.Id).AsNoTracking().ToList();

        foreach (var child in children)
        {
            yield return child;
            foreach (var subChild in GetChildsRecuresive(child))
            {
                yield return subChild;
            }
        }
    }

    public async Task<string> GetFullPathNameTranslated(Guid id, LanguageCode? lang = default)
    {
        // The result is null when the type is missing or has no entry in that language.
        lang ??= _context.UserLanguage;
        return await _context.WorklogTypes
            .Where(x => x.Id == id)
            .Select(x => x.FullPathName.Entries.Where(e => (int?)e.LanguageCode == (int?)lang).Select(x => x.Text).FirstOrDefault()).FirstOrDefaultAsync();
    }
}
