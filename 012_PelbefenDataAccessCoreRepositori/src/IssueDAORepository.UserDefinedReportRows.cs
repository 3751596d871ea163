using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Helpers;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
	{
	}
}
