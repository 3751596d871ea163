/*
 * Records that an app is installed on a mobile device as part of the agent's latest software scan.
 * Handle looks up the shared app entry by package name and adds one when none exists. It then
 * finds the agent's last scan and adds a link row joining that scan to the app. Both inserts stay
 * pending until the single CommitAsync at the end.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
	public class UpdateMobileSoftwareScanCommandHandler : UpdateCommandHandler<SendAppInstalledCommand, ScanMobileDeviceApp>
	{
		public UpdateMobileSoftwareScanCommandHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) { }

		public override async Task<ICommandResult> Handle(SendAppInstalledCommand request, CancellationToken cancellationToken)
		{
			// Try to get app
			var appId = await _context.UniqueMobileDeviceAppRepository.GetUniqueApplicationId(request.PackageName);

			// Create app if not exists
			if (!appId.HasValue)
			{
				// The new Id is kept in appId, so the link row below carries the same value as the
				// app row queued here.
				appId = Guid.NewGuid();

				var uniqueMobileDeviceApp = new UniqueMobileDeviceApp()
				{
					Id = appId.Value,
					IconId = request.IconId,
					Name = request.Name,
					PackageName = request.PackageName,
					IsSystem = request.IsSystem
				};

				await _context.UniqueMobileDeviceAppRepository.AddAsync(uniqueMobileDeviceApp);
			}

			// A later request with the same package name finds the existing app above, so that
			// request adds only another link row.
			var scanSoftwareId = await _context.ScanSoftware.GetLastScanByAgentId(request.AgentId);

			var entity = new ScanMobileDeviceApp()
			{
				ScanSoftwareId = scanSoftwareId,
				UniqueMobileDeviceAppId = appId.Value
			};

			await GetCRUDDAORepository().AddAsync(entity);
			await _context.CommitAsync();

			return new CommandResult(request.Id);
		}

		protected override ICRUDDAORepository<ScanMobileDeviceApp> GetCRUDDAORepository()
		{
			return _context.ScanMobileDeviceAppRepository;
		}

	}
}
