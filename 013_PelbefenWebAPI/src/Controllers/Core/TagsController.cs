/*
 * Serves tags under api/core/tags by closing the generic CRUD base controller over five tag query
 * and command types. Authorize turns away unauthenticated callers before any inherited action
 * runs.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;


using Pelbefen.DataAccess.Core.Context;


using Pelbefen.Web.API.Controllers.Common;


using Pelbefen.Web.DTO.Core.Tags.Queries;
using Pelbefen.Web.DTO.Core.Tags.Commands;

using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.API.Controllers.Core
{
    /// <summary>
    /// New CRUD controller for TagsController
    /// </summary>
    [Route("api/core/tags")]
    [ApiController]
    [Authorize]
    public class TagsController : NewCRUDController<GetTagsListQuery, GetTagQuery, CreateTagCommand, UpdateTagCommand, DeleteTagCommand>
    {
        /// <summary>
        /// The context, mediator and mapper come from dependency injection and go unchanged to the
        /// base, which holds them. This class keeps no state of its own.
        /// </summary>
        public TagsController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }
    }

}
