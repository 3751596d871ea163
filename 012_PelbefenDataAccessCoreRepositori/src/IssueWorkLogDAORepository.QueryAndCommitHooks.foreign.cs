/*
 * Hooks into the repository's grid query and commit steps. Before the grid query is merged, a path
 * list that loads each entry's Issue and its IssueType is combined with the caller's path nodes
 * through GetView, and the result goes on to the base implementation. After a commit, nothing
 * further runs.
 */
using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
	{
		protected override IQueryable<IssueWorkLogEF> OnBeforeAddQueryMerged(IQueryable<IssueWorkLogEF> q, GridCriteria<IssueWorkLog> criteria, IEnumerable<PathObj<IssueWorkLogEF>>? pathNodes, HorizonViewColumns? columns = null)
		{
			// Each entry's Issue and that Issue's IssueType are loaded together with the grid
			// query.
			var follow = new List<PathObj<IssueWorkLogEF>> {
				new PathObj<IssueWorkLogEF>(x => x.Issue!).ThenInclude(y => y.IssueType!)
			};

			// GetView returns both a query and a combined path list; passing view.f on instead of
			// pathNodes keeps the Issue and IssueType includes in effect.
			var view = GetView(criteria, pathNodes, follow);
			return base.OnBeforeAddQueryMerged(view.q, criteria, view.f, columns);
		}

		/// <summary>
		/// Completes at once, so committing work logs starts no follow-up work from this class.
		/// </summary>
		protected override Task OnAfterCommit(IEnumerable<IssueWorkLogEF> sourceData, IEnumerable<IssueWorkLogEF> persistedItems, IEnumerable<PelbefenEntityTracking<PelbefenEntity>>? tracked, PelbefenRequestContext rc)
		{
			return Task.CompletedTask;
		}
    }
}
