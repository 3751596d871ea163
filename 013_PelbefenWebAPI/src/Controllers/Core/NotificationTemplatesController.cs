/*
 * Exposes notification templates over HTTP. The generic base controller supplies the list, get,
 * create, update and remove routes from the five request types passed to it, and this class adds
 * one GET that sends a placeholder-replacement query through MediatR.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Commands;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/[controller]")]
[ApiController]
public class NotificationTemplatesController(DAOContext context, IMediator mediator, IMapper mapper) : NewCRUDController<GetNotificationTemplateListQuery, GetNotificationTemplateQuery, CreateNotificationTemplateCommand, UpdateNotificationTemplateCommand, RemoveNotificationTemplateCommand>(context, mediator, mapper)
{
    /// <summary>
    /// The query object is bound from the query string, and the inherited GetResult turns the
    /// handler's ICommandResult into the response.
    /// </summary>
    [HttpGet("GetNotificationTemplateWithReplacedPlaceholdersQuery")]
    public async Task<IActionResult> GetNotificationTemplateWithReplacedPlaceholdersQuery([FromQuery] GetNotificationTemplateWithReplacedPlaceholdersQuery query)
    {
        var result = await _mediator.Send<ICommandResult>(query);
        return GetResult(result);
    }
}
