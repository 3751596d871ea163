using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries;

namespace Pelbefen.BusinessLogic.Core.UserConditionalGroup.QueryHandlers
{
	/// <summary>
	/// Represents a query handler for retrieving a list of UserConditionalGroups.
	/// </summary>
	public class GetUserConditionalGroupListQueryHandler : GetListQueryHandler<GetUserConditionalGroupListQuery, Domain.Entities.AccessLevels.UserConditionalGroup>
	{
		private readonly ICallingUserService callingUserService;

		/// <summary>
		/// Initializes a new instance of the GetUserConditionalGroupListQueryHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public GetUserConditionalGroupListQueryHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
		{
			this.callingUserService = callingUserService;
		}

		/// <summary>
		/// Gets the read DAO repository for retrieving UserConditionalGroups.
		/// </summary>
		/// <returns>The read DAO repository for UserConditionalGroups.</returns>
		protected override IReadDAORepository<Domain.Entities.AccessLevels.UserConditionalGroup> GetReadDAORepository()
		{
			// Retrieve and return the read DAO repository for UserConditionalGroups from the context/ISR
			return this._context.UserConditionalGroupRepository;
		}

		/// <summary>
		/// Three ways to list groups, checked in a fixed order: a module filter wins over a user
		/// filter, and the generic paged list is used only when neither is set. Reordering the
		/// checks changes which result a request carrying both filters gets.
		/// </summary>
		public override async Task<ICommandResult> Handle(GetUserConditionalGroupListQuery request, CancellationToken cancellationToken)
		{
			if (request.Module != null)
			{
				// The whole request is passed along so the repository can apply the caller's
				// paging and filtering within the module.
				return new CommandResult(await this._context.UserConditionalGroupRepository.GetAllForModuleAsync(request, request.Module.Value));
			}

			if (request.UserIdentityId != null)
			{

				// Data[0] is read below without a count check, so an unknown user id fails there
				// instead of returning an empty list.
				var user = await this._context.UserIdentityRepository.GetWithPermissionsAsync(request.UserIdentityId.Value);

				// The groups are evaluated as if the requested user were the caller, so the result
				// lists the groups whose conditions that user meets, not the ones the real caller
				// meets.
				ICallingUserService impCallingUserService = new ImpersonationCallingUserService(null, user.Data[0]);
				UserConditionalGroupService userConditionalGroupService = new UserConditionalGroupService(impCallingUserService, null, this._context);
				// This branch ignores the request's paging and filters and returns every met group
				// wrapped as a data result.
				return new CommandResult(new DataAccessResult<Domain.Entities.AccessLevels.UserConditionalGroup>(await userConditionalGroupService.GetMetUserConditionalGroups(impCallingUserService)));
			}
			else
			{
				return await base.Handle(request, cancellationToken);
			}
		}
	}
}
