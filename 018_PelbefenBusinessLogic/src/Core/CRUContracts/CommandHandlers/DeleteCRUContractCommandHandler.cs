/*
 * Deletes contracts by plugging the contract repository into the generic delete handler; Handle is
 * not overridden, so all delete behaviour comes from the base class and this type only picks the
 * repository.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

public class DeleteCRUContractCommandHandler : DeleteCommandHandler<DeleteCRUContractCommand, CRUContract>
{
    public DeleteCRUContractCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<CRUContract> GetCRUDDAORepository() => _context.CRUContractRepository;

}
