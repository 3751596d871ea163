using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessLevel.CommandHandlers
{
	/// <summary>
	/// Handler for processing CreateUserConditionalDataAccessLevelCommand commands and create a new UserConditionalDataAccessLevel.
	/// </summary>
	public class CreateUserConditionalDataAccessLevelCommandHandler : CreateCommandHandler<CreateUserConditionalDataAccessLevelCommand, Domain.Entities.AccessLevels.UserConditionalDataAccessLevel>
	{
		/// <summary>
		/// Initializes a new instance of the CreateUserConditionalDataAccessLevelCommandHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public CreateUserConditionalDataAccessLevelCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the CRUD DAO repository for creating new UserConditionalDataAccessLevel.
		/// </summary>
		/// <returns>The CRUD DAO repository for UserConditionalDataAccessLevel.</returns>
		protected override ICRUDDAORepository<Domain.Entities.AccessLevels.UserConditionalDataAccessLevel> GetCRUDDAORepository()
		{
			// Retrieve and return the CRUD DAO repository for UserConditionalDataAccessLevel from the context
			return _context.UserConditionalDataAccessLevelRepository;
		}

		/// <summary>
		/// After a help desk access level is created, user access is queued for recalculation so
		/// the change takes effect. Other level types need no refresh.
		/// </summary>
		public override async Task<ICommandResult> Handle(CreateUserConditionalDataAccessLevelCommand request, CancellationToken cancellationToken)
		{
			var result = await base.Handle(request, cancellationToken);

			// Only HelpDesk_Issues and HelpDesk_IssueCategories trigger a refresh, each through
			// its own service; the type is read from the request.
			if (Pelbefen.Domain.Entities.AccessLevels.Levels.IssueDataAccessLevel.GetAccessLevelTypes().Contains(request.AccessLevelType))
			{
				// Only agents, plus non-agents who logged in within the last 7 days of local time,
				// are queued, which limits the refresh cost. Example: on the 10th, users last seen
				// on the 3rd or later are included.
				await new IssueUserAccessService(_context).AddAllAgentsAndNonAgentsLoggedInSinceToQueue(DateTime.Now.AddDays(-7));
			}
			else if (request.AccessLevelType == DataAccessLevelType.IssueCategoryDataAccessLevel)
			{
				await new IssueCategoryUserAccessService(_context).AddAllAgentsAndNonAgentsLoggedInSinceToQueue(DateTime.Now.AddDays(-7));
			}

			return result;
		}


	}
}
