/*
 * Looks up the configuration item id linked to a person and reports a NotFound status when there
 * is none. A missing person id and a lookup with no match give the same reply.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemIdQueryHandler : IRequestHandler<GetConfigurationItemIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetConfigurationItemIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetConfigurationItemIdQuery request, CancellationToken cancellationToken)
        {

            Guid? result = null;

            // Without a person id, no lookup is made and result stays null.
            if (request.PersonId != null)
            {
                result = await context.ConfigurationItemRepository.GetConfigurationItemIdByPersonId((Guid)request.PersonId);
            }

            // The not-found reply still carries one element, Guid.Empty, so callers reading the
            // first data item get a value rather than an empty list.
            if (result == null)
            {
                return new CommandResult()
                {
                    Data = new List<Guid?>() { Guid.Empty },
                    CommandStatus = ResultStatus.NotFound
                };
            }

            return new CommandResult()
            {
                Data = new List<Guid?>() { result },
                CommandStatus = ResultStatus.OK
            };


        }
    }
}
