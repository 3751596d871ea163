/*
 * Adds write actions on top of NewReadController's reads. Create sends the body command as
 * received. Update and Clone first copy the body into a new command through AutoMapper and then
 * write the route id into it. Delete builds its command from the id alone. Every command goes
 * through MediatR, and its result is converted by the matching base result helper.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.API.Controllers.Common;

[ApiController]
[Authorize]
public abstract class NewCRUDController<TGetListQuery, TGetQuery, TCreateCommand, TUpdateCommand, TDeleteCommand> : NewReadController<TGetListQuery, TGetQuery>
    where TGetListQuery : BaseListQuery
    where TGetQuery : BaseQuery
    where TCreateCommand : CreateCommand
    where TUpdateCommand : UpdateCommand
    where TDeleteCommand : DeleteCommand, new()
{
    /// <summary>
    /// Stored here because NewReadController's constructor takes the mapper but does not keep it.
    /// </summary>
    protected readonly IMapper mapper;

    public NewCRUDController(
        DAOContext context,
        IMediator mediator,
        IMapper mapper
        ) : base(context, mediator, mapper)
    {
        this.mapper = mapper;
    }

    [HttpPost]
    public virtual async Task<IActionResult> Create([FromBody] TCreateCommand command) => CreateResult(await this._mediator.Send(command));

    [HttpPut("{id}")]
    public virtual async Task<IActionResult> Update(Guid id, [FromBody] TUpdateCommand dto)
    {
        TUpdateCommand command = this.mapper.Map<TUpdateCommand>(dto);
        // Set after mapping, so the route id overrides any Id sent in the body.
        command.Id = id;
        return UpdateResult(await this._mediator.Send(command));
    }

    [HttpPost("Clone/{id}")]
    public virtual async Task<IActionResult> Clone(Guid id, [FromBody] CloneCommand dto)
    {
        var command = mapper.Map<CloneCommand>(dto);
        // The route id names the source record to copy, and the handler's result is reported like
        // an update.
        command.ClonedObjectId = id;
        var result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    [HttpDelete("{id}")]
    public virtual async Task<IActionResult> Delete(Guid id)
    {
        // The new() constraint on TDeleteCommand allows the command to be built from the route id
        // without a request body.
        TDeleteCommand command = new TDeleteCommand
        {
            Id = id
        };

        ICommandResult? commandResult = await this._mediator.Send(command);

        return DeleteResult(commandResult);
    }
}
