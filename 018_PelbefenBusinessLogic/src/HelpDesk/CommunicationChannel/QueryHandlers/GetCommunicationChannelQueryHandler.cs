/*
 * Loads a single communication channel by id and maps it to the same DTO the list handler uses. It
 * also fills in the channel's name in the current user's language.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.CommunicationChannel.Queries;
using DTO = Pelbefen.Web.DTO.HelpDesk.CommunicationChannel;

namespace Pelbefen.BusinessLogic.HelpDesk.CommunicationChannel.QueryHandlers;

public class GetCommunicationChannelQueryHandler : GetQueryHandler<GetCommunicationChannelQuery, Domain.Entities.HelpDdesk.CommunicationChannel> {
    public GetCommunicationChannelQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
    }

    protected override IReadDAORepository<Domain.Entities.HelpDdesk.CommunicationChannel> GetReadDAORepository() {
        return _context.CommunicationChanelRepository;
    }
    public async override Task<ICommandResult> Handle(GetCommunicationChannelQuery request, CancellationToken cancellationToken) {
        // Name.Entries is added before GetAsync because the request is passed on to the
        // repository, and the translated name needs those entries loaded.
        request.AddWith("Name.Entries");
        var result = await GetReadDAORepository().GetAsync(request.Id, request);

        // The same mapping and translation step as in the list handler is applied to whatever
        // entity GetAsync loaded.
        return new CommandResult(result.Convert(x => {
            var dto = mapper.Map<DTO.CommunicationChannelDto>(x);

            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            return dto;
        }));
    }
}
