/*
 * Answers the license inventory grid query by handing the whole query object to
 * LicenseInventoryRepository.GetAllForGridAsync and wrapping what comes back in a CommandResult.
 * Unlike the other handlers here, it implements the MediatR interface directly instead of deriving
 * from a shared base handler.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.QueryHandlers
{
    public class GetLicenseInventoryGridInlineListQueryHandler : MediatR.IRequestHandler<GetLicenseInventoryGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetLicenseInventoryGridInlineListQueryHandler(DAOContext context,
            ICallingUserService userService)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetLicenseInventoryGridInlineListQuery request, CancellationToken cancellationToken)
        {
            // The request is passed through untouched, so any filtering or paging is left to the
            // repository.
            return new CommandResult(await this.context.LicenseInventoryRepository.GetAllForGridAsync(request));
        }
    }
}
