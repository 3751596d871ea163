/*
 * Binds the generic CRUD base to the context's UIItemTemplateUIViewDefinitions set and passes the
 * context and mapper through; it adds no queries of its own.
 */
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.UIItemTemplates;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UIItemTemplateUIViewDefinitionDaoRepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<UIItemTemplateUIViewDefinition, UIItemTemplateUIViewDefinitionEF>(context, mapper)
{
    protected override DbSet<UIItemTemplateUIViewDefinitionEF> GetEntityRepository()
    {
        return _context.UIItemTemplateUIViewDefinitions;
    }
}
