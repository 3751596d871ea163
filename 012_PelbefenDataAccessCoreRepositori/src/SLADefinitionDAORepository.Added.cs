using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class SLADefinitionDAORepository : CRUDDAORepository<SLADefinition, SLADefinitionEF>
    {
        /// <summary>
        /// Switches the selected SLA definitions on or off (IsActive) in one statement.
        /// </summary>
        public Task<int> BulkToggle(bool flag, List<Guid> ids)
            => _context.SLADefinition
                .Where(x => ids.Contains(x.Id))
                .ExecuteUpdateAsync(s => s.SetProperty(x => x.IsActive, flag));
    }
}
