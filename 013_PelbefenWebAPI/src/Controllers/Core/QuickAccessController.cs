/*
 * Serves the mobile agent configuration code to a caller who presents a token. The token is looked
 * up through the context's repository and checked for type and expiry, and only then is a
 * configuration query sent through the mediator.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.API.Controllers.Core
{
    [Route("api/Core/[controller]")]
    [ApiController]
    public class QuickAccessController : BaseController
    {
        public QuickAccessController(DAOContext context, IMediator mediator) : base(context, mediator) { }

        [HttpGet("GetMobileAgentConfigurationCode")]
        public async Task<IActionResult> GetMobileAgentConfigurationCode(string token)
        {
           
            SecurityToken? securityToken = await _context.SecurityTokenRepository.GetTokeByValue(token);

            // Missing, wrong-type or expired tokens all end in Forbid. The expiry check is a
            // strict less-than, so a token expiring exactly now still passes.
            if (securityToken == null || securityToken.TokenType != SecurityTokenType.MobileQrCode || securityToken.ExpirationDate < DateTime.UtcNow)
            {
                return Forbid();
            }
            // The activation type is fixed to Standard and the token is not passed on, so every
            // accepted token yields the same query.
            var query = new GetMobileAgentConfigurationCodeQuery() { ActivationType = (int)AgentActivationType.Standard};
            var result = await _mediator.Send(query);
            return GetResult(result);
        }
    }
}
