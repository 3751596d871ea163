namespace Pelbefen.DataAccess.Core.Repositories;

using System.Security.Principal;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog.Queries;
using System.Linq.Expressions;

/// <summary>
/// Repository for managing issue work log entries with time tracking capabilities.
/// </summary>
public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
{
}
