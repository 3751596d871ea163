/*
 * Deletes a communication channel unless it is a system channel. The handler loads the channel by
 * id, and if that channel has a SystemCode value it returns Conflict. Otherwise it hands the
 * request to the base DeleteCommandHandler, which uses the repository given by
 * GetCRUDDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.CommunicationChannel.CommandHandlers
{
    public class RemoveCommunicationChannelCommandHandler : DeleteCommandHandler<RemoveCommunicationChannelCommand, Domain.Entities.HelpDdesk.CommunicationChannel>
    {
        public RemoveCommunicationChannelCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.CommunicationChannel> GetCRUDDAORepository()
        {
            return _context.CommunicationChanelRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveCommunicationChannelCommand request, CancellationToken cancellationToken)
        {
            // If no channel has this id, FirstOrDefault gives null, the comparison with true is
            // false, and the base handler decides how a missing id is reported. A channel with any
            // SystemCode value, even zero, is blocked.
            if ((await GetCRUDDAORepository().GetAsync(request.Id)).Data.FirstOrDefault()?.SystemCode.HasValue == true)
            {
                return new CommandResult(Utilities.ResultStatus.Conflict, "Cannot remove system сommunication сhannel");
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
