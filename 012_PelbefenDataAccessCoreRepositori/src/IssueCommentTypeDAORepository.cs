/*
 * Gives plain CRUD access to issue comment types by binding the generic base repository to the
 * context's type set, with no queries of its own.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
  public class IssueCommentTypeDAORepository : CRUDDAORepository<IssueCommentType, IssueCommentTypeEF>
  {
    public IssueCommentTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<IssueCommentTypeEF> GetEntityRepository()
    {
      return _context.IssueCommentType;
    }
  }
}
