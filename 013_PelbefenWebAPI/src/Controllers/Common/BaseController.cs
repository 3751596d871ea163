/*
 * Base for API controllers that turns a command result into an HTTP response. PrepareResult builds
 * a dynamic body holding only the keys that have values, and each result helper then picks the
 * status: 201 Created, 204 No Content, or the command status cast straight to an HTTP code.
 */
using System.Collections.Generic;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.Web.API.Controllers.Common
{
    public abstract class BaseController : Controller
    {
        protected readonly DAOContext _context;
        protected readonly IMediator _mediator;

        protected BaseController(DAOContext context, IMediator mediator)
        {
            _context = context;
            _mediator = mediator;
        }

        /// <summary>
        /// Keys are added only when they have content, so clients must treat every one of them as
        /// optional.
        /// </summary>
        protected static dynamic PrepareResult(ICommandResult result)
        {
            dynamic response = new System.Dynamic.ExpandoObject();

            if (result.CommandStatus == ResultStatus.OK && result.Data != null)
            {
                response._data = result.Data;
            }

            if (result.Messages != null)
            {
                response._messages = result.Messages;
            }

            // The null-conditional check skips paging that is null as well as paging that is
            // empty.
            if (result.Paging?.Count > 0)
            {
                response._paging = result.Paging;
            }

            if (result.Styles?.Count > 0)
            {
                response._styles = result.Styles;
            }

            // A set Id replaces any _data assigned above with a one-element list holding only that
            // Id.
            if (result.Id != null)
            {
                dynamic data = new System.Dynamic.ExpandoObject();
                data.Id = result.Id!.Value;

                response._data = new List<object>
                {
                    data
                };
            }

            return response;
        }

        protected IActionResult GetResult(ICommandResult result)
        {
            dynamic response = PrepareResult(result);
            return StatusCode((int)result.CommandStatus, response);
        }

        protected IActionResult CreateResult(ICommandResult result)
        {
            dynamic response = PrepareResult(result);

            if (result.CommandStatus == ResultStatus.OK)
            {
                // The Location header is built from an action named "Get" on the derived
                // controller, with Id as its route value.
                return CreatedAtAction("Get", new { Id = result.Id }, response);
            }

            return StatusCode((int)result.CommandStatus, response);
        }

        protected IActionResult UpdateResult(ICommandResult result)
        {
            dynamic response = PrepareResult(result);
            return StatusCode((int)result.CommandStatus, response);
        }

        protected IActionResult DeleteResult(ICommandResult result)
        {
            dynamic response = PrepareResult(result);
            if (result.CommandStatus == ResultStatus.OK)
            {
                // On success the prepared body is dropped, because a 204 response carries no
                // content.
                return NoContent();
            }

            return StatusCode((int)result.CommandStatus, response);
        }
    }
}
