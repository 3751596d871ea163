/*
 * Serves person absences at api/core/personAbsences entirely through the generic CRUD base, which
 * receives the five CMDB query and command types. The constructor only forwards its dependencies,
 * and the class-level Authorize covers the inherited actions.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries;

namespace Pelbefen.Web.API.Controllers.Core
{
    using AutoMapper;

    [Route("api/core/personAbsences")]
    [ApiController]
    [Authorize]
    public class PersonAbsencesController : NewCRUDController<GetPersonAbsencesListQuery, GetPersonAbsenceQuery, CreatePersonAbsenceCommand, UpdatePersonAbsenceCommand, DeletePersonAbsenceCommand>
    {
        public PersonAbsencesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }
}
