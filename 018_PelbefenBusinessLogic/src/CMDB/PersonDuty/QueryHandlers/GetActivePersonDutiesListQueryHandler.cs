/*
 * Returns the active person duties, as the duty repository selects them, mapped to PersonDutyDto;
 * the request's contents are not read.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonDuty;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonDuty.QueryHandlers
{
    /// <summary>
    /// Implements the request handler interface directly rather than through a generic base
    /// handler, so it holds its own context and mapper.
    /// </summary>
    public class GetActivePersonDutiesListQueryHandler : IRequestHandler<GetActivePersonDutiesListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;

        public GetActivePersonDutiesListQueryHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public async Task<ICommandResult> Handle(GetActivePersonDutiesListQuery request, CancellationToken cancellationToken)
        {
            var dao = await context.PersonDutyRepository.GetActiveAllAsync();
            // Convert maps each entity in the repository result to a DTO.
            return new CommandResult(dao.Convert(x => mapper.Map<PersonDutyDto>(x)));
        }
    }
}
