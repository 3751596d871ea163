using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessGroup.QueryHandlers
{
	/// <summary>
	/// Represents a query handler for retrieving a list of UserConditionalDataAccessGroups.
	/// </summary>
	public class GetUserConditionalDataAccessGroupListQueryHandler : GetListQueryHandler<GetUserConditionalDataAccessGroupListQuery, Domain.Entities.AccessLevels.UserConditionalDataAccessGroup>
	{
		/// <summary>
		/// Initializes a new instance of the GetUserConditionalDataAccessGroupListQueryHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public GetUserConditionalDataAccessGroupListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the read DAO repository for retrieving UserConditionalDataAccessGroups.
		/// </summary>
		/// <returns>The read DAO repository for UserConditionalDataAccessGroups.</returns>
		protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionalDataAccessGroup> GetReadDAORepository()
		{
			// Retrieve and return the read DAO repository for UserConditionalDataAccessGroups from the context
			return this._context.UserConditionalDataAccessGroupRepository;
		}

		/// <summary>
		/// A user identity id switches to the groups tied to that user and keeps the request's
		/// query options. Without it the generic list is returned.
		/// </summary>
		public override async Task<ICommandResult> Handle(GetUserConditionalDataAccessGroupListQuery request, CancellationToken cancellationToken)
		{
			if (request.UserIdentityId != null)
			{
				// The request is passed through so that user-scoped results still honour the
				// caller's paging and filters.
				return new CommandResult(await this._context.UserConditionalDataAccessGroupRepository.GetAllForUserIdentityAsync(request, request.UserIdentityId.Value));
			}
			else
			{
				return await base.Handle(request, cancellationToken);
			}
		}
	}
}
