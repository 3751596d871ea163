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
	/// Handler for processing UpdateUserConditionalDataAccessLevelCommand commands and update an existing UserConditionalDataAccessLevel.
	/// </summary>
	public class UpdateUserConditionalDataAccessLevelCommandHandler : UpdateCommandHandler<UpdateUserConditionalDataAccessLevelCommand, Domain.Entities.AccessLevels.UserConditionalDataAccessLevel>
	{
		/// <summary>
		/// Initializes a new instance of the UpdateUserConditionalDataAccessLevelCommandHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public UpdateUserConditionalDataAccessLevelCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the CRUD DAO repository for updating UserConditionalDataAccessLevels.
		/// </summary>
		/// <returns>The CRUD DAO repository for UserConditionalDataAccessLevels.</returns>
		protected override ICRUDDAORepository<Domain.Entities.AccessLevels.UserConditionalDataAccessLevel> GetCRUDDAORepository()
		{
			// Retrieve and return the CRUD DAO repository for UserConditionalDataAccessLevels from the context
			return _context.UserConditionalDataAccessLevelRepository;
		}

		/// <summary>
		/// After an update, user access is queued for recalculation with the same 7-day login
		/// window used by create and delete.
		/// </summary>
		public override async Task<ICommandResult> Handle(UpdateUserConditionalDataAccessLevelCommand request, CancellationToken cancellationToken)
		{
			// The refresh runs even when the base update did not report OK, unlike the delete
			// handler.
			var result = await base.Handle(request, cancellationToken);

			// The type comes from the request, so a level moved from a help desk type to another
			// type triggers no refresh for the type it had before.
			if (Pelbefen.Domain.Entities.AccessLevels.Levels.IssueDataAccessLevel.GetAccessLevelTypes().Contains(request.AccessLevelType))
			{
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
