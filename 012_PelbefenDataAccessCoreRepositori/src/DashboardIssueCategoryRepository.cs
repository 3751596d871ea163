/*
 * Points the shared CRUD base at the DashboardIssueCategories set and adds no queries of its own,
 * so every read and write of issue categories comes from the base class.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.Domain.Entities.Dashboards;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DashboardIssueCategoryRepository : CRUDDAORepository<DashboardIssueCategory, DashboardIssueCategoryEF>
    {
        public DashboardIssueCategoryRepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<DashboardIssueCategoryEF> GetEntityRepository()
        {
            return _context.DashboardIssueCategories;
        }
    }
}
