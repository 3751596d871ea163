/*
 * Creates an organizational structure by handing the whole request to
 * OrganizationalStructureService instead of the base create logic, then wraps the outcome in a
 * command result. The service is built on each call from the data context, the calling-user
 * service resolved in the constructor, and the service provider. Exceptions never leave Handle. An
 * HttpException keeps its status through its HResult cast to ResultStatus, and any other exception
 * becomes InternalServerError with its message.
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
using Pelbefen.Shared.Exceptions;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationalStructure.CommandHandlers {
	/// <summary>
	/// CommandHandler for <see cref="CreateOrganizationalStructureCommand"/>.
	/// Add new organizational structure to database.
	/// </summary>
	public class CreateOrganizationalStructureCommandHandler
		: CreateCommandHandler<CreateOrganizationalStructureCommand, Domain.Entities.Organizations.OrganizationalStructure> {
		private readonly ICallingUserService callingUserService;

		public CreateOrganizationalStructureCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
			: base(context, mapper, serviceProvider) {
			// GetService returns null instead of throwing when no registration exists, and that
			// null would then be passed on to the service.
			callingUserService = serviceProvider.GetService<ICallingUserService>();
		}

		/// <summary>
		/// Method for getting CRUD repository to work with in current Handler.
		/// </summary>
		/// <returns>CRUD repository to work with in current handler.</returns>
		protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetCRUDDAORepository() {
			return _context.OrganizationalStructuresRepository;
		}

		public override async Task<ICommandResult> Handle(CreateOrganizationalStructureCommand request, CancellationToken cancellationToken) {
			// A new service is created for each request, so no service state carries over between
			// calls.
			var orgStructureService = new OrganizationalStructureService(_context, callingUserService, serviceProvider);

			try {
				var result = await orgStructureService.AddNewStructure(request);
				return new CommandResult(result);
			} catch (HttpException e) {
				// The catch order matters here, because the general clause below would otherwise
				// take HttpException too and lose its status.
				return new CommandResult((ResultStatus)e.HResult, e.Message);
			} catch (Exception e) {
				return new CommandResult(ResultStatus.InternalServerError, e.Message);
			}
		}
	}
}
