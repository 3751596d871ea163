using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Entities.Models;
using AutoMapper.QueryableExtensions;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Issue repository
    /// </summary>
    /// <seealso cref="Pelbefen.DataAccess.Core.Repositories.Common.CRUDDAORepository{Issue, IssueEF}" />
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
    }
}
