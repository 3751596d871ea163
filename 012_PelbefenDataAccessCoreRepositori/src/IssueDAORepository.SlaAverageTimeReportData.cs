using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Globalization;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Kendo.Mvc.UI;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.Reports.ReportData;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        #region Public Methods
        #endregion
    }
}
