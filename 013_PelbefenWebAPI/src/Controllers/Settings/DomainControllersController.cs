/*
 * Handles domain controller settings over HTTP. The CRUD endpoints are inherited from
 * NewCRUDController, and this class adds a list endpoint for list views and a POST that tests a
 * domain controller. All actions require authentication, send their request to the mediator and
 * convert the handler's result with GetResult. Test outcomes are therefore reported in the same
 * shape as ordinary CRUD results.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.DomainController.Commands;
    using Pelbefen.Web.DTO.Settings.DomainController.Queries;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for managing domain controllers.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class DomainControllersController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetDomainControllersListQuery,
            GetDomainControllerQuery,
            CreateDomainControllerCommand,
            UpdateDomainControllerCommand,
            DeleteDomainControllerCommand>(context, mediator, mapper)
    {
        /// <summary>
        /// Gets all domain controllers for a list view.
        /// </summary>
        /// <param name="command">The query parameters.</param>
        /// <returns>The list of all domain controllers.</returns>
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery] GetDomainControllersListInlineListQuery command)
        {
            // The list-view query is bound from the query string and served by its own handler,
            // apart from the inherited list query.
            var result = await this._mediator.Send(command);
            return this.GetResult(result);
        }

        /// <summary>
        /// Test the domain controller.
        /// </summary>
        /// <param name="command">Query parameters.</param>
        /// <returns>Result of execution.</returns>
        [HttpPost("Test")]
        public virtual async Task<IActionResult> Test([FromBody] TestDomainControllerCommand command)
        {
            // The test command is read from the JSON body. The method is virtual, so a derived
            // controller may override it while keeping the route.
            var result = await this._mediator.Send(command);
            return this.GetResult(result);
        }
    }
}
