/*
 * Exposes authenticated list, get, create, update and delete endpoints for AI prompt definitions
 * by closing the generic NewCRUDController over five query and command types. Each type must sit
 * in the slot its trailing comment names, because the base decides which action uses which type.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands;
using Pelbefen.Web.DTO.AI.AIPromptDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.API.Controllers.AI;

[ApiController]
[Route("api/AI/AIPromptDefinitions")]
[Authorize()]
public class AIPromptDefinitionController : NewCRUDController<
    GetAIPromptDefinitionListQuery, // ListQuery
    GetAIPromptDefinitionQuery, // GetQuery
    CreateAIPromptDefinitionCommand, // CreateCommand
    UpdateAIPromptDefinitionCommand, // UpdateCommand
    DeleteAIPromptDefinitionCommand // RemoveCommand
>
{
    public AIPromptDefinitionController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
    {
    }
}
