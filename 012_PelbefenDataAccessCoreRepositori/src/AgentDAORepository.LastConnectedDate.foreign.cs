using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class AgentDAORepository : CRUDDAORepository<Agent, AgentEF>
    {
        /// <summary>
        /// Resolves the signed-in person from the session, then stamps the agent's last-connected
        /// time; returns false when no agent row matched agentId.
        /// </summary>
        public async Task<bool> UpdateLastConnectedDate(WindowsSessionDto s, Guid agentId)
        {
            int totalUpdated = 0;
            Guid? personId = null;

            // An explicit person ID wins; Guid.Empty counts as absent.
            if (s.LoggedPersonId is not null && s.LoggedPersonId != Guid.Empty)
            {
                personId = s.LoggedPersonId;
            }
            else if (!string.IsNullOrEmpty(s.DomainName) && !string.IsNullOrEmpty(s.LoggedUser))
            {
                // FirstOrDefaultAsync on a Guid projection yields Guid.Empty, not null, when
                // nothing matches, hence the reset below.
                personId = await _context.Person
                    .Where(x => x.DomainController.Name == s.DomainName && x.UserIdentity.Any(y => y.UserLogin.Any(z => z.Username == s.LoggedUser)))
                    .Select(x => x.Id).FirstOrDefaultAsync();
                if (personId == Guid.Empty) personId = null;
            }

            // Fallback when the domain lookup found nobody or no domain was given: match the
            // username in any domain, taking the first hit.
            if (personId == null && !string.IsNullOrEmpty(s.LoggedUser))
            {
                personId = await _context.Person
                    .Where(x => x.UserIdentity.Any(y => y.UserLogin.Any(z => z.Username == s.LoggedUser)))
                    .Select(x => x.Id).FirstOrDefaultAsync();
                if (personId == Guid.Empty) personId = null;
            }

            // Person fields are written only when a person was resolved, so an unknown user never
            // clears a previously recorded person.
            if (personId != null)
            {
                // ExecuteUpdateAsync writes straight to the database and bypasses the change
                // tracker; tracked Agent entities keep stale values.
                totalUpdated = await GetEntityRepository()
                    .Where(x => x.Id == agentId)
                    .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.AgentLastConnectedDate, DateTime.Now)
                    .SetProperty(x => x.AgentLastConnectedPersonId, _ => personId)
                    .SetProperty(x => x.AgentLastConnectedPersonName, _ => s.LastSignInDetails));
            }
            else
            {
                totalUpdated = await GetEntityRepository()
                    .Where(x => x.Id == agentId)
                    .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.AgentLastConnectedDate, DateTime.Now));
            }

            return totalUpdated > 0;
        }
    }
}
