using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Domain = Pelbefen.Domain.Entities;
using LinqKit;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Forms;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
    }
}
