/*
 * Returns mobile device backups for a grid by passing the query itself together with its AgentId,
 * BackupType and SearchPhrase to GetAllForGridAsync on the backup repository, then wrapping the
 * answer in a CommandResult. GetReadDAORepository hands the same repository to the
 * GetListQueryHandler base.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetMobileDeviceBackupListQueryHandler :
        GetListQueryHandler<GetMobileDeviceBackupListQuery, MobileDeviceBackup>,
        IRequestHandler<GetMobileDeviceBackupListQuery, ICommandResult>
    {
        public GetMobileDeviceBackupListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<MobileDeviceBackup> GetReadDAORepository()
        {
            return _context.MobileDeviceBackupRepository;
        }

        /// <summary>
        /// Filtering by agent, backup type and search text happens inside the repository; this
        /// handler only forwards the values.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetMobileDeviceBackupListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.MobileDeviceBackupRepository.GetAllForGridAsync(request, request.AgentId, request.BackupType, request.SearchPhrase));
        }
    }
}
