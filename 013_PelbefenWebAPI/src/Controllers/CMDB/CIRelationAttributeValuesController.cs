/*
 * Serves CI relation attribute values to authenticated callers at
 * api/cmdb/cirelationattributevalues and adds no actions. The five generic arguments give
 * NewCRUDController its list, single, create, update and delete request types.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Queries;

namespace Pelbefen.Web.API.Controllers.CMDB {
[Route("api/cmdb/cirelationattributevalues")]
[ApiController]
[Authorize]
public class CIRelationAttributeValuesController : NewCRUDController<GetCIRelationAttributeValuesListQuery, GetCIRelationAttributeValueQuery, CreateCIRelationAttributeValueCommand, UpdateCIRelationAttributeValueCommand, DeleteCIRelationAttributeValueCommand> {
    /// <summary>
    /// Hands its dependencies to the base class unchanged.
    /// </summary>
    public CIRelationAttributeValuesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper) { }
}
}
