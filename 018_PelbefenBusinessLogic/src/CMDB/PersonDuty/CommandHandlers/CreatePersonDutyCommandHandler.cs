/*
 * Creates a person duty after checking that the person has no duty in the requested start-to-end
 * range. An overlap returns Conflict with a localized message; otherwise the duty is added and
 * committed, and its id is returned.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PersonDuties;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonDuty.CommandHandlers
{
    public class CreatePersonDutyCommandHandler : CreateCommandHandler<CreatePersonDutyCommand, Domain.Entities.PersonDuties.PersonDuty>
    {
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Resolved from the service provider in the constructor rather than injected directly, and
        /// used only for the conflict message.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> localizer;

        public CreatePersonDutyCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService, IServiceProvider serviceProvider)
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        protected override ICRUDDAORepository<Domain.Entities.PersonDuties.PersonDuty> GetCRUDDAORepository()
        {
            return _context.PersonDutyRepository;
        }

        public override async Task<ICommandResult> Handle(CreatePersonDutyCommand request, CancellationToken cancellationToken)
        {
            // Any duty of the same person returned for the range counts as an overlap; the entity
            // built from the request next is saved only when none is found.
            var test = await _context.PersonDutyRepository.GetAllAsync(request.PersonId, request.DutyStart, request.DutyEnd);

            Domain.Entities.PersonDuties.PersonDuty duty = new Domain.Entities.PersonDuties.PersonDuty(request);

            if (test.Data.Any())
            {
                // The English text is the key looked up in the shared resources, so changing it
                // changes which translation is found.
                return new CommandResult(ResultStatus.Conflict, localizer["Person already duties in time range. Duties of single person cannot overlap."].Value);
            }

            await _context.PersonDutyRepository.AddAsync(duty);
            await _context.CommitAsync();
            return new CommandResult(duty.Id);
        }
    }
}
