/*
 * Handles the single directory service workstation query entirely through the inherited
 * GetQueryHandler, which is typed to map DirectoryServiceWorkstation entities to
 * DirectoryServiceWorkstationDto. The class itself adds nothing but the choice of repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Web.DTO.CMDB.DirectoryService;
using Pelbefen.Web.DTO.CMDB.DirectoryService.Queries;

namespace Pelbefen.BusinessLogic.CMDB.DirectoryService.QueryHandlers
{
    public class GetDirectoryServiceWorkstationQueryHandler : GetQueryHandler<GetDirectoryServiceWorkstationQuery, DirectoryServiceWorkstation, DirectoryServiceWorkstationDto>
    {
        #region Constructors

        public GetDirectoryServiceWorkstationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        /// <summary>
        /// The only override: the inherited handler reads workstations from this repository, the
        /// same one the list handler uses.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<DirectoryServiceWorkstation> GetReadDAORepository()
            => this._context.DirectoryServiceWorkstation;
        #region Methods

        #endregion Methods
    }
}
