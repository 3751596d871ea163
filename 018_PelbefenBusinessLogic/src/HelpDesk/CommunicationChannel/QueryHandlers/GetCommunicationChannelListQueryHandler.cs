/*
 * Returns the full communication channel list. Each entity is mapped with AutoMapper and then
 * given its name in the current user's language. The name translation entries are requested along
 * with the query, so the translated text can be read from each loaded entity.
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

public class GetCommunicationChannelListQueryHandler : GetListQueryHandler<GetCommunicationChannelListQuery, Domain.Entities.HelpDdesk.CommunicationChannel>, IRequestHandler<GetCommunicationChannelListQuery, ICommandResult> {
    public GetCommunicationChannelListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
    }

    protected override IReadDAORepository<Domain.Entities.HelpDdesk.CommunicationChannel> GetReadDAORepository() {
        return _context.CommunicationChanelRepository;
    }

    public async override Task<ICommandResult> Handle(GetCommunicationChannelListQuery request, CancellationToken cancellationToken) {
        request.AddWith("Name.Entries");
        var result = await GetReadDAORepository().GetAllAsync(request);

        return new CommandResult(result.Convert(x => {
            var dto = mapper.Map<DTO.CommunicationChannelDto>(x);

            // NameTranslated is set after mapping, so it overrides whatever the mapper put there.
            // It stays null for a channel with no name.
            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            return dto;
        }));
    }
}
