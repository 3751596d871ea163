using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using LinqKit;
using Pelbefen.DataAccess.Core.Helpers;
using Kendo.Mvc.Extensions;
using Microsoft.Data.SqlClient;
using AutoMapper.Configuration.Conventions;
using Pelbefen.Web.DTO.Reports.ReportData;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
    {
    }
}
