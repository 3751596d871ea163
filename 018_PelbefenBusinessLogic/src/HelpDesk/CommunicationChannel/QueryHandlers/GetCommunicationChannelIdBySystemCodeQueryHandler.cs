/*
 * Looks up the id of the communication channel with a given system code and returns it wrapped in
 * a one-element list with an OK status.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.CommunicationChannel.QueryHandlers;

public class GetCommunicationChannelIdBySystemCodeQueryHandler : IRequestHandler<GetCommunicationChannelIdBySystemCodeQuery, ICommandResult> {
    private readonly DAOContext context;

    public GetCommunicationChannelIdBySystemCodeQueryHandler(DAOContext context) {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetCommunicationChannelIdBySystemCodeQuery request, CancellationToken cancellationToken) {

        // When the repository returns null, the status is still OK and the list holds a single
        // null entry.
        Guid? data = await context.CommunicationChanelRepository.GetCommunicationChannelIdBySystemCode(request.SystemCode);

        return new CommandResult() {
            Data = new List<Guid?> { data },
            CommandStatus = ResultStatus.OK
        };
    }
}
