/*
 * Deletes an attribute definition after two guards, each returning a Conflict result with a
 * localized message. The first asks the repository whether the attribute may be deleted at all,
 * and the second whether any form uses it; only when both pass is the attribute removed. The
 * calling user service and the localizer are resolved from the service provider given to the
 * constructor. The override carries out the removal itself and returns the deleted id.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using ResultStatus = Pelbefen.Utilities.ResultStatus;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.CommandHandlers;

internal class DeleteAttributeDefinitionCommandHandler : DeleteCommandHandler<DeleteAttributeDefinitionCommand, AttributeDefinition>
{
    private readonly ICallingUserService callingUserService;
    private readonly IStringLocalizer<SharedResource> localizer;
    public DeleteAttributeDefinitionCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
        callingUserService = serviceProvider.GetService<ICallingUserService>();
        localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
    }

    protected override ICRUDDAORepository<AttributeDefinition> GetCRUDDAORepository() => _context.AttributeDefinitionDAORepository;

    public override async Task<ICommandResult> Handle(DeleteAttributeDefinitionCommand request, CancellationToken cancellationToken)
    {
        // Compared with false explicitly, so only a false answer blocks the delete.
        if (await _context.AttributeDefinitionDAORepository.CanDelete(request.Id) == false)
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Cannot remove system attribute!"].Value);
        }

        // Runs only after the first guard passes, so a system attribute that is also on a form
        // reports the system message.
        if (await _context.FormDefinitionCondition.ExistsFormWithAttribute(request.Id))
        {
            return new CommandResult(ResultStatus.Conflict, localizer["Cannot remove attribute that is used on form!"].Value);
        }

        // The calling user's identity id is passed with the id of the attribute to remove.
        await _context.AttributeDefinitionDAORepository.RemoveAsync(request.Id, callingUserService.IdentityId);
        return new CommandResult(request.Id);
    }
}
