/*
 * Lists deputy-manager records. The shared list handler does the querying and mapping, and this
 * class only names the deputy-manager repository as its source.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Queries;

namespace Pelbefen.BusinessLogic.CMDB.DeputyManagers.QueryHandlers {
	/// <summary>
	/// QueryHandler for <see cref="GetDeputyManagersListQuery"/>.
	/// Returns deputy manager list.
	/// </summary>
	public class GetDeputyManagersListQueryHandler : GetListQueryHandler<GetDeputyManagersListQuery, DeputyManager> {
		public GetDeputyManagersListQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) {
		}

		/// <summary>
		/// The base handler calls this to get the repository used for the list query.
		/// </summary>
		protected override IReadDAORepository<DeputyManager>
			GetReadDAORepository() { return _context.DeputyManagerRepository; }
	}
}
