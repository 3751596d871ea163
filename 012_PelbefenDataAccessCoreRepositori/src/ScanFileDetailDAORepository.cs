using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for file detail rows; only the base CRUD behaviour over the ScanFileDetail set.
    /// </summary>
    public class ScanFileDetailDAORepository : CRUDDAORepository<ScanFileDetail, ScanFileDetailEF>
    {
        public ScanFileDetailDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<ScanFileDetailEF> GetEntityRepository()
        {
            return _context.ScanFileDetail;
        }
    }
}
