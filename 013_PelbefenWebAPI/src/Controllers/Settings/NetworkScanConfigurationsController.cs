namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands;
    using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Queries;

    /// <summary>
    /// API controller for managing network scan configurations.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Authorize]
    [ApiController]
    [Route("api/settings/[controller]")]
    public class NetworkScanConfigurationsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetNetworkScanConfigurationListQuery,
            GetNetworkScanConfigurationQuery,
            CreateNetworkScanConfigurationCommand,
            UpdateNetworkScanConfigurationCommand,
            DeleteNetworkScanConfigurationCommand>(context, mediator, mapper);
}
