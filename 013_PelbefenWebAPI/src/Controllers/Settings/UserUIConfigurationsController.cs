/*
 * Serves per-user UI configurations at api/settings/useruiconfigurations to authenticated callers.
 * All CRUD endpoints come from NewCRUDController, driven by the UIConfiguration query and command
 * types.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Settings
{
  [Route("api/settings/useruiconfigurations")]
  [ApiController]
  [Authorize]

  public class UserUIConfigurationsController : NewCRUDController<GetUIConfigurationsListQuery, GetUIConfigurationQuery, CreateUIConfigurationCommand, UpdateUIConfigurationCommand, DeleteUIConfigurationCommand>
  {
    public UserUIConfigurationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// The override adds no attributes of its own and only calls the base Create, so requests are
    /// handled as in the inherited action.
    /// </summary>
    public override Task<IActionResult> Create([FromBody] CreateUIConfigurationCommand command)
    {
      return base.Create(command);
    }
  }
}
