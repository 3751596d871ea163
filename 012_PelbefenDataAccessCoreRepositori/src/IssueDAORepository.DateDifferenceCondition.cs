using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
}
