using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
///     Provides data access operations for <see cref="Issue" /> entities.
/// </summary>
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

}
