/*
 * Looks up the person tied to a configuration item and returns that nullable id in a one-element
 * list with OK status.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetPersonIdByConfigurationItemIdQueryHandler : IRequestHandler<GetPersonIdByConfigurationItemIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetPersonIdByConfigurationItemIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetPersonIdByConfigurationItemIdQuery request, CancellationToken cancellationToken)
        {
            Guid? id = await context.PersonDAORepository.GetPersonIdByConfigurationItemId(request.ConfigurationItemId);
            // Because the id is nullable, a configuration item with no person still gives OK
            // status with a list holding one null, never an empty list.
            return new CommandResult
            {
                Data = new List<Guid?>() { id },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
