namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;
    using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Queries;

    /// <summary>
    /// API controller for managing processing activities records.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    [Route("api/settings/[controller]")]
    [ApiController]
    [Authorize]
    public class ProcessingActivitiesRecordsController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper) : NewCRUDController<
            GetProcessingActivitiesRecordListQuery,
            GetProcessingActivitiesRecordQuery,
            CreateProcessingActivitiesRecordCommand,
            UpdateProcessingActivitiesRecordCommand,
            DeleteProcessingActivitiesRecordCommand>(context, mediator, mapper);
}
