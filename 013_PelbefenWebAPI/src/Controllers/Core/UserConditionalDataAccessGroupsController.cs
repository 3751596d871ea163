/*
 * Exposes user conditional data access groups under api/core/UserConditionalDataAccessGroups by
 * closing the generic CRUD base over its group list, single-item, create, update and delete types.
 * Route matching ignores case, so the capitalised path also answers in lower case. Authorize
 * applies to every inherited action.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;


using Pelbefen.DataAccess.Core.Context;


using Pelbefen.Web.API.Controllers.Common;


using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;

using AutoMapper;
using MediatR;

namespace Pelbefen.Web.API.Controllers.Core
{

    /// <summary>
    /// New CRUD controller for UserConditionalDataAccessGroupsController
    /// </summary>
    [Route("api/core/UserConditionalDataAccessGroups")]
    [ApiController]
    [Authorize]
    public class UserConditionalDataAccessGroupsController : NewCRUDController<GetUserConditionalDataAccessGroupListQuery, GetUserConditionalDataAccessGroupQuery, CreateUserConditionalDataAccessGroupCommand, UpdateUserConditionalDataAccessGroupCommand, DeleteUserConditionalDataAccessGroupCommand>
    {
        /// <summary>
        /// Only forwards the injected context, mediator and mapper to the base controller. The
        /// class defines no actions beyond those it inherits.
        /// </summary>
        public UserConditionalDataAccessGroupsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }

}
