/*
 * Deletes an organizational structure by calling
 * OrganizationalStructureService.RemoveStructuresHierarchically with the request id, skipping the
 * base delete step. The service is created on each call from the data context, the calling-user
 * service resolved once in the constructor, and the service provider. Failures come back as
 * command results rather than exceptions. An HttpException's status is carried over through its
 * HResult, and every other exception maps to InternalServerError with its message.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using HttpException = Pelbefen.Shared.Exceptions.HttpException;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationalStructure.CommandHandlers {
	/// <summary>
	/// CommandHandler for <see cref="DeleteOrganizationalStructureCommand"/>.
	/// Delete specified organizational structure.
	/// </summary>
	internal class DeleteOrganizationalStructureCommandHandler
		: DeleteCommandHandler<DeleteOrganizationalStructureCommand, Domain.Entities.Organizations.OrganizationalStructure> {
		private readonly ICallingUserService callingUserService;

		public DeleteOrganizationalStructureCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
			: base(context, mapper, serviceProvider) {
			// The service is looked up from the provider instead of being injected directly.
			// GetService yields null when no registration exists.
			callingUserService = serviceProvider.GetService<ICallingUserService>();
		}

		/// <summary>
		/// Method for getting CRUD repository to work with in current Handler.
		/// </summary>
		/// <returns>CRUD repository to work with in current handler.</returns>
		protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetCRUDDAORepository() { return _context.OrganizationalStructuresRepository; }

		public override async Task<ICommandResult> Handle(DeleteOrganizationalStructureCommand request, CancellationToken cancellationToken) {
			var orgStructureService = new OrganizationalStructureService(_context, callingUserService, serviceProvider);

			try {
				// The service receives only the id, so finding and removing any nested structures
				// is left entirely to it.
				var result = await orgStructureService.RemoveStructuresHierarchically(request.Id);
				return new CommandResult(result);
			} catch (HttpException e) {
				// The integer HResult is cast directly to ResultStatus, so the status reported is
				// whatever number the thrower stored there. This clause must come before the
				// general one.
				return new CommandResult((ResultStatus)e.HResult, e.Message);
			} catch (Exception e) {
				return new CommandResult(ResultStatus.InternalServerError, e.Message);
			}
		}
	}
}
