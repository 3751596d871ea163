/*
 * Moves a contract's OxStatus on by asking CRUContractWorkflow to apply the requested action to
 * the current status, stamps the change time with local DateTime.Now and saves. The contract is
 * loaded with its Changes and Parties included. Every outcome, failure included, is wrapped as a
 * one-element list of PublishCRUContractDto whose Success flag and Message tell the caller what
 * happened, rather than as an error status.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;
using Pelbefen.Web.DTO.Core.CRUContract;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

public class EditCRUContractOxStatusCommandHandler : IRequestHandler<EditCRUContractOxStatusCommand, ICommandResult>
{
    private readonly DAOContext context;

    public EditCRUContractOxStatusCommandHandler(
        DAOContext context    )
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(EditCRUContractOxStatusCommand request, CancellationToken cancellationToken)
    {
        // The includes are added to the request itself, which is also the query passed to
        // GetAsync.
        request.AddWith("Changes");
        request.AddWith("Parties");

        var itemdao = await context.CRUContractRepository.GetAsync(request.Id, request);
        var item = itemdao.Data.FirstOrDefault();

        var resultDto = new PublishCRUContractDto();

        if (item == null)
        {
            resultDto.Success = false;
            resultDto.Message = "Nie udało się zmienić statusu";
            return new CommandResult(new DataAccessResult<PublishCRUContractDto>(new List<PublishCRUContractDto>() { resultDto }));
        }

        var before = item.OxStatus;
        var action = request.Action;

        // An InvalidOperationException from the workflow means the action was not accepted for the
        // current status; the item is then not saved and the same failure DTO as for a missing
        // contract is returned.
        try
        {
            item.OxStatus = CRUContractWorkflow.Apply(action, before);
            item.OxStatusChangeDate = DateTime.Now;
        }
        catch (InvalidOperationException)
        {
            resultDto.Success = false;
            resultDto.Message = "Nie udało się zmienić statusu";
            return new CommandResult(new DataAccessResult<PublishCRUContractDto>(new List<PublishCRUContractDto>() { resultDto }));

        }

        await context.CRUContractRepository.EditAsync(item);

        await context.CommitAsync();
        // Success is set only after CommitAsync returns, so an exception while saving never
        // reports success.
        resultDto.Success = true;

        return new CommandResult(new DataAccessResult<PublishCRUContractDto>(new List<PublishCRUContractDto>() { resultDto }));
    }
}
