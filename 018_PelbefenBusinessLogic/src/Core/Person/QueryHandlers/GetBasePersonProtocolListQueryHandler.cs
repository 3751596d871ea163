/*
 * Builds base protocol entries for a set of persons and returns them as BasePersonProtocolDto
 * items in a DataAccessResult. Handle sends the person ids and the Top value straight to the
 * repository and passes its list through. GetReadDAORepository names the person repository for the
 * GetListQueryHandler base, whose own list logic Handle replaces.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetBasePersonProtocolListQueryHandler : GetListQueryHandler<GetBasePersonProtocolListQuery, Domain.Entities.Users.Person>, IRequestHandler<GetBasePersonProtocolListQuery, ICommandResult>
    {
        public GetBasePersonProtocolListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Users.Person> GetReadDAORepository()
        {
            return _context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle(GetBasePersonProtocolListQuery request, CancellationToken cancellationToken)
        {
            // No access levels are applied at this layer, and Top is passed on exactly as the
            // request gives it.
            var basePersonProtocols = await _context.PersonDAORepository.GetBasePersonProtocolList(request.PersonIds, request.Top);
            return new CommandResult(new DataAccessResult<BasePersonProtocolDto>(basePersonProtocols));
        }
    }
}
