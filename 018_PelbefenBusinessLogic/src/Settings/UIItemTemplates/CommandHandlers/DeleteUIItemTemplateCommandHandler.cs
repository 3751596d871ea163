/*
 * Deletes UI item templates by giving the shared delete handler the context's UIItemTemplates
 * repository. The base class does the removal.
 */
using Pelbefen.Domain.Entities.UIItemTemplates;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;

namespace Pelbefen.BusinessLogic.Settings.UIItemTemplates.CommandHandlers
{
    internal class DeleteUIItemTemplateCommandHandler : DeleteCommandHandler<DeleteUIItemTemplateCommand, UIItemTemplate>
    {
        public DeleteUIItemTemplateCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This must be the same set that the template create and update handlers write to.
        /// </summary>
        protected override ICRUDDAORepository<UIItemTemplate> GetCRUDDAORepository()
        {
            return this._context.UIItemTemplates;
        }
    }
}
