/*
 * Answers the directory service workstation list query. A query with an organization structure id
 * is served by the repository's organization-based lookup, and the result is wrapped in a
 * CommandResult. Any other query falls through to the inherited list handler, which is typed to
 * map DirectoryServiceWorkstation entities to DirectoryServiceWorkstationDto and reads from the
 * repository that GetReadDAORepository returns.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Web.DTO.CMDB.DirectoryService;
using Pelbefen.Web.DTO.CMDB.DirectoryService.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.DirectoryService.QueryHandlers
{
    public class GetDirectoryServiceWorkstationListQueryHandler : GetListQueryHandler<GetDirectoryServiceWorkstationListQuery, DirectoryServiceWorkstation, DirectoryServiceWorkstationDto>, IRequestHandler<GetDirectoryServiceWorkstationListQuery, ICommandResult>
    {
        #region Constructors

        public GetDirectoryServiceWorkstationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(GetDirectoryServiceWorkstationListQuery request, CancellationToken cancellationToken)
        {
            // HasValue is false only for a null id, so an id of zero still takes the organization
            // path rather than the general one.
            if (request.OrganizationStructureId.HasValue)
            {

                return new CommandResult(await this._context.DirectoryServiceWorkstation.GetByOrganizationStrictureId(
                    request.OrganizationStructureId, request));
            }

            return await base.Handle(request, cancellationToken);
        }

        /// <summary>
        /// Both paths read from this same DirectoryServiceWorkstation repository.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<DirectoryServiceWorkstation> GetReadDAORepository()
            => this._context.DirectoryServiceWorkstation;
        #endregion Methods
    }
}
