using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// OrganizationAttributeValueDAORepository
/// </summary>
public class OrganizationAttributeValueDAORepository : CRUDDAORepository<OrganizationAttributeValue, AttributeValueEF<OrganizationEF>>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OrganizationAttributeValueDAORepository"/> class.
    /// </summary>
    /// <param name="context">Database Context</param>
    /// <param name="mapper">Mapper</param>
    public OrganizationAttributeValueDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Gets the entity repository.
    /// </summary>
    /// <returns>Repository</returns>
    protected override DbSet<AttributeValueEF<OrganizationEF>> GetEntityRepository()
    {
        // The base class uses this set for all inherited operations, so this repository reads and
        // writes only organization attribute values.
        return _context.OrganizationAttributeValue;
    }

    /// <summary>
    /// Gets all organization attribute values filtered by given queryparamets like rowcount pagesize etc.
    /// </summary>
    /// <returns>Returns all organization attribute values found.</returns>
    public Task<DataAccessResult<OrganizationAttributeValue>> GetAllForOrganization(Guid organizationId, DataQuery dataQuery)
    {
        // ParentId holds the organization id here. The caller's dataQuery is applied after this
        // filter, so paging and filtering never reach another organization's values.
        return GetAllAsync(_context.OrganizationAttributeValue.Where(x => x.ParentId == organizationId), dataQuery);
    }
}
