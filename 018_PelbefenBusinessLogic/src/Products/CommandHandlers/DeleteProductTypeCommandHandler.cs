/*
 * Handles removal of a product type the same way as products. The type is looked up by id, the
 * command gets a removal time and the caller's identity, it is mapped onto the stored entity, and
 * the edited entity is saved and committed.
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

public class DeleteProductTypeCommandHandler (
    DAOContext context,
    ICallingUserService callingUserService,
    IMapper mapper)
    : DeleteCommandHandler<DeleteProductTypeCommand, ProductType>(context, mapper)
{
    private readonly ICallingUserService callingUserService = callingUserService;   
    
    protected override ICRUDDAORepository<ProductType> GetCRUDDAORepository()
    {
        return _context.ProductTypeRepository;
    }

    public override async Task<ICommandResult> Handle(DeleteProductTypeCommand request, CancellationToken cancellationToken)
    {
        var dao = await GetCRUDDAORepository().GetAsync(request.Id);

        // An id with no match returns the empty lookup result, with no edit and no commit.
        if (dao.Data.Count == 0)
        {
            return new CommandResult(dao);
        }
        // Local time, the same clock used for CreatedDate when a type is created.
        request.RemovedDate = DateTime.Now;
        request.RemovedByUserId = callingUserService.IdentityId;
        // Only Data[0] receives the mapped fields; any further matches are left unchanged.
        mapper.Map(request, dao.Data[0]);

        await GetCRUDDAORepository().EditAsync(dao.Data[0]);
        await _context.CommitAsync();
        return new CommandResult(dao);
    }
}
