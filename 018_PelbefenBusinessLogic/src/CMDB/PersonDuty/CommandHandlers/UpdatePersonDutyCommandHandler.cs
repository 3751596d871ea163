/*
 * Updates a person duty only if its new start-to-end range does not overlap another duty of the
 * same person. The check runs against the person named in the request, so moving a duty to another
 * person tests that person's duties. When no other duty overlaps, the generic update handler
 * applies the change.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonDuty.CommandHandlers
{
    internal class UpdatePersonDutyCommandHandler : UpdateCommandHandler<UpdatePersonDutyCommand, Domain.Entities.PersonDuties.PersonDuty>
    {
        private readonly DataPermissionService dataPermissionService;
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdatePersonDutyCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService, IServiceProvider serviceProvider)
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
            // Resolved from the service provider, and used only for the conflict message.
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        protected override ICRUDDAORepository<Domain.Entities.PersonDuties.PersonDuty> GetCRUDDAORepository()
        {
            return _context.PersonDutyRepository;
        }

        public override async Task<ICommandResult> Handle(UpdatePersonDutyCommand request, CancellationToken cancellationToken)
        {
            var overlappingDuties = await _context.PersonDutyRepository.GetAllAsync(request.PersonId, request.DutyStart, request.DutyEnd);


            // The duty being edited is excluded by id, since the range search may return the duty
            // itself. For example, moving a duty from 9:00–17:00 to 10:00–18:00 finds only that
            // duty, so the update goes ahead.
            if (overlappingDuties.Data.Any(x => x.Id != request.Id))
            {
                return new CommandResult(ResultStatus.Conflict, localizer["Person already duties in time range. Duties of single person cannot overlap."].Value);
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
