/*
 * Returns the type of one warehouse document, looked up by document id straight from the
 * repository with no DTO mapping. The value is wrapped in a one-element list with status OK, which
 * this handler sets whatever the lookup returns.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Warehouse.Queries;

namespace Pelbefen.BusinessLogic.Warehouses.QueryHandlers
{
    public class GetWarehouseDocumentTypeQueryHandler : IRequestHandler<GetWarehouseDocumentTypeQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetWarehouseDocumentTypeQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetWarehouseDocumentTypeQuery request, CancellationToken cancellationToken)
        {
            var documentType = await context.WarehouseDocumentRepository.GetDocumentType(request.DocumentId);

            // Data always holds exactly one element.
            return new CommandResult
            {
                Data = new List<WarehouseDocumentType> { documentType },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
