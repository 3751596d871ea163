/*
 * Handles a report that an app was uninstalled from a mobile device. The package name is resolved
 * to a unique application id, that id to a scan app record id, and that record is removed. An
 * unknown package returns BadRequest; a known package with no scan record succeeds without
 * changes.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class RemoveMobileAppFromSoftwareScanCommandHandler : UpdateCommandHandler<SendAppUninstalledCommand, ScanMobileDeviceApp>
    {

        public RemoveMobileAppFromSoftwareScanCommandHandler(DAOContext context, IMapper mapper)
          : base(context, mapper)
        {

        }

        public override async Task<ICommandResult> Handle(SendAppUninstalledCommand request, CancellationToken cancellationToken)
        {
            // Returns a nullable id; null means no unique application matches the package name.
            var uniqueMobileDeviceApp = await _context.UniqueMobileDeviceAppRepository.GetUniqueApplicationId(request.PackageName);
            if (uniqueMobileDeviceApp == null)
            {
                return new CommandResult(ResultStatus.BadRequest, "Unique application is not found");
            }
            // One scan record id is looked up per unique application id, so at most one record is
            // removed per command.
            var mobileDeviceApp = await _context.ScanMobileDeviceAppRepository.GetScanMobileDeviceAppIdByUniqueMobileDeviceAppId(uniqueMobileDeviceApp.Value);
            if(mobileDeviceApp != null)
            {
                await _context.ScanMobileDeviceAppRepository.RemoveAsync(mobileDeviceApp.Value);
            }
            return new CommandResult(request.Id);
        }
        protected override ICRUDDAORepository<ScanMobileDeviceApp> GetCRUDDAORepository()
        {
            // The ! only silences nullable warnings; it performs no check at run time.
            return _context.ScanMobileDeviceAppRepository!;
        }
    }

}
