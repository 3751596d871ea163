/*
 * Handles file repository CRUD at api/core/filerepositories through NewCRUDController and adds a
 * lookup by type.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.FileRepository.Commands;
using Pelbefen.Web.DTO.Core.FileRepository.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/filerepositories")]
[Authorize]
[ApiController]
public class FileRepositoryController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewCRUDController<GetFileRepositoryListQuery, GetFileRepositoryQuery, CreateFileRepositoryCommand,
        UpdateFileRepositoryCommand, RemoveFileRepositoryCommand>(context, mediator, mapper)
{
    /// <summary>
    /// AllowAnonymous overrides the class-level Authorize, so this action answers unauthenticated
    /// callers, unlike the rest of this controller. The query is bound from the query string and
    /// its reply is wrapped by GetResult.
    /// </summary>
    [HttpGet("GetByType")]
    [AllowAnonymous]
    public virtual async Task<IActionResult> GetByType([FromQuery] GetFileRepositoryByTypeQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

}
