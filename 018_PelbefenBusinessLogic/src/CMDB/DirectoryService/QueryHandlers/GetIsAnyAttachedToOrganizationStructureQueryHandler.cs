/*
 * Answers whether any directory-service workstation is attached to a given organization structure.
 * The answer is a one-element boolean list with an OK status.
 */
using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.DirectoryService.Queries;


namespace Pelbefen.BusinessLogic.CMDB.DirectoryService.QueryHandlers
{
    public class GetIsAnyAttachedToOrganizationStructureQueryHandler : IRequestHandler<GetIsAnyAttachedToOrganizationStructureQuery, ICommandResult>
    {
        private readonly DAOContext _context;
        public GetIsAnyAttachedToOrganizationStructureQueryHandler(DAOContext context)
        {
            _context = context;
        }
        public async Task<ICommandResult> Handle(GetIsAnyAttachedToOrganizationStructureQuery request, CancellationToken cancellationToken)
        {
            // With no structure id, the handler skips the repository and reports false, still with
            // an OK status rather than an error.
            if (request.OrganizationStructureId is not null)
            {
                // The nullable id is cast only inside this null check, so the cast cannot fail.
                bool result = await _context.DirectoryServiceWorkstation.IsAnyAttachedToOrganizationStructure((Guid)request.OrganizationStructureId);
                return new CommandResult()
                {
                    Data = new List<bool>() { result },
                    CommandStatus = ResultStatus.OK
                };
            }

            return new CommandResult()
            {
                Data = new List<bool>() { false },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
