/*
 * Reads and edits dictionary definitions in the EntityContext's DictionaryDefinition set, with the
 * generic CRUD base working on that set through GetEntityRepository. EditAsync updates a stored
 * definition and stages newly mapped values for insertion, without saving. The lookups read one
 * column by system code, name or id, and turn "no match" into null, 0 or false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dictionaries;
using System.Linq.Expressions;
using AutoMapper;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class DictionaryDefinitionDAORepository : CRUDDAORepository<DictionaryDefinition, DictionaryDefinitionEF>
    {
        public DictionaryDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<DictionaryDefinitionEF> GetEntityRepository()
        {
            return _context.DictionaryDefinition;
        }

        public override async Task EditAsync(DictionaryDefinition dao)
        {
            var record = await GetEntityRepository().FindAsync(dao.Id);
            // Track which incoming values were previously saved (their ids already exist in the record)
            var existingValueIds = record.Values?.Select(x => x.Id).ToHashSet() ?? new HashSet<Guid>();
            // The id set is taken before mapping because mapping may change record.Values;
            // afterwards old and new values could not be told apart.
            MapDAOToEntity(dao, record);

            // Values whose ids were absent before mapping are new, so Add marks them for
            // insertion; no SaveChanges is called in this method.
            var valuesToAdd = record.Values?.Where(x => !existingValueIds.Contains(x.Id)).ToList() ?? new List<DictionaryValueEF>();
            foreach (var value in valuesToAdd)
            {
                _context.Add(value);
            }
        }

        public async Task<Guid?> GetDictionaryIdBySystemCode(Guid v)
        {
            Guid result = await _context.DictionaryDefinition
                .Where(x => x.SystemDictionaryCode == v)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // FirstOrDefaultAsync gives Guid.Empty when no definition has the code, and Guid.Empty
            // is turned into null.
            return result == Guid.Empty ? (Guid?)null : result;
        }

        public async Task<int> GetDictionaryValueType(Guid id)
        {
             // Yields 0 when the id is unknown, the same result as a stored 0.
             return await _context.DictionaryDefinition
                .Where(x => x.Id == id)
                .Select(x => x.DictionaryValueType)
                .FirstOrDefaultAsync();
        }

        public async Task<Guid?> GetDictionaryIdByName(string name)
        {
            Guid result = await _context.DictionaryDefinition
                .Where(x => x.Name == name)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();

            // If several definitions share the name, any one of their ids may come back.
            return result == Guid.Empty ? (Guid?)null : result;
        }

        public Task<bool> IsTree(Guid id)
        {
            // False both for an unknown id and for a definition that is not a tree.
            return _context.DictionaryDefinition
                .AsNoTracking()
                .AnyAsync(x => x.Id == id && x.IsTree);
        }

        public Task<bool> IsSystem(Guid id)
        {
            // A definition counts as system whenever its SystemDictionaryCode is set.
            return _context.DictionaryDefinition
                .AsNoTracking()
                .Where(x => x.Id == id && x.SystemDictionaryCode != null)
                .AnyAsync();
        }
    }
}
