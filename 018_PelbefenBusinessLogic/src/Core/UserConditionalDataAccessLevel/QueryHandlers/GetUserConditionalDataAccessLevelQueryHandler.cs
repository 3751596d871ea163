using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessLevel.QueryHandlers
{
	/// <summary>
	/// Represents a query handler for retrieving a UserConditionalDataAccessLevel.
	/// </summary>
	public class GetUserConditionalDataAccessLevelQueryHandler : GetQueryHandler<GetUserConditionalDataAccessLevelQuery, Domain.Entities.AccessLevels.UserConditionalDataAccessLevel>
	{
		/// <summary>
		/// Initializes a new instance of the GetUserConditionalDataAccessLevelQueryHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public GetUserConditionalDataAccessLevelQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the read DAO repository for retrieving UserConditionalDataAccessLevels.
		/// </summary>
		/// <returns>The read DAO repository for UserConditionalDataAccessLevels.</returns>
		protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionalDataAccessLevel> GetReadDAORepository()
		{
			// Retrieve and return the read DAO repository for UserConditionalDataAccessLevels from the context
			return _context.UserConditionalDataAccessLevelRepository;
		}
	}
}
