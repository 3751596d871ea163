/*
 * Serves contacts on api/core/contacts with the inherited CRUD actions plus list-shaped reads.
 * These cover contacts tied directly to an organization, a list-view projection and an id lookup
 * by external key. Each read binds its query from the query string and goes through the mediator
 * to GetResult.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using Pelbefen.Web.DTO.Core.Contact.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/contacts")]
[ApiController]
[Authorize]
public class ContactsController
    : NewCRUDController<GetContactListQuery, GetContactQuery, CreateContactCommand, UpdateContactCommand, DeleteContactCommand>
{
    public ContactsController(DAOContext context, MediatR.IMediator mediator, AutoMapper.IMapper mapper) :
        base(context, mediator, mapper)
    {
    }

    /// <summary>
    /// Overrides the base list action only to forward the same query to it, so the results match
    /// the base class's list action.
    /// </summary>
    public override Task<IActionResult> GetAll([FromQuery] GetContactListQuery command)
    {
        return base.GetAll(command);
    }

    /// <summary>
    /// Limited to contacts the handler treats as directly related to an organization, as opposed to
    /// the full contact list.
    /// </summary>
    [HttpGet("GetOrganizationDirectlyRelatedContactList")]
    public virtual async Task<IActionResult> GetOrganizationDirectlyRelatedContactList([FromQuery] GetOrganizationDirectlyRelatedContactListQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
    [HttpGet("GetAllForList")]
    public virtual async Task<IActionResult> GetAllForList([FromQuery] GetContactForListDataQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    /// <summary>
    /// Unlike the other added reads, this one is not virtual, so subclasses cannot override it.
    /// </summary>
    [HttpGet("GetContactIdByExternalKey")]
    public async Task<IActionResult> GetContactIdByExternalKey([FromQuery] GetContactIdByExternalKeyQuery q)
    {
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
}
