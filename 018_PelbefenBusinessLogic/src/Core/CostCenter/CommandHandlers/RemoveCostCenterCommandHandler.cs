using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.CostCenter.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.Core.CostCenter.CommandHandlers
{
    /// <summary>
    /// Handles removal of cost centers.
    /// </summary>
    public class RemoveCostCenterCommandHandler : DeleteCommandHandler<RemoveCostCenterCommand, Domain.Entities.Core.CostCenter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveCostCenterCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public RemoveCostCenterCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gets the CRUD repository for creating and managing entities.
        /// </summary>
        /// <returns>The CRUD repository interface.</returns>
        protected override ICRUDDAORepository<Domain.Entities.Core.CostCenter> GetCRUDDAORepository()
        {
            // Deletion is done entirely by the base handler through this repository, with no extra
            // checks for cost centers.
            return _context.CostCenterRepository;
        }
    }
}
