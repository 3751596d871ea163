using AutoMapper;

using LinqKit;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Repositories.Common;

using System.Collections.Immutable;

using static Pelbefen.DataAccess.Core.Repositories.IssueDAORepository;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
    }
}
