/*
 * Builds a warehouse document from the command without using the inherited create path. It maps
 * the command, assigns ids and a generated number, and stamps creator data on the document and on
 * each item. It then totals the items into the header and adds and commits everything in one step,
 * returning the new id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Warehouse;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Commands;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Warehouses.CommandHandlers;

public class CreateWarehouseDocumentCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : CreateCommandHandler<CreateWarehouseDocumentCommand, WarehouseDocument>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override ICRUDDAORepository<WarehouseDocument> GetCRUDDAORepository()
    {
        return _context.WarehouseDocumentRepository;
    }

    public override async Task<ICommandResult> Handle(CreateWarehouseDocumentCommand request, CancellationToken cancellationToken)
    {
        var dao = mapper.Map<WarehouseDocument>(request);
        var numberGenerator = new WarehouseDocumentNumberGenerator(_context);

        // The Id is set before the generator is called, so Generate receives a document that
        // already has its key.
        dao.Id = Guid.NewGuid();
        dao.Number = await numberGenerator.Generate(dao);
        dao.DralaDexId = _context.DralaDexId;

        dao.CreatedDate = DateTime.Now;
        dao.CreatedByUserId = callingUserService.IdentityId;

        decimal netValue = 0, grossValue = 0;
        var itemCount = 0;

        // With no item list the loop is skipped and every total stays zero. For items with net
        // values 10 and 15.5, the header gets NetValue 25.5 and ItemCount 2.
        dao.WarehouseDocumentItems?.ForEach(item =>
        {
            item.Id = Guid.NewGuid();
            item.CreatedDate = DateTime.Now;
            item.CreatedByUserId = callingUserService.IdentityId;

            netValue += item.NetValue;
            grossValue += item.GrossValue;
            itemCount++;
        });

        dao.NetValue = netValue;
        dao.GrossValue = grossValue;
        dao.ItemCount = itemCount;

        await GetCRUDDAORepository().AddAsync(dao);
        await _context.CommitAsync();

        return new CommandResult(dao.Id);
    }
}
