using AutoMapper;
using AutoMapper.Internal;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueType;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
    }
}
