/*
 * Updates a widget definition after three early-exit checks: write permission on the target
 * record, a handler whose type name matches the request's type, and that handler's parameter
 * validation. Between the first two checks it saves the title translation and stores the resulting
 * id on the request. Only when every check passes does the base handler run the update against the
 * widget definition repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Security.Claims;

namespace Pelbefen.BusinessLogic.Core.WidgetDefinition.CommandHandlers
{
	internal class UpdateWidgetDefinitionCommandHandler : UpdateCommandHandler<UpdateWidgetDefinitionCommand, Pelbefen.Domain.Entities.Dashboards.WidgetDefinition>
	{
		/// <summary>
		/// A handler is chosen per request by WidgetTypeName; with duplicates, the first one wins.
		/// </summary>
		private readonly IEnumerable<WidgetHandler> widgetHandlers;
		private readonly TranslationService translationService;
		private readonly DataPermissionService dataPermissionService;

		public UpdateWidgetDefinitionCommandHandler(DAOContext context, IEnumerable<WidgetHandler> widgetHandlers, IMapper mapper, TranslationService translationService, DataPermissionService dataPermissionService)
			: base(context, mapper) { this.widgetHandlers = widgetHandlers; this.translationService = translationService; this.dataPermissionService = dataPermissionService; }

		protected override ICRUDDAORepository<Domain.Entities.Dashboards.WidgetDefinition> GetCRUDDAORepository() => _context.WidgetDefinitionRepository;

		public override async Task<ICommandResult> Handle(UpdateWidgetDefinitionCommand request, CancellationToken cancellationToken)
		{
			// Checked before the translation write, so a forbidden request leaves translations
			// untouched.
			if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.WidgetDefinition, request.Id, AccessLevel.Write))
				return new CommandResult(ResultStatus.Forbidden);

			var title = await translationService.AddOrUpdate(request.Title, "WidgetDefinition_Title");
			// A null result from AddOrUpdate keeps the request's existing TitleId.
			request.TitleId = title != null ? title.Id : request.TitleId;

			var widgetHandler = widgetHandlers.FirstOrDefault(c => c.WidgetTypeName == request.Type);
			if (widgetHandler == null)
				return new CommandResult(ResultStatus.BadRequest);
			var validationResult = widgetHandler.ValidateParameters(request.Parameters);
			// Any status code other than 200 is returned unchanged, so the update is skipped.
			if ((int)validationResult.CommandStatus != 200)
				return validationResult;

			return await base.Handle(request, cancellationToken);
		}
	}
}
