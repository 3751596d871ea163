/*
 * Contract change repository that adds deleting all changes of one contract to the generic CRUD
 * repository.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CRUContractChangeDAORepository : CRUDDAORepository<CRUContractChange, CRUContractChangeEF>
    {
        public CRUContractChangeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper){}
        protected override DbSet<CRUContractChangeEF>GetEntityRepository()
        {
            return _context.CRUContractChange;
        }
        public async Task RemoveAll(Guid contractId)
        {
            // Loads the matching rows first so they are tracked; with no matches the list is empty
            // and nothing is removed.
            var data = await GetEntityRepository().Where(x => x.CRUContractId == contractId).ToListAsync();

            // This only marks them Deleted; the database changes when SaveChanges runs on the
            // context.
            GetEntityRepository().RemoveRange(data);

        }
    }
}
