/*
 * Creates a UI item template from the command, together with one link record for each requested
 * view definition id. Each link gets its own Guid, the template's DralaDexId and the template's
 * new id as its foreign key. The links are attached to the template's ViewDefinitions before a
 * single add and commit, so the template and its links are saved in one step. The new template id
 * is returned.
 */
using Pelbefen.Domain.Entities.UIItemTemplates;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;

namespace Pelbefen.BusinessLogic.Settings.UIItemTemplates.CommandHandlers
{
    public class CreateUIItemTemplateCommandHandler : CreateCommandHandler<CreateUIItemTemplateCommand, UIItemTemplate>
    {
        private readonly ICallingUserService callingUserService;

        public CreateUIItemTemplateCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, ICallingUserService callingUserService, IMapper mapper)
            :base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<UIItemTemplate> GetCRUDDAORepository()
        {
            return this._context.UIItemTemplates;
        }

        public override async Task<ICommandResult> Handle(CreateUIItemTemplateCommand request, CancellationToken cancellationToken)
        {
            var dao = this.mapper.Map<UIItemTemplate>(request);
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = this._context.DralaDexId;
            // A null ViewDefinitionIds gives an empty list, not null. ConvertAll keeps duplicates,
            // so the ids [A, A] give two link rows for view A.
            dao.ViewDefinitions = request.ViewDefinitionIds?.ConvertAll(viewDefinitionId => new UIItemTemplateUIViewDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = this._context.DralaDexId,
                    UIItemTemplateId = dao.Id,
                    UIViewDefinitionId = viewDefinitionId
                })
                ?? new List<UIItemTemplateUIViewDefinition>();

            await this.GetCRUDDAORepository().AddAsync(dao);
            await this._context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
