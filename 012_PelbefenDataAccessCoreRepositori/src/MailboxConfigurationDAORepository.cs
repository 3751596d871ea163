/*
 * Reads and updates mailbox configurations in the MailBoxConfiguration set, including which one is
 * the default and soft removal. Writes use bulk ExecuteUpdateAsync statements.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class MailboxConfigurationDAORepository : CRUDDAORepository<MailboxConfiguration, MailBoxConfigurationEF>
    {
        public MailboxConfigurationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<MailBoxConfigurationEF> GetEntityRepository()
        {
            return _context.MailBoxConfiguration;
        }

        public async Task<DataAccessResult<MailboxConfiguration>> GetAllAsNoTrackingAsync()
        {
            // AsNoTracking returns detached entities, so later changes to the results are not
            // saved by the context.
            var query = GetEntityRepository().AsNoTracking();
            var result = await GetAllAsync(query, new DataQuery());
            return result;
        }

        public async Task<Guid?> GetDefaultMailboxConfigurationId()
        {
            // FirstOrDefaultAsync on a Guid column gives Guid.Empty when no row is the default,
            // and that is turned into null. With several defaults and no ordering, which id comes
            // back is not fixed.
            var subresult = await GetEntityRepository().Where(x => x.IsDefault).Select(x => x.Id).FirstOrDefaultAsync();
            if (subresult != Guid.Empty)
                return subresult;
            return null;
        }

        public async Task<MailboxConfiguration?> GetDefaultMailboxConfiguration()
        {
            var subresult = await GetEntityRepository().Where(x => x.IsDefault).FirstOrDefaultAsync();
            return mapper.Map<MailboxConfiguration>(subresult);
        }

        public async Task<int> SetAllDefaultAsync(bool isDefault)
        {
            // Sets IsDefault on every row of the set in one UPDATE and returns the number of rows
            // changed, without touching the change tracker.
            return await GetEntityRepository().ExecuteUpdateAsync(x =>
                x.SetProperty(y => y.IsDefault, y => isDefault)
            );
        }

        public async Task<int> SoftRemoveAsync(Guid configurationItemId, Guid? userIdentityId)
        {
            // Marks the row as removed by recording who removed it and when (UTC) instead of
            // deleting it, and returns 0 when no row has that id.
            return await GetEntityRepository()
                .Where(x => x.Id == configurationItemId)
                .ExecuteUpdateAsync(x =>
                    x.SetProperty(y => y.RemovedById, userIdentityId)
                        .SetProperty(y => y.RemovedDate, (DateTime?)DateTime.UtcNow));
        }
    }
}
