/*
 * Reads and writes asset states through the shared CRUD base. It adds two lookups that match a
 * state by the text of its name in the current user's language.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories.PhysicalInventory
{
    public class PhysicalInventoryAssetStateRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<PhysicalInventoryAssetState, PhysicalInventoryAssetStateEF>(context, mapper)
    {
        /// <summary>
        /// Compares only the first name entry whose language code equals the context's
        /// UserLanguage, so a state with no entry in that language cannot match a non-null name.
        /// </summary>
        public bool ExistsType(string name)
        {
            return _context.PhysicalInventoryAssetState.Any(x => x.Name.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text == name);
        }

        /// <summary>
        /// Uses the same name match as ExistsType but returns every matching state, passing a fresh
        /// DataQuery rather than one from a caller.
        /// </summary>
        public async Task<DataAccessResult<PhysicalInventoryAssetState>> GetAllWithName(string name)
        {
            return await GetAllAsync(_context.PhysicalInventoryAssetState.Where(x => x.Name.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text == name), new DataQuery());
        }

        /// <summary>
        /// Supplies the set that the base class's CRUD operations run against.
        /// </summary>
        protected override DbSet<PhysicalInventoryAssetStateEF> GetEntityRepository()
        {
            return _context.PhysicalInventoryAssetState;
        }
    }
}
