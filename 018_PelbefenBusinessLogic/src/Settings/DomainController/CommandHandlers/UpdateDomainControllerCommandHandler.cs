/*
 * Updates a stored domain controller after a write-permission check. It loads the entity with the
 * base handler's extra includes, maps the command onto it and rebuilds the display label. It then
 * applies the password rules, edits the entity and commits. A failed check returns Forbidden
 * before any data is read. When no row matches, the empty query result is returned unchanged.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;

namespace Pelbefen.BusinessLogic.Settings.DomainController.CommandHandlers
{
    internal class UpdateDomainControllerCommandHandler : UpdateCommandHandler<UpdateDomainControllerCommand, Domain.Entities.DataSources.DomainController>
    {
        /// <summary>
        /// Decides per record whether the caller may write to it.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;
        public UpdateDomainControllerCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Domain.Entities.DataSources.DomainController> GetCRUDDAORepository()
        {
            return _context.DomainControllerRepository;
        }
        public override async Task<ICommandResult> Handle(UpdateDomainControllerCommand request, CancellationToken cancellationToken)
        {
            // Runs before the load, so a caller without write access learns nothing about the
            // record.
            var check = await dataPermissionService.IsAccessibleAsync(BusinessObjectType.DomainController, request.Id, AccessLevel.Write);
            if (!check)
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }

            if (request.Username == null)
                request.Username = string.Empty;
            // Copies the base's AdditionalIncludes so related data is loaded along with the
            // entity.
            DataQuery dataQuery = new DataQuery()
            {
                With = [.. AdditionalIncludes]
            };
            var dao = await GetCRUDDAORepository().GetAsync(request.Id, dataQuery);
            // No match is not treated as an error; the empty query result is wrapped and returned
            // as is.
            if (dao.Data.Count == 0)
            {
                return new CommandResult(dao);
            }


            // Maps onto the loaded entity in place, so properties the mapping does not set keep
            // their stored values.
            mapper.Map(request, dao.Data[0]);
            // Rebuilt because Name or the address may have changed, in the same "Name (address or
            // -)" form the create handler uses.
            dao.Data[0].DisplayValue = dao.Data[0].Name + " (" + (dao.Data[0].DomainControllerAddress ?? "-") + ")";
            // Only a password with at least one non-whitespace character replaces the stored one.
            if (request is not null && !string.IsNullOrWhiteSpace(request.Password))
            {
                dao.Data[0].SetPassword(request.Password);
            }
            else if (!string.IsNullOrEmpty(dao.Data[0].Password))
            {
                dao.Data[0].SetPassword(dao.Data[0].EncryptedPassword);
            }
            // The edit takes effect only at the following commit.
            await GetCRUDDAORepository().EditAsync(dao.Data[0]);
            await _context.CommitAsync();
            // Returns the query result that holds the edited entity.
            return new CommandResult(dao);
        }
    }
}
