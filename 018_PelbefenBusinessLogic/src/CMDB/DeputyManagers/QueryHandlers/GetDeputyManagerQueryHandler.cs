/*
 * Returns a single deputy-manager record. All reading and mapping is left to the shared get
 * handler, which only needs to know which repository to query.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.DeputyManager.Queries;

namespace Pelbefen.BusinessLogic.CMDB.DeputyManagers.QueryHandlers {
	/// <summary>
	/// QueryHandler for <see cref="GetDeputyManagerQuery"/>.
	/// Returns deputy manager item.
	/// </summary>
	public class GetDeputyManagerQueryHandler : GetQueryHandler<GetDeputyManagerQuery, DeputyManager> {
		public GetDeputyManagerQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) {
		}

		/// <summary>
		/// The base handler calls this to find the repository it reads the deputy-manager record
		/// from.
		/// </summary>
		protected override IReadDAORepository<DeputyManager>
			GetReadDAORepository() { return _context.DeputyManagerRepository; }
	}
}
