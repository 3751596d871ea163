namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.ConfigurationTemplates.Queries;

    /// <summary>
    /// API controller for managing configuration templates.
    /// </summary>
    [Authorize]
    [ApiController]
    [Route("api/settings/[controller]")]
    public class ConfigurationTemplatesController : NewReadController<GetConfigurationTemplateListQuery, GetConfigurationTemplateQuery>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationTemplatesController"/> class.
        /// </summary>
        /// <param name="context">The DAO context.</param>
        /// <param name="mediator">The mediator service for handling requests.</param>
        /// <param name="mapper">The estate mapper service.</param>
        public ConfigurationTemplatesController(
            DAOContext context,
            IMediator mediator,
            IMapper mapper)
            : base(context, mediator, mapper)
        {
        }
    }
}
