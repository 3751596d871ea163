/*
 * Exposes read-only Active Directory endpoints under api/settings/ActiveDirectories, and callers
 * must be authenticated. Each action binds its query object from the query string, sends it
 * through MediatR and returns the handler's value as the response. The controller holds no logic
 * of its own, so every lookup and result shape lives in the handlers.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Pelbefen.Web.DTO.Settings.ActiveDirectory;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries;

namespace Pelbefen.Web.API.Controllers.Settings
{
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class ActiveDirectoriesController : ControllerBase
    {
        private IMediator mediator;

        public ActiveDirectoriesController(
            IMediator mediator)
        {
            this.mediator = mediator;
        }

        [HttpGet("GetDirectoryTree")]
        public async Task<ActionResult<DirectoryNodeDto>> GetDirectoryTree([FromQuery] GetActiveDirectoryNodeChildsQuery query)
        {
            // The handler's DirectoryNodeDto converts implicitly to ActionResult, so no status
            // mapping such as GetResult happens here, unlike the other controllers.
            return await this.mediator.Send(query);
        }

        [HttpGet("GetOrganizationalStructure")]
        public async Task<ActionResult<DirectoryNodeDto>> GetOrganizationalStructure([FromQuery] GetActiveDirectoryOrganizationalStructureQuery query)
        {
            return await this.mediator.Send(query);
        }

        [HttpGet]
        public async Task<ActionResult<DirectoryNodeDto>> Get([FromQuery] GetActiveDirectoryNodeQuery query)
        {
            return await this.mediator.Send(query);
        }


        /// <summary>
        /// This action forwards its query the same way, but the handler yields a list of domain
        /// schema attribute DTOs instead of a node.
        /// </summary>
        [HttpGet("GetActiveDirectoryClassAttributes")]
        public async Task<ActionResult<List<DTO.Settings.ActiveDirectory.DirectoryObject.DomainSchemaAttributeDto>>> GetActiveDirectoryClassAttributes([FromQuery] GetActiveDirectoryClassAttributesQuery query)
        {
            return await this.mediator.Send(query);
        }
    }
}
