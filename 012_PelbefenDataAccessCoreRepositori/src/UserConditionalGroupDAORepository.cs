/*
 * Repository for user conditional groups over the UserConditionalGroup set. The lookups by module,
 * system type code and name each filter the set from GetEntityRepository and pass that query, with
 * the caller's DataQuery, to the inherited GetAllAsync. GetDistinctUserConditionalGroupsAsync does
 * not use GetAllAsync: it runs its own projection and wraps the resulting list in a
 * DataAccessResult directly.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.UserGroup;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UserConditionalGroupDAORepository : CRUDDAORepository<UserConditionalGroup, UserConditionalGroupEF>
{
    public UserConditionalGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    { }

    protected override DbSet<UserConditionalGroupEF> GetEntityRepository()
    {
        return _context.UserConditionalGroup;
    }

    public virtual Task<DataAccessResult<UserConditionalGroup>> GetAllForModuleAsync(DataQuery dataQuery, MHModule module)
    {
        return GetAllAsync(GetEntityRepository().Where(x => x.Module == module), dataQuery);
    }

    public virtual Task<DataAccessResult<UserConditionalGroup>> GetBySystemCode(DataQuery dataQuery, System.Guid systemCode)
    {
        return GetAllAsync(GetEntityRepository().Where(x => x.SystemTypeCode == systemCode), dataQuery);
    }
    public virtual Task<DataAccessResult<UserConditionalGroup>> GetByName(DataQuery dataQuery, string name)
    {
        // Both sides are lowercased, so a stored "Admins" matches a request for "ADMINS". Several
        // groups can match, since the result goes through GetAllAsync rather than a single-row
        // lookup.
        return GetAllAsync(GetEntityRepository().Where(x => x.Name.ToLower() == name.ToLower()), dataQuery);
    }

    public async Task<DataAccessResult<List<UserGroupNamesDto>>> GetDistinctUserConditionalGroupsAsync()
    {
        // Rows whose Name is null, empty or whitespace are dropped. Distinct compares the Name and
        // Id pair together, so two groups that share a name both stay in the list because their
        // Ids differ.
        var merged = await GetEntityRepository()
        .Where(x => !string.IsNullOrWhiteSpace(x.Name))      // ignore null/empty
        .Select(x => new UserGroupNamesDto
        {
            Name = x.Name,
            Id = x.Id.ToString()
        })
        .Distinct()
        .OrderBy(x => x.Name)
        .ToListAsync();

        // This method takes no DataQuery, so the whole list, ordered by name, is returned as the
        // result.
        return new DataAccessResult<List<UserGroupNamesDto>>(merged);
    }

}
