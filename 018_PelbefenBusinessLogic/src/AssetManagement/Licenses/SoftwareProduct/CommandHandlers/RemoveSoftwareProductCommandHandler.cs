/*
 * Removes a software product via the shared DeleteCommandHandler. The class adds nothing but the
 * choice of SoftwareProductRepository and runs no checks of its own before the base delete.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.SoftwareProduct.CommandHandlers
{
    public class RemoveSoftwareProductCommandHandler :
        DeleteCommandHandler<RemoveSoftwareProductCommand, Domain.Entities.Licenses.SoftwareProduct>
    {

        public RemoveSoftwareProductCommandHandler(
            DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The repository the base delete handler works against.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.Licenses.SoftwareProduct> GetCRUDDAORepository()
        {
            return this._context.SoftwareProductRepository;
        }
    }
}
