/*
 * Serves UI item templates at api/settings/UIItemTemplates to authenticated callers. The list,
 * single-item, create, update and delete endpoints are all inherited from NewCRUDController,
 * parameterised by the UIItemTemplate query and command types, and the constructor only forwards
 * its dependencies.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries;

namespace Pelbefen.Web.API.Controllers.Settings
{
  [Route("api/settings/UIItemTemplates")]
  [ApiController]
  [Authorize]
  public class UIItemTemplatesController : NewCRUDController<GetUIItemTemplateListQuery, GetUIItemTemplateQuery, CreateUIItemTemplateCommand, UpdateUIItemTemplateCommand, DeleteUIItemTemplateCommand>
  {
    public UIItemTemplatesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }
  }
}
