/*
 * Adds duplicate checks for MailFilter entries on top of the base CRUD operations.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class MailFilterRepository : CRUDDAORepository<MailFilter, MailFilterEF>
    {
        public MailFilterRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<MailFilterEF> GetEntityRepository()
        {
            return _context.MailFilters;
        }

        public Task<bool> Exists(string entry)
        {
            // Both sides are lowercased, so the match ignores case and input in any casing matches
            // a stored entry.
            return _context.MailFilters.AnyAsync(x => x.Entry.ToLower() == entry.ToLower());    
        }

        public Task<bool> Exists(string entry, Guid excludeId)
        {
            // Rows with excludeId are skipped, so a filter that is being edited does not match
            // itself.
            return _context.MailFilters.AnyAsync(x => x.Entry.ToLower() == entry.ToLower() && x.Id != excludeId);
        }
    }
}
