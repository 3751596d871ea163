/*
 * Provides authenticated CRUD endpoints for data source synchronization configs at
 * api/cmdb/DataSourceSynchronizationConfig, all through the generic base closed over the list,
 * get, create, update and delete types. This class adds no actions, and its constructor only
 * passes its dependencies to the base.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.DataSource.Commands;
using Pelbefen.Web.DTO.CMDB.DataSource.Queries;

namespace Pelbefen.Web.API.Controllers.CMDB;

[ApiController]
[Route("api/cmdb/[controller]")]
[Authorize]
public class DataSourceSynchronizationConfigController : NewCRUDController<
        GetDataSourceSynchronizationConfigListQuery, // ListQuery
        GetDataSourceSynchronizationConfigQuery, // GetQuery
        CreateDataSourceSynchronizationConfigCommand, // CreateCommand
        UpdateDataSourceSynchronizationConfigCommand, // UpdateCommand
        DeleteDataSourceSynchronizationConfigCommand // DeleteCommand
    >
{
    public DataSourceSynchronizationConfigController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }

}
