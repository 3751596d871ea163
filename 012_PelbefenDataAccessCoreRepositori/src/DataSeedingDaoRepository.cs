/*
 * Reads and writes data seeding rows through the shared CRUD base, adding one lookup by
 * DralaDexId.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Repository for per-tenant data seeding records, keyed by DralaDexId.
    /// </summary>
    public class DataSeedingDaoRepository : CRUDDAORepository<DataSeeding, DataSeedingEF>
    {
        public DataSeedingDaoRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<DataSeedingEF> GetEntityRepository()
        {
            return _context.DataSeeding;
        }

        public async Task<DataSeeding> GetByHorizonId(Guid draladexId)
        {
            // Runs the filtered query through the base GetAllAsync with an empty DataQuery and
            // keeps the first item. The method returns null when no row carries that id.
            return (await GetAllAsync(_context.DataSeeding.Where(c => c.DralaDexId == draladexId), new DataQuery())).Data.FirstOrDefault();
        }
    }
}
