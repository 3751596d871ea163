/*
 * Looks up issue urgencies by their name text in the context's user language, on top of a CRUD
 * base that works on the IssueUrgency set returned by GetEntityRepository. Each name filter
 * compares only the first name entry whose language code equals the user's language.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;
public class IssueUrgencyDAORepository : CRUDDAORepository<IssueUrgency, IssueUrgencyEF>
{
    public IssueUrgencyDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<IssueUrgencyEF> GetEntityRepository()
    {
        return _context.IssueUrgency;
    }

    /// <summary>
    /// Returns true when any urgency's user-language name equals name exactly, as the database
    /// compares strings.
    /// </summary>
    public bool ExistsUrgency (string name)
    {
        return _context.IssueUrgency.Any(x=>x.Name.Entries
        .First(y=>y.LanguageCode == _context.UserLanguage).Text == name);
    }

    public Task<DataAccess.Core.Helpers.DataAccessResult<IssueUrgency>> GetAllWithName(string name)
    {
        // Passes the pre-filtered query to the base GetAllAsync together with a new DataQuery that
        // sets no options.
        return GetAllAsync(_context.IssueUrgency.Where(x => x.Name.Entries.First(y=>y.LanguageCode == _context.UserLanguage).Text == name), new DataQuery());
    }

    public async Task<string?> GetUrgencyName(Guid id)
    {
        // The name is projected in the query, so only the text is fetched, and an unknown id gives
        // null.
        return (await _context.IssueUrgency.Where(x => x.Id == id)
            .Select(x =>x.Name.Entries.First(y=>y.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync()); 
    }

}
