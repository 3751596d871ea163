/*
 * Serves Active Directory synchronization configurations through the generic NewCRUDController.
 * The base is typed with five request types: a list query, a single-item query, and create, update
 * and delete commands. The class adds no actions of its own. Everything it serves comes from the
 * base under the api/settings/ActiveDirectorySynchronizationConfigurations prefix, and
 * authentication is required.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;
    using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries;

    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class ActiveDirectorySynchronizationConfigurationsController : NewCRUDController<
        GetActiveDirectorySynchronizationConfigurationsListQuery
        , GetActiveDirectorySynchronizationConfigurationQuery
        , CreateActiveDirectorySynchronizationConfigurationCommand
        , UpdateActiveDirectorySynchronizationConfigurationCommand
        , DeleteActiveDirectorySynchronizationConfigurationCommand>
    {
        public ActiveDirectorySynchronizationConfigurationsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
