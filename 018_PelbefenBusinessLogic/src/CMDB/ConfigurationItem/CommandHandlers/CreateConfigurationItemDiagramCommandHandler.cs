/*
 * Turns a create command into a stored configuration item diagram. Handle builds a new entity with
 * a freshly generated id, copies the request's name, item, owner, access type, and default and
 * template flags onto it, adds it through the context's diagram repository, commits, and returns
 * the new id. GetCRUDDAORepository gives the base handler the same diagram repository that Handle
 * writes to.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers
{
    public class CreateConfigurationItemDiagramCommandHandler : CreateCommandHandler<CreateConfigurationItemDiagramCommand, ConfigurationItemDiagram>
    {
        private readonly IStringLocalizer<SharedResource> localizer;

        public CreateConfigurationItemDiagramCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<SharedResource> localizer, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<ConfigurationItemDiagram> GetCRUDDAORepository()
        {
            return _context.ConfigurationItemDiagramRepository;
        }

        public override async Task<ICommandResult> Handle(CreateConfigurationItemDiagramCommand request, CancellationToken cancellationToken)
        {
            var dao = new ConfigurationItemDiagram();

            // The id is made here, before anything is saved, so the id returned in the result is
            // known without reading the row back.
            dao.Id = Guid.NewGuid();
            // The diagram is stamped with the context's DralaDexId, never with a value from
            // the request.
            dao.DralaDexId = _context.DralaDexId;
            dao.Name = request.Name;
            dao.ConfigurationItemId = request.ConfigurationItemId;
            dao.OwnerId = request.OwnerId;
            // The cast converts by underlying numeric value, not by name, so each request access
            // type must carry the same number as its AccessTypeEF counterpart.
            dao.AccessType = (AccessTypeEF)request.AccessType;
            dao.IsDefault = request.IsDefault;
            dao.IsTemplate = request.IsTemplate;

            await _context.ConfigurationItemDiagramRepository.AddAsync(dao);
            // The commit starts only after the add has completed, so the returned id belongs to a
            // row included in the save.
            await _context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
