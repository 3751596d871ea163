#region Usings

using AutoMapper;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

#endregion

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Class IssueDAORepository.
/// Implements the <see cref="CRUDDAORepository{Issue, IssueEF}" />
/// </summary>
/// <seealso cref="CRUDDAORepository{Issue, IssueEF}" />
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
}
