/*
 * Looks up communication channels stored through Entity Framework, on top of the generic CRUD
 * base, which works through the set returned by GetEntityRepository. Names are kept as translation
 * entries, so name checks compare the text of the entry in the context's user language. Other
 * lookups go by name-translation id, system code or channel id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CommunicationChanelDAORepository : CRUDDAORepository<CommunicationChannel, CommunicationChannelEF>
    {
        public CommunicationChanelDAORepository(EntityContext context, IMapper mapper) :
            base(context, mapper) { }

        protected override DbSet<CommunicationChannelEF> GetEntityRepository()
        {
            return _context.CommunicationChannel;
        }

        public bool ExistsCommunicationChannel(string name)
        {
            // A channel matches only through its entry in the context's user language; a channel
            // with the same text in another language does not count as existing.
            return _context.CommunicationChannel.Any(x =>
                 x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name);
        }

        public bool ExistsCommunicationChannelWithNameTranslation(Guid id)
        {
            return _context.CommunicationChannel.Any(x =>
                x.NameId == id);
        }

        public Task<DataAccessResult<CommunicationChannel>> GetAllWithName(string name)
        {
            return GetAllAsync(_context.CommunicationChannel
                .Include(x=>x.Name.Entries)
                .Where(x=> x.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text == name), new DataQuery());
        }

        public Task<DataAccessResult<CommunicationChannel>> GetBySystemCodeAsync(Guid systemCode)
        {
            return GetAllAsync(_context.CommunicationChannel.Where(x => x.SystemCode == systemCode), new DataQuery());
        }

        public async Task<Guid?> GetCommunicationChannelIdBySystemCode(Guid v)
        {
            var dbQuery = await _context.CommunicationChannel.Where(x => x.SystemCode == v).Select(x => x.Id).FirstOrDefaultAsync();
            // FirstOrDefaultAsync yields Guid.Empty when no channel has this system code, and that
            // is turned into null so callers can tell a miss from a found id.
            return dbQuery == Guid.Empty ? null : dbQuery;
        }

        /// <summary>
        /// Takes the language as an argument rather than from the context, and returns null when no
        /// channel has this id.
        /// </summary>
        public Task<string?> GetCommunicationChannelName(Guid id, LanguageCode userLanguage)
        {
            return _context.CommunicationChannel
                .Where(x => x.Id == id)
                .Select(x => x.Name.Entries.First(y => y.LanguageCode == userLanguage)).Select(x=> x.Text)
                .FirstOrDefaultAsync();
        }
    }
}
