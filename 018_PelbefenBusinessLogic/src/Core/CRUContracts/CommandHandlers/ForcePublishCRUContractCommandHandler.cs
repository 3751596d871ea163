/*
 * Handles the force-publish command by loading the contract by id and accepting it only while it
 * is Draft. It then marks the contract Published, records the system number and the publishing
 * user, and saves it. The status is set directly rather than through CRUContractWorkflow, and both
 * outcomes wrap one DTO carrying only a success flag.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

public class ForcePublishCRUContractCommandHandler : IRequestHandler<ForcePublishCRUContractCommand, ICommandResult>
{
    private readonly DAOContext context;

    public ForcePublishCRUContractCommandHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(ForcePublishCRUContractCommand request, CancellationToken cancellationToken)
    {
        // Only the first returned record is used; if none come back, entity is null.
        var entity = (await context.CRUContractRepository.GetAsync(request.Id)).Data.FirstOrDefault();
        var resultDto = new PublishCRUContractDto();

        // A missing or non-Draft contract returns Success false without editing or committing.
        if (entity == null || entity.OxStatus != CRUContractPelbefenStatus.Draft)
        {
            resultDto.Success = false;
            return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<PublishCRUContractDto>([resultDto]));
        }

        entity.OxStatus = CRUContractPelbefenStatus.Published;
        entity.CRUSystemNumber = request.CRUSystemNumber;
        entity.PublishedByUserId = context.UserIdentityId;
        // The commit follows the edit so that all three field changes are included.
        await context.CRUContractRepository.EditAsync(entity);
        await context.CommitAsync();
        resultDto.Success = true;
        return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<PublishCRUContractDto>([resultDto]));
    }
}
