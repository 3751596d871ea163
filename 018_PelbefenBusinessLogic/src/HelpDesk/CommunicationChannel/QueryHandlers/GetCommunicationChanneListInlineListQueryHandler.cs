/*
 * Returns communication channels as a slim list of ids and names, with each name resolved to the
 * current user's language. Handle asks the repository to load each channel's name translation
 * entries and fetches all channels matching the query. It then builds each list DTO by hand rather
 * than through AutoMapper.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries;
using DTO = Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;

namespace Pelbefen.BusinessLogic.HelpDesk.CommunicationChannel.QueryHandlers;

public class GetCommunicationChanneListInlineListQueryHandler : GetListQueryHandler<GetCommunicationChanneListInlineListQuery, Domain.Entities.HelpDdesk.CommunicationChannel>, IRequestHandler<GetCommunicationChanneListInlineListQuery, ICommandResult> {
    public GetCommunicationChanneListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
    }

    protected override IReadDAORepository<Domain.Entities.HelpDdesk.CommunicationChannel> GetReadDAORepository() {
        return _context.CommunicationChanelRepository;
    }

    public async override Task<ICommandResult> Handle(GetCommunicationChanneListInlineListQuery request, CancellationToken cancellationToken) {
        // Loading Name.Entries together with the channels lets GetText pick the right language
        // from the loaded data. A channel without a name gets a null Name in the DTO.
        request.AddWith("Name.Entries");
        var result = await GetReadDAORepository().GetAllAsync(request);

        return new CommandResult(result.Convert(x => new DTO.CommunicationChannelListDto {
            Id = x.Id,
            Name = x.Name?.GetText(_context.UserLanguage)
        }));
    }
}
