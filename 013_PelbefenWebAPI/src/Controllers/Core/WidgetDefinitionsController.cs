/*
 * Serves widget definitions under an authenticated route, combining the generic CRUD actions of
 * the base controller with one extra list endpoint that sends its query through the mediator.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Route("api/core/widgetdefinitions")]
    [ApiController]
    [Authorize]
    public class WidgetDefinitionsController : NewCRUDController<GetWidgetDefinitionListQuery, GetWidgetDefinitionQuery, CreateWidgetDefinitionCommand, UpdateWidgetDefinitionCommand, DeleteWidgetDefinitionCommand>
    {
        public WidgetDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

		[HttpGet("GetAllForList")]
		public async Task<IActionResult> GetAllForList([FromQuery] GetWidgetDefinitionListInlineListQuery command)
		{
			// The send task is converted with as to Task<ICommandResult>, so its awaited value
			// reaches GetResult typed as a command result.
			var result = await (_mediator.Send(command) as Task<ICommandResult>);
			return GetResult(result);
		}
    }
}
