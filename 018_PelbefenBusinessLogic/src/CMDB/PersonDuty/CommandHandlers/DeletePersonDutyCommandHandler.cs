/*
 * Deletes a person duty through the generic delete handler, which works on the duty repository
 * chosen by GetCRUDDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonDuty.CommandHandlers
{
    internal class DeletePersonDutyCommandHandler : DeleteCommandHandler<DeletePersonDutyCommand, Domain.Entities.PersonDuties.PersonDuty>
    {
        private readonly DataPermissionService dataPermissionService;

        public DeletePersonDutyCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        /// <summary>
        /// Tells the base handler which repository to delete from.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.PersonDuties.PersonDuty> GetCRUDDAORepository()
        {
            return _context.PersonDutyRepository;
        }

        public override async Task<ICommandResult> Handle(DeletePersonDutyCommand request, CancellationToken cancellationToken)
        {
            // The request passes unchanged to the base handler, which performs the whole deletion.
            return await base.Handle(request, cancellationToken);
        }
    }
}
