using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Workflow;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Data;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
	{
	}
}
