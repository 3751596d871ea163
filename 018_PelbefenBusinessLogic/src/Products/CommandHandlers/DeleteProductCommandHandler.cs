/*
 * Marks a product as removed. It loads the product by id, stamps the command with the current time
 * and the calling user, maps the command onto the loaded entity, then saves the edit and commits.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Product.Commands;

namespace Pelbefen.BusinessLogic.Products.CommandHandlers;

public class DeleteProductCommandHandler(
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper)
    : DeleteCommandHandler<DeleteProductCommand, Product>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;

    protected override ICRUDDAORepository<Product> GetCRUDDAORepository()
    {
        return _context.ProductRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteProductCommand request, CancellationToken cancellationToken)
    {
        var dao = await GetCRUDDAORepository().GetAsync(request.Id);

        // Nothing found: the lookup result is returned as is, and nothing is edited or committed.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }
        request.RemovedDate = DateTime.Now;
        request.RemovedByUserId = callingUserService.IdentityId;
        // Only the first match is updated; the mapping profile decides which command fields are
        // copied onto the entity.
        mapper.Map(request, dao.Data[0]);

        await GetCRUDDAORepository().EditAsync(dao.Data[0]);
        await _context.CommitAsync();
        return new CommandResult(dao);
    }
}
