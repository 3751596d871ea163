/*
 * Exposes user conditional data access levels under api/core/UserConditionalDataAccessLevels, with
 * the generic CRUD base closed over five level query and command types. The request types set
 * which DTOs the inherited actions bind and send. Authorize rejects unauthenticated callers, and
 * ApiController returns 400 when the bound input fails validation.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;


using Pelbefen.DataAccess.Core.Context;


using Pelbefen.Web.API.Controllers.Common;


using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Queries;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;

using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// New CRUD controller for UserConditionalDataAccessLevelsController
    /// </summary>
    [Route("api/core/UserConditionalDataAccessLevels")]
    [ApiController]
    [Authorize]
    public class UserConditionalDataAccessLevelsController : NewCRUDController<GetUserConditionalDataAccessLevelListQuery, GetUserConditionalDataAccessLevelQuery, CreateUserConditionalDataAccessLevelCommand, UpdateUserConditionalDataAccessLevelCommand, DeleteUserConditionalDataAccessLevelCommand>
    {
        /// <summary>
        /// The DAOContext, IMediator and IMapper are resolved per request by dependency injection
        /// and handed to the base unchanged.
        /// </summary>
        public UserConditionalDataAccessLevelsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }

}
