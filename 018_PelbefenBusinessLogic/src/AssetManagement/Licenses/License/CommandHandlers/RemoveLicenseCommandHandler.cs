/*
 * Deletes a license through the shared DeleteCommandHandler and adds no checks of its own. Its
 * only job is to point the base class at LicenseRepository.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.License.CommandHandlers
{
    public class RemoveLicenseCommandHandler :
        DeleteCommandHandler<RemoveLicenseCommand, Domain.Entities.Licenses.License>
    {

        public RemoveLicenseCommandHandler(
            DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the repository that the base DeleteCommandHandler works with.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.Licenses.License> GetCRUDDAORepository()
        {
            return this._context.LicenseRepository;
        }
    }
}
