/*
 * Provides CRUD endpoints for person absence types at api/core/personAbsenceTypes through the
 * generic base, which uses request types from the CMDB namespaces. It also adds one list endpoint
 * whose query comes from the Core namespace.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    using AutoMapper;

    [Route("api/core/personAbsenceTypes")]
    [ApiController]
    [Authorize]
    public class PersonAbsenceTypesController : NewCRUDController<GetPersonAbsenceTypesListQuery, GetPersonAbsenceTypeQuery, CreatePersonAbsenceTypeCommand, UpdatePersonAbsenceTypeCommand, DeletePersonAbsenceTypeCommand>
    {
        public PersonAbsenceTypesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// The query type is written out in full because only the CMDB namespaces are imported, and
        /// its result goes through GetResult.
        /// </summary>
        [HttpGet("GetAllForList")]
        public async Task<IActionResult> GetAllForList([FromQuery] Pelbefen.Web.DTO.Core.PersonAbsenceType.Queries.GetPersonAbsenceTypesListInLineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
