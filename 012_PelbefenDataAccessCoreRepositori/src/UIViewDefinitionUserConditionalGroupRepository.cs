/*
 * Gives the CRUDDAORepository base a repository for UIViewDefinitionUserConditionalGroup domain
 * objects stored as UIViewDefinitionUserConditionalGroupEF rows, passing it the shared
 * EntityContext and AutoMapper instance.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserConfiguration;
using Pelbefen.Domain.Entities.UserConfiguration;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UIViewDefinitionUserConditionalGroupRepository : CRUDDAORepository<UIViewDefinitionUserConditionalGroup, UIViewDefinitionUserConditionalGroupEF>
{
    public UIViewDefinitionUserConditionalGroupRepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    /// <summary>
    /// The base class reaches its table only through this override, so it must return the matching
    /// DbSet.
    /// </summary>
    protected override DbSet<UIViewDefinitionUserConditionalGroupEF> GetEntityRepository()
    {
        return _context.UIViewDefinitionUserConditionalGroups;
    }
}
