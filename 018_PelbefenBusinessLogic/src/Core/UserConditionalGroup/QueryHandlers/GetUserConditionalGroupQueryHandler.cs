using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.QueryHandlers
{
	/// <summary>
	/// Represents a query handler for retrieving a UserConditionalGroup.
	/// </summary>
	public class GetUserConditionalGroupQueryHandler : GetQueryHandler<GetUserConditionalGroupQuery, Domain.Entities.AccessLevels.UserConditionalGroup>
	{
		/// <summary>
		/// Initializes a new instance of the GetUserConditionalGroupQueryHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public GetUserConditionalGroupQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the read DAO repository for retrieving UserConditionalGroups.
		/// </summary>
		/// <returns>The read DAO repository for UserConditionalGroups.</returns>
		protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionalGroup> GetReadDAORepository()
		{
			// Retrieve and return the read DAO repository for UserConditionalGroups from the context
			return _context.UserConditionalGroupRepository;
		}
	}
}
