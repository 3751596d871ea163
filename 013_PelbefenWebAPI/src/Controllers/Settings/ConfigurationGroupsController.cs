/*
 * Serves configuration groups through the generic NewCRUDController, typed with the group list and
 * single-item queries plus the create, update and delete commands. These run under
 * api/settings/ConfigurationGroups for authenticated callers. Apart from the inherited actions,
 * the class only keeps the injected application configuration in a field.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Configuration;
    using Newtonsoft.Json;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Shared;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;
    using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries;

    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class ConfigurationGroupsController : NewCRUDController<GetConfigurationGroupsListQuery, GetConfigurationGroupQuery, CreateConfigurationGroupCommand, UpdateConfigurationGroupCommand, DeleteConfigurationGroupCommand>
    {
        private readonly IConfiguration _configuration;

        public ConfigurationGroupsController(DAOContext context, IMediator mediator, IMapper mapper, IConfiguration configuration) : base(context, mediator, mapper)
        {
            _configuration = configuration;
        }
    }
}
