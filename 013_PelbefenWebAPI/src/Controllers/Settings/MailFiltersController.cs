namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.MailFilter.Commands;
    using Pelbefen.Web.DTO.Settings.MailFilter.Queries;

    /// <summary>
    /// API controller for managing MailFilters.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/mailFilters")]
    [ApiController]
    [Authorize]
    public class MailFiltersController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetMailFilterListQuery,
            GetMailFilterQuery,
            CreateMailFilterCommand,
            UpdateMailFilterCommand,
            DeleteMailFilterCommand>(context, mediator, mapper);
}
