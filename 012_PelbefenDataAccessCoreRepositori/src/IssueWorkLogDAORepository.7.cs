using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Shared.Reports;
using System.Linq.Dynamic.Core;

#nullable disable warnings
namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, Pelbefen.DataAccess.Entities.Models.IssueWorkLogEF>
    {
    }

}
