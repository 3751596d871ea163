namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.Synchronization.Queries;

    /// <summary>
    /// API controller for reading directory service synchronization logs.
    /// </summary>
    [Route("api/settings/DirectoryServiceSynchronizationLogs")]
    [ApiController]
    public class DirectoryServiceSynchronizationLogsController(
        MediatR.IMediator mediator,
        DAOContext DAOContext,
        IMapper mapper) : NewReadController<
            GetDirectoryServiceSynchronizationListQuery,
            GetDirectoryServiceSynchronizationQuery>(DAOContext, mediator, mapper);
}
