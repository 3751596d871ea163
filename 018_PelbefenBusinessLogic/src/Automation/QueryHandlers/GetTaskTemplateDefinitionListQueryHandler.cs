/*
 * Answers the task template list query from a remote API rather than from the local repository.
 * Handle opens a HelixApiClient built from the DAO context, fetches the public task templates,
 * copies each one into a new TaskTemplateDefinitionDO and wraps the list in a DataAccessResult
 * inside a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Automation;
using Pelbefen.Web.DTO.Automation;
using Pelbefen.Web.DTO.Automation.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Automation.QueryHandlers;

public class GetTaskTemplateDefinitionListQueryHandler(DAOContext context, IMapper mapper)
    : GetListQueryHandler<GetTaskTemplateDefinitionListQuery, TaskTemplateDefinitionDO>(context, mapper),
        IRequestHandler<GetTaskTemplateDefinitionListQuery, ICommandResult>
{
    protected override IReadDAORepository<TaskTemplateDefinitionDO> GetReadDAORepository()
        => _context.TaskTemplateDefinitionRepository;

    public override async Task<ICommandResult> Handle(GetTaskTemplateDefinitionListQuery request, CancellationToken cancellationToken)
    {
        // The using declaration disposes the client when Handle returns, after the templates have
        // been read.
        using var client = await HelixApiClient.CreateDefaultAsync(_context);

        var templates = await client.GetPublicTaskTemplates();
        var result = new List<TaskTemplateDefinitionDO>();

        templates.ForEach
        (
            (template) =>
            {
                // The remote template's Id is kept in ItmId, alongside its name and description.
                result.Add(new TaskTemplateDefinitionDO
                {
                    Name = template.Name,
                    Description = template.Description,
                    ItmId = template.Id
                });
            }
        );

        // The request is never read, so every template the client returns ends up in the result,
        // with no filtering or paging.
        return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<TaskTemplateDefinitionDO>(result));
    }
}
