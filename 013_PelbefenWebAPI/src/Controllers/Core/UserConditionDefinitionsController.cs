/*
 * Exposes HTTP endpoints that create, update and delete user condition definitions of many kinds,
 * each a thin pass-through to MediatR. Every create or update action binds a kind-specific command
 * from the JSON body, sends it through the mediator to its handler, and turns the returned
 * ICommandResult into a response with a result helper inherited from the base controller. The
 * delete action instead builds its command from the route id. The class adds no fields of its own,
 * so the order in which actions are called does not matter to it.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands;
using Pelbefen.Web.DTO.Core.UserConditionDefinition.Queries;

namespace Pelbefen.Web.API.Controllers.Core;

/// <summary>
/// Every action template below is appended to this prefix. For example, creating a role condition
/// is a POST to api/core/UserConditionDefinitions/CreateUserHasRoleUserCondition. The class-level
/// [Authorize] means an unauthenticated caller is turned away before any action here runs.
/// </summary>
[Route("api/core/UserConditionDefinitions")]
[ApiController]
[Authorize]
public class UserConditionDefinitionsController : NewReadController<GetUserConditionDefinitionListQuery, GetUserConditionDefinitionQuery>
{
    /// <summary>
    /// Only the mediator is used by the actions in this class. The data context and mapper are
    /// handed straight to the base controller, which is parameterized with the list and single-item
    /// query types.
    /// </summary>
    public UserConditionDefinitionsController(DAOContext context, IMediator mediator, IMapper mapper)
        : base(context, mediator, mapper) { }

    /// <summary>
    /// Because of [ApiController], a body that fails binding or validation is answered with a 400
    /// before this method runs. The actions are virtual so a derived controller can replace one.
    /// </summary>
    [HttpPost("CreateUserWithBitAttributeValueCondition")]
    public virtual async Task<IActionResult> CreateUserWithBitAttributeValueCondition([FromBody] CreateUserWithBitAttributeValueConditionDefinitionCommand command)
    {
        // MediatR resolves the single handler registered for this command type. If none is
        // registered the call throws rather than returning, so a new command type needs a handler
        // before its endpoint can work. The handler's response must be assignable to
        // ICommandResult for this line to compile.
        ICommandResult result = await _mediator.Send(command);
        // CreateResult, UpdateResult and DeleteResult are inherited from the base controller and
        // map the command result to an HTTP response. Which helper an action calls decides the
        // response shape the caller receives.
        return CreateResult(result);
    }

    /// <summary>
    /// The {id} segment binds to a Guid parameter. A value that does not parse as a Guid fails
    /// model binding, and [ApiController] answers with a 400.
    /// </summary>
    [HttpPut("UpdateUserWithBitAttributeValueCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserWithBitAttributeValueCondition(Guid id, [FromBody] UpdateUserWithBitAttributeValueConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }
    /// <summary>
    /// Role, group and the later kinds all follow the same create/update pair. Adding a kind takes
    /// a new command type, a handler for it, and two actions with route templates not used
    /// elsewhere in the class. Two actions with the same verb and template would make ASP.NET Core
    /// report an ambiguous match at request time.
    /// </summary>
    [HttpPost("CreateUserHasRoleUserCondition")]
    public virtual async Task<IActionResult> CreateUserHasRoleCondition([FromBody] CreateUserHasRoleUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserHasRoleUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserHasRoleCondition(Guid id, [FromBody] UpdateUserHasRoleUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }
    [HttpPost("CreateUserHasGroupUserCondition")]
    public virtual async Task<IActionResult> CreateUserHasGroupCondition([FromBody] CreateUserHasGroupUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserHasGroupUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserHasGroupCondition(Guid id, [FromBody] UpdateUserHasGroupUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }
    /// <summary>
    /// Several create actions share this C# name and differ only in command type and route, and the
    /// same holds for the update name. The compiler accepts them as overloads, but at runtime
    /// ASP.NET Core chooses an action by its route template. Renaming a template therefore changes
    /// which endpoint a client reaches.
    /// </summary>
    [HttpPost("CreateUserFromOrganizationUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromOrganizationCondition([FromBody] CreateUserFromOrganizationUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromOrganizationUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromOrganizationCondition(Guid id, [FromBody] UpdateUserFromOrganizationUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// The bit, numeric and dictionary attribute variants of the organization condition each have
    /// their own command type. That way each body is bound against the properties of that variant
    /// only.
    /// </summary>
    [HttpPost("CreateUserFromOrganizationBitAttributeUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromOrganizationCondition([FromBody] CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromOrganizationBitAttributeUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromOrganizationCondition(Guid id, [FromBody] UpdateUserFromOrganizationBitAttributeUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPost("CreateUserFromOrganizationNumericAttributeUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromOrganizationCondition([FromBody] CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromOrganizationNumericAttributeUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromOrganizationCondition(Guid id, [FromBody] UpdateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }
    [HttpPost("CreateUserFromOrganizationDictionaryAttributeUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromOrganizationCondition([FromBody] CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromOrganizationDictionaryAttributeUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromOrganizationCondition(Guid id, [FromBody] UpdateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    /// <summary>
    /// Like every create action, this one performs no checks of its own. Anything wrong in the body
    /// is left to binding, to the command's validation, or to the handler.
    /// </summary>
    [HttpPost("CreateHasUserUserCondition")]
    public virtual async Task<IActionResult> CreateHasUserCondition([FromBody] CreateHasUserUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateHasUserUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateHasUserCondition(Guid id, [FromBody] UpdateHasUserUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    [HttpPost("CreateUserHasJobTitleUserCondition")]
    public virtual async Task<IActionResult> CreateUserHasJobTitleCondition([FromBody] CreateUserHasJobTitleUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserHasJobTitleUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserHasJobTitleCondition(Guid id, [FromBody] UpdateUserHasJobTitleUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// The agent condition and the two manager-of-any-structure conditions are grouped here, with
    /// their updates after them. Their position in the class has no effect on routing.
    /// </summary>
    [HttpPost("CreateUserIsAgentUserCondition")]
    public virtual async Task<IActionResult> CreateUserIsAgentCondition([FromBody] CreateUserIsAgentUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }
    [HttpPost("CreateUserIsManagerOfAnyOrganizationalStructureUserCondition")]
    public virtual async Task<IActionResult> CreateUserIsManagerOfAnyOrganizationalStructureUserCondition([FromBody] CreateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }
    [HttpPost("CreateUserIsManagerOfAnyLocationStructureUserCondition")]
    public virtual async Task<IActionResult> CreateUserIsManagerOfAnyLocationStructureUserCondition([FromBody] CreateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    /// <summary>
    /// Each update takes its changes only from the command in the body, which is bound separately
    /// from the id in the URL.
    /// </summary>
    [HttpPut("UpdateUserIsAgentUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserIsAgentCondition(Guid id, [FromBody] UpdateUserIsAgentUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }
    [HttpPut("UpdateUserIsManagerOfAnyLocationStructureUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserIsManagerOfAnyLocationStructureUserCondition(Guid id, [FromBody] UpdateUserIsManagerOfAnyLocationStructureUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }
    [HttpPut("UpdateUserIsManagerOfAnyOrganizationalStructureUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserIsManagerOfAnyOrganizationalStructureUserCondition(Guid id, [FromBody] UpdateUserIsManagerOfAnyOrganizationalStructureUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// The subordinates, department, location, organizational structure and company conditions that
    /// follow repeat the same pattern. Changing the shared dispatch means editing each pair.
    /// </summary>
    [HttpPost("CreateUserHasSubordinatesUserCondition")]
    public virtual async Task<IActionResult> CreateUserHasSubordinatesCondition([FromBody] CreateUserHasSubordinatesUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserHasSubordinatesUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserHasSubordinatesCondition(Guid id, [FromBody] UpdateUserHasSubordinatesUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    [HttpPost("CreateUserFromDepartmentUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromDepartmentCondition([FromBody] CreateUserFromDepartmentUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromDepartmentUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromDepartmentCondition(Guid id, [FromBody] UpdateUserFromDepartmentUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    [HttpPost("CreateUserFromLocationUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromLocationCondition([FromBody] CreateUserFromLocationUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromLocationUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromLocationCondition(Guid id, [FromBody] UpdateUserFromLocationUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// The organizational structure create and update actions use differently named command types.
    /// A client must send a body matching the type each route expects.
    /// </summary>
    [HttpPost("CreateUserFromOrganizationalStructureUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromOrganizationalStructureCondition([FromBody] CreateUserFromOrganizationalStructureUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromOrganizationalStructureUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromOrganizationalStructureCondition(Guid id, [FromBody] UpdateUserFromOrganizationalStructureConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    [HttpPost("CreateUserFromCompanyUserCondition")]
    public virtual async Task<IActionResult> CreateUserFromCompanyCondition([FromBody] CreateUserFromCompanyUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserFromCompanyUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserFromCompanyCondition(Guid id, [FromBody] UpdateUserFromCompanyUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// Nothing in this action inspects the email address. Any rule about its form belongs to the
    /// command's validation or its handler.
    /// </summary>
    [HttpPost("CreateUserEmailAddressUserCondition")]
    public virtual async Task<IActionResult> CreateUserEmailAddressCondition([FromBody] CreateUserEmailAddressUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPut("UpdateUserEmailAddressUserCondition/{id}")]
    public virtual async Task<IActionResult> UpdateUserEmailAddressCondition(Guid id, [FromBody] UpdateUserEmailAddressUserConditionDefinitionCommand command)
    {
        ICommandResult result = await _mediator.Send(command);
        return UpdateResult(result);
    }

    /// <summary>
    /// One delete route serves every kind of condition, so there is no per-kind delete. The handler
    /// receives only the id, whatever kind of definition it identifies.
    /// </summary>
    [HttpDelete("{id}")]
    public virtual async Task<IActionResult> Delete(Guid id)
    {
        // The command is built from the route id alone, so a DELETE needs no body. An id that
        // matches no definition is left for the handler and DeleteResult to report.
        DeleteUserConditionDefinitionCommand command = new DeleteUserConditionDefinitionCommand
        {
            Id = id,
        };
        ICommandResult result = await _mediator.Send(command);
        // Unlike the create and update actions, this one shapes its reply with DeleteResult. A
        // change to delete responses belongs in that helper rather than here.
        return DeleteResult(result);
    }
}
