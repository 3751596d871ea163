using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, Pelbefen.DataAccess.Entities.Models.IssueEF>
    {
    }
}
