using System.Linq.Expressions;
using LinqKit;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using System.Security.Cryptography;
using Z.Expressions;
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{

    #region IssueScreen
    #endregion
}
