/*
 * Looks up custom attribute records in the context's VCustomAttribute set, by identification key
 * or by object type, and maps matches into domain objects through the inherited GetAllAsync query
 * path.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Virtualization;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.VM
{
    public class VCustomAttributeRepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<VCustomAttribute, VCustomAttributeEF>(context, mapper)
    {
        protected override DbSet<VCustomAttributeEF> GetEntityRepository() => _context.VCustomAttribute;

        public async Task<bool> ExistsByIdentificationKey(string key)
        {
            // Plain equality with no upper-casing, unlike GetAsyncByKey.
            return await GetEntityRepository().AnyAsync(x => x.IdentificationKey == key);
        }

        public async Task<VCustomAttribute?> GetAsyncByKey(string key)
        {
            // Both sides are upper-cased, so a key of "abc" matches a stored "ABC".
            var query = GetEntityRepository().Where(x => (x.IdentificationKey + "").ToUpper() == key.ToUpper());
            return (await GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
        }

        public async Task<List<VCustomAttribute>> GetAllByObjectTypeOrNull(int objectType)
        {
            // Rows with no ObjectType also match, so passing 3 returns attributes typed 3 plus
            // untyped ones.
            var query = GetEntityRepository().Where(x => x.ObjectType == objectType || !x.ObjectType.HasValue);
            return (await GetAllAsync(query, new DataQuery())).Data.ToList();
        }
    }
}
