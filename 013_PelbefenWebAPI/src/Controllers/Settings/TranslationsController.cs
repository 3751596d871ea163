/*
 * Serves translations at api/settings/translations with CRUD from NewCRUDController, all behind
 * [Authorize] except the list read. Two extra actions forward bound requests through MediatR: a
 * POST that removes unused translations, and a GET that returns an inline list.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Settings
{
  [Route("api/settings/translations")]
  [ApiController]
  [Authorize]
  public class TranslationsController : NewCRUDController<GetTranslationListQuery, GetTranslationQuery, CreateTranslationCommand, UpdateTranslationCommand, DeleteTranslationCommand>
  {
    public TranslationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// AllowAnonymous on this action overrides the class-level Authorize, so the translation list
    /// can be fetched without signing in. The override itself only forwards to the base
    /// implementation.
    /// </summary>
    [AllowAnonymous]
    public override Task<IActionResult> GetAll([FromQuery] GetTranslationListQuery command)
    {
      return base.GetAll(command);
    }

    [HttpPost("RemoveUnusedTranslations")]
    public virtual async Task<IActionResult> RemoveUnusedTranslations([FromBody] RemoveUnusedTranslationsCommand command)
    {
      var m = await _mediator.Send(command);
      var c = m as ICommandResult;
      return CreateResult(c);
    }

    [HttpGet("GetAllForList")]
    public async Task<IActionResult> GetAllForList([FromQuery] GetTranslationListInLineListQuery command)
    {
      var m = await _mediator.Send(command);
      var c = m as ICommandResult;
      return GetResult(c);
    }
  }
}
