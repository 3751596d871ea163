/*
 * Exposes HTTP endpoints for form attribute tabs under api/core/FormAttributeTabs. Each action
 * turns the request into a MediatR command and awaits the handler's response through the inherited
 * _mediator. It then hands that response to an inherited result helper, which builds the HTTP
 * reply. The class also derives from a generic CRUD base, typed with the tab list, single, create,
 * update and delete message types.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MediatR;
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using System.Threading.Tasks;
using Pelbefen.Utilities;

namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// Class-level [Authorize] makes every action here require a request that passes the default
    /// authorization policy. [ApiController] answers invalid model state with 400 before the action
    /// runs.
    /// </summary>
    [ApiController]
    [Route("api/core/FormAttributeTabs")]
    [Authorize]
    public class FormAttributeTabsController : NewCRUDController<GetFormAttributeTabListQuery, GetFormAttributeTabQuery, CreateFormAttributeTabCommand, UpdateFormAttributeTabCommand, DeleteFormAttributeTabCommand>
    {
        public FormAttributeTabsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        [HttpPost]
        [Route("CreateFormAttributeTab")]
        public virtual async Task<IActionResult> Create([FromBody] CreateFormAttributeTabCommand command)
        {
            var response = await _mediator.Send(command);
            return CreateResult(response);
        }

        [HttpPost]
        [Route("UpdateFormAttributeTab")]
        public virtual async Task<IActionResult> Update([FromBody] UpdateFormAttributeTabCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        [HttpDelete]
        [Route("DeleteFormAttributeTab/{Id}")]
        public virtual async Task<IActionResult> DeleteFormAttributeTab(System.Guid Id)
        {
            // There is no body here, so the command is built from the path id, as in DELETE
            // api/core/FormAttributeTabs/DeleteFormAttributeTab/{guid}.
            var command = new DeleteFormAttributeTabCommand
            {
                Id = Id
            };

            var response = await _mediator.Send(command);
            return DeleteResult(response);
        }

        [HttpPost]
        [Route("UpdateOrderFormAttributeTabs")]
        public virtual async Task<IActionResult> UpdateOrderFormAttributeTabs(
            [FromBody] UpdateOrderFormAttributeTabsCommand command)
        {
            var response = await _mediator.Send(command);
            return UpdateResult(response);
        }

        [HttpPost]
        [Route("AssignAttributesToForms")]
        public virtual async Task<IActionResult> AssignAttributesToForms(
            [FromBody] AssignAttributesToFormsCommand command)
        {
            var response = await _mediator.Send(command);
            // On a non-OK status the usual update helper builds the reply. On OK the caller gets
            // 200 with response.Data alone as the body, not the whole response object.
            if (response.CommandStatus != ResultStatus.OK)
            {
                return UpdateResult(response);
            }
            return Ok(response.Data);
        }
    }
}
