/*
 * Exposes authenticated HTTP endpoints that turn each request into a MediatR query or command,
 * send it through the mediator and convert the returned ICommandResult into an HTTP response. Read
 * actions bind their query object from the query string, or from the route for a single issue, and
 * pass the result to GetResult, which uses the result's status as the HTTP status code. The
 * TransferIssue post goes through CreateResult instead, so a successful transfer is reported as
 * 201. The controller keeps no state of its own beyond the context and mediator it hands to its
 * base class.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.Jira.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Utilities;

namespace Pelbefen.Web.API.Controllers.Extensions
{
    /// <summary>
    /// [Authorize] on the class covers every action, so requests without an authenticated user are
    /// turned away before any handler runs.
    /// </summary>
    [Route("api/Extensions/Jira")]
    [ApiController]
    [Authorize]
    public class JiraController : BaseController
    {
        public JiraController(DAOContext context, IMediator mediator) :
            base(context, mediator)
        { }

        // GET: api/<JiraController>/jiraIssueId
        [HttpGet("{jiraIssueId}")]
        public async Task<IActionResult> GetJiraIssuePrioritiesList([FromRoute] string jiraIssueId)
        {
            // The route value is copied into a new GetJiraIssueQuery. Literal segments outrank
            // parameter segments in ASP.NET Core routing, so GET api/Extensions/Jira/IssueTypes
            // reaches the IssueTypes action rather than this one with jiraIssueId set to
            // "IssueTypes".
            var result = await _mediator.Send(new GetJiraIssueQuery { JiraIssueId = jiraIssueId});
            return GetResult(result);
        }

        // GET: api/<JiraController>/issuePriorities
        [HttpGet("IssuePriorities")]
        public async Task<IActionResult> GetJiraIssuePrioritiesList([FromQuery] GetJiraIssuePrioritiesListQuery command)
        {
            // [FromQuery] binds query-string values onto the command's properties, and the bound
            // object is sent to its handler as it is.
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/issueTypes
        [HttpGet("IssueTypes")]
        public async Task<IActionResult> GetJiraIssueTypesList([FromQuery] GetJiraIssueTypesListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/projectList
        [HttpGet("ProjectList")]
        public async Task<IActionResult> GetJiraProjectList([FromQuery] GetJiraProjectListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/issueStatuses
        [HttpGet("IssueStatuses")]
        public async Task<IActionResult> GetJiraIssueStatusesList([FromQuery] GetJiraIssueStatusesListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/issueLabels
        [HttpGet("IssueLabels")]
        public async Task<IActionResult> GetJiraIssueLabelsList([FromQuery] GetJiraIssueLabelsListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/jiraTempoAccountList
        [HttpGet("JiraTempoAccountList")]
        public async Task<IActionResult> JiraTempoAccountList([FromQuery] GetJiraTempoAccountsListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/jiraFieldList
        [HttpGet("JiraFieldList")]
        public async Task<IActionResult> GetJiraFieldList([FromQuery] GetJiraFieldListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/user
        [HttpGet("User")]
        public async Task<IActionResult> GetUser([FromQuery] GetJiraUserQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/fieldConfiguration
        [HttpGet("FieldConfiguration")]
        public async Task<IActionResult> GetFieldConfiguration([FromQuery] GetJiraFieldConfigurationQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        // GET: api/<JiraController>/components
        [HttpGet("Components")]
        public async Task<IActionResult> GetComponents([FromQuery] GetComponentListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Casts the status enum to int and sends that number as the HTTP status code, with
        /// BaseController.PrepareResult building the body. For example, a status whose numeric
        /// value is 404 produces a 404 response.
        /// </summary>
        private IActionResult GetResult(ICommandResult result)
        {
            return this.StatusCode((int)result.CommandStatus, BaseController.PrepareResult(result));
        }
        private IActionResult CreateResult(ICommandResult result)
        {
            // Only an Ok status produces 201 Created; every other status
            // falls through to the plain status-code response.
            if (result.CommandStatus == ResultStatus.OK)
            {
                // This controller has no single lookup action to point a Location at, so the
                // result body is returned with the 201 status alone.
                return this.StatusCode(StatusCodes.Status201Created, BaseController.PrepareResult(result));
            }
            // Any status other than OK gets the same mapping as GetResult, so a failed transfer
            // reports its own status code instead of 201.
            return this.StatusCode((int)result.CommandStatus, BaseController.PrepareResult(result));
        }

        // POST api/<JiraController>/TransferIssue
        [HttpPost("TransferIssue")]
        public async Task<IActionResult> TransferIssue([FromBody] JiraTransferIssueCommand c)
        {
            // The transfer command is read from the JSON request body. Its result goes through
            // CreateResult rather than GetResult, so success becomes 201 Created.
            var result = await _mediator.Send(c);
            return this.CreateResult(result);
        }        
    }
}
