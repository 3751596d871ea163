/*
 * Reads issue impacts whose names are stored as per-language entries. Each lookup uses only the
 * entry whose language code equals the context's current user language, so a name that exists only
 * in another language does not match.
 */
using AutoMapper;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueImpactDAORepository : CRUDDAORepository<IssueImpact, IssueImpactEF>
    {
        public IssueImpactDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<IssueImpactEF> GetEntityRepository()
        {
            return _context.IssueImpact;
        }

        public bool ExistsImpact(string name)
        {
            // Both enum values are cast to int before comparing. The result is true when at least
            // one impact's user-language entry text equals the name exactly.
            return _context.IssueImpact.Any(x => x.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text == name);
        }

        public Task<DataAccessResult<IssueImpact>> GetAllWithName(string name)
        {
            return this.GetAllAsync(_context.IssueImpact.Include(x => x.Name.Entries).Where(x => x.Name.Entries.First(y => (int)y.LanguageCode == (int)_context.UserLanguage).Text == name), new DataQuery());
        }

        public async Task<string> GetImpactName(Guid id)
        {
            // Yields null when no impact has this id or when it has no entry in the user language.
            return await GetEntityRepository().Where(x => x.Id == id).Select(x => x.Name.Entries.FirstOrDefault(y => (int)y.LanguageCode == (int)_context.UserLanguage)).Select(x => x.Text).FirstOrDefaultAsync();
        }
    }
}
