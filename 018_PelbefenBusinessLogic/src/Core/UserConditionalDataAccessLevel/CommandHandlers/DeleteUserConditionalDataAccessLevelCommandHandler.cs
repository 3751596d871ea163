using Pelbefen.Utilities;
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
	/// Handler for processing DeleteUserConditionalDataAccessLevelCommand commands and delete UserConditionalDataAccessLevel.
	/// </summary>
	public class DeleteUserConditionalDataAccessLevelCommandHandler : DeleteCommandHandler<DeleteUserConditionalDataAccessLevelCommand, Domain.Entities.AccessLevels.UserConditionalDataAccessLevel>
	{
		/// <summary>
		/// Initializes a new instance of the DeleteUserConditionalDataAccessLevelCommandHandler class.
		/// </summary>
		/// <param name="context">The DAO context.</param>
		/// <param name="mapper">The mapper.</param>
		public DeleteUserConditionalDataAccessLevelCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gets the CRUD DAO repository for deleting UserConditionalDataAccessLevels.
		/// </summary>
		/// <returns>The CRUD DAO repository for UserConditionalDataAccessLevels.</returns>
		protected override ICRUDDAORepository<Domain.Entities.AccessLevels.UserConditionalDataAccessLevel> GetCRUDDAORepository()
		{
			// Retrieve and return the CRUD DAO repository for UserConditionalDataAccessLevels from the context
			return _context.UserConditionalDataAccessLevelRepository;
		}

		/// <summary>
		/// The refresh runs only after a successful delete, and it needs the level's type.
		/// </summary>
		public override async Task<ICommandResult> Handle(DeleteUserConditionalDataAccessLevelCommand request, CancellationToken cancellationToken)
		{
			// The type is read before the delete because the row is gone afterwards and the type
			// can no longer be looked up.
			var accessLevelType = await _context.UserConditionalDataAccessLevelRepository.GetAccessLevelType(request.Id);

			var result = await base.Handle(request, cancellationToken);

			// A failed or forbidden delete returns early, so no user access refresh is queued for
			// a level that still exists.
			if (result.CommandStatus != ResultStatus.OK)
			{
				return result;
			}

			// it has been deleted, so we clean up user access
			if (accessLevelType.HasValue && Pelbefen.Domain.Entities.AccessLevels.Levels.IssueDataAccessLevel.GetAccessLevelTypes().Contains(accessLevelType.Value))
			{
				await new IssueUserAccessService(_context).AddAllAgentsAndNonAgentsLoggedInSinceToQueue(DateTime.Now.AddDays(-7));
			}
			else if (accessLevelType == DataAccessLevelType.IssueCategoryDataAccessLevel)
			{
				await new IssueCategoryUserAccessService(_context).AddAllAgentsAndNonAgentsLoggedInSinceToQueue(DateTime.Now.AddDays(-7));
			}

			return result;
		}
	}
}
