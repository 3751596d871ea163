/*
 * Exposes authenticated GET endpoints under api/Extensions/Redmine. Each action binds a query
 * object from the query string, sends it through MediatR and returns the handler's ICommandResult
 * through the private GetResult, which turns the result's status into the HTTP status code.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Redmine.Queries;

namespace Pelbefen.Web.API.Controllers.Extensions
{
    [Route("api/Extensions/Redmine")]
    [ApiController]
    [Authorize]
    public class RedmineController : BaseController
    {
        public RedmineController(DAOContext context, IMediator mediator) :
            base(context, mediator)
        { }

        // GET: api/<Redmine>/Projects
        [HttpGet("Projects")]
        public async Task<IActionResult> GetAllProjects([FromQuery] GetRedmineProjectListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<Redmine>/Trackers
        [HttpGet("Trackers")]
        public async Task<IActionResult> GetAllTrackers([FromQuery] GetRedmineTrackerListQuery command) {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<Redmine>/TimeEntries
        [HttpGet("TimeEntries")]
        public async Task<IActionResult> GetTimeEntries([FromQuery] GetRedmineTimeEntryActivityListQuery command)
        {
            // The TimeEntries route sends a time-entry activity list query, so its handler decides
            // what this endpoint returns.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<Redmine>/CustomFields
        [HttpGet("CustomFields")]
        public async Task<IActionResult> GetCustomFields([FromQuery] GetRedmineCustomFieldListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// The status enum's numeric value is used directly as the HTTP status code, and the base
        /// class's PrepareResult builds the response body.
        /// </summary>
        private IActionResult GetResult(ICommandResult result)
        {
            return this.StatusCode((int)result.CommandStatus, BaseController.PrepareResult(result));
        }
    }
}
