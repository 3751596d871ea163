using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessLevel.QueryHandlers
{
	/// <summary>
	/// Represents a query handler for retrieving a list of UserConditionalDataAccessLevels.
	/// </summary>
	public class GetUserConditionalDataAccessLevelListQueryHandler : GetListQueryHandler<GetUserConditionalDataAccessLevelListQuery, Domain.Entities.AccessLevels.UserConditionalDataAccessLevel>
	{
		/// <summary>
		/// Initializes a new instance of the GetUserConditionalDataAccessLevelListQueryHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public GetUserConditionalDataAccessLevelListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the read DAO repository for retrieving UserConditionalDataAccessLevels.
		/// </summary>
		/// <returns>The read DAO repository for UserConditionalDataAccessLevels.</returns>
		protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionalDataAccessLevel> GetReadDAORepository()
		{
			// Retrieve and return the read DAO repository for UserConditionalDataAccessLevels from the context
			return this._context.UserConditionalDataAccessLevelRepository;
		}

		/// <summary>
		/// When a data access group id is given, only the levels associated with that group are
		/// returned, using the request's query options. Otherwise the generic list applies.
		/// </summary>
		public override async Task<ICommandResult> Handle(GetUserConditionalDataAccessLevelListQuery request, CancellationToken cancellationToken)
		{
			if (request.ConditionalDataAccessGroupId != null)
			{
				return new CommandResult(await this._context.UserConditionalDataAccessLevelRepository.GetAllAssociatedWithGroup(request.ConditionalDataAccessGroupId.Value, request));
			}
			else
			{
				return await base.Handle(request, cancellationToken);
			}

		}
	}
}
