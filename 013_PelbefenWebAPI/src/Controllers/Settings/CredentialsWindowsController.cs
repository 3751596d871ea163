namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;
    using Pelbefen.Web.DTO.Settings.CredentialWindows.Queries;

    /// <summary>
    /// API controller for managing credentials.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class CredentialsWindowsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetCredentialWindowsListQuery,
            GetCredentialWindowsQuery,
            CreateCredentialWindowsCommand,
            UpdateCredentialWindowsCommand,
            DeleteCredentialWindowsCommand>(context, mediator, mapper);
}
