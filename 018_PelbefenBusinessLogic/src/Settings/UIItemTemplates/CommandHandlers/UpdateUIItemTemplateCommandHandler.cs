/*
 * Updates a UI item template's scalar fields and brings its view definition links in line with the
 * requested id list. Handle loads the template with its ViewDefinitions and copies five fields
 * from the request. It then compares view definition ids to find the links to drop and the links
 * to create. Each removal and each addition is committed on its own, and the edited template is
 * committed last.
 */
using Pelbefen.Domain.Entities.UIItemTemplates;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;

namespace Pelbefen.BusinessLogic.Settings.UIItemTemplates.CommandHandlers
{
    internal class UpdateUIItemTemplateCommandHandler : UpdateCommandHandler<UpdateUIItemTemplateCommand, UIItemTemplate>
    {
        private readonly ICallingUserService callingUserService;

        public UpdateUIItemTemplateCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, ICallingUserService callingUserService, IMapper mapper)
            :base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<UIItemTemplate> GetCRUDDAORepository()
        {
            return this._context.UIItemTemplates;
        }

        /// <summary>
        /// Names the navigation the base update handler is given to include. Handle below builds
        /// its own query that includes the same navigation.
        /// </summary>
        protected override IEnumerable<string> AdditionalIncludes => new List<string>() { "ViewDefinitions" };

        public override async Task<ICommandResult> Handle(UpdateUIItemTemplateCommand request, CancellationToken cancellationToken)
        {
            // Null is treated as an empty list, so sending no ids removes every existing link.
            request.ViewDefinitionIds ??= new List<Guid>();
            var dataQuery = new DataQuery()
            .AddWith("ViewDefinitions");

            // The template is loaded with its ViewDefinitions because the comparison below works
            // against them.
            var result = await this.GetCRUDDAORepository().GetAsync(request.Id, dataQuery);
            var dao = result.Data?.FirstOrDefault();

            dao.DataFilter = request.DataFilter;
            dao.DataFilterMapped = request.DataFilterMapped;
            dao.Name = request.Name;
            dao.Styles = request.Styles;
            dao.ObjectType = request.ObjectType;

            // Example: the template links views A and B and the request sends [B, C]. A is
            // removed, C is added and B is left as it is.
            var definitionsToRemove = dao.ViewDefinitions.Where(x => !request.ViewDefinitionIds.Contains(x.UIViewDefinitionId)).ToList();
            // Only existing links are checked, so a requested id that appears twice and is not yet
            // linked produces two new links.
            var definitionsToAdd = request.ViewDefinitionIds.Where(x => !dao.ViewDefinitions.Any(y => y.UIViewDefinitionId == x)).ToList().ConvertAll(viewDefinitionId => new UIItemTemplateUIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = this._context.DralaDexId,
                UIItemTemplateId = dao.Id,
                UIViewDefinitionId = viewDefinitionId
            });

            foreach (var definition in definitionsToRemove)
            {
                // The link leaves the in-memory list as well as the table, so the later EditAsync
                // sees the final set.
                dao.ViewDefinitions.Remove(definition);

                await this._context.UIItemTemplateUIViewDefinitions.RemoveAsync(definition.Id);
                await this._context.CommitAsync();
            }

            foreach (var definition in definitionsToAdd)
            {
                dao.ViewDefinitions.Add(definition);

                await this._context.UIItemTemplateUIViewDefinitions.AddAsync(definition);
                await this._context.CommitAsync();
            }

            // The template is marked for edit only after the links are settled; the last commit
            // saves the five copied fields.
            await this._context.UIItemTemplates.EditAsync(dao);

            try
            {
                await this._context.CommitAsync();
            }
            catch (Exception e)
            {
                throw;
            }

            return new CommandResult(dao.Id);
        }
    }
}
