/*
 * Deletes a protocol definition after two checks: a missing definition yields NotFound, and a
 * definition with a system code yields Forbidden, both with an empty message. Only definitions
 * that pass both checks reach the base delete handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class RemoveProtocolDefinitionCommandHandler : DeleteCommandHandler<RemoveProtocolDefinitionCommand, Domain.Entities.AssetManagement.Protocols.ProtocolDefinition>
    {
        public RemoveProtocolDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Protocols.ProtocolDefinition> GetCRUDDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveProtocolDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The definition is loaded by the request id, and the first item of the returned data
            // is taken, or null when there is none.
            var protoDef = (await _context.ProtocolDefinitionRepository.GetAsync(request.Id)).Data.FirstOrDefault();

            if (protoDef == null)
            {
                return new CommandResult(ResultStatus.NotFound, "");
            }

            //if system defined return forbidden
            if (protoDef.SystemCode.HasValue)
            {
                return new CommandResult(ResultStatus.Forbidden, "");
            }


            // The deletion itself, including its result, is left to DeleteCommandHandler once both
            // checks pass.
            return await base.Handle(request, cancellationToken);


        }
    }
}
