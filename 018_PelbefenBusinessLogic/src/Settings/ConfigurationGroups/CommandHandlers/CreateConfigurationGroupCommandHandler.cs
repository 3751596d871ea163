/*
 * Creates configuration groups through the shared create-command base handler, which is
 * constructed with the DAO context and mapper; this class only tells the base which repository to
 * work on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationGroups.CommandHandlers
{
    public class CreateConfigurationGroupCommandHandler: CreateCommandHandler<CreateConfigurationGroupCommand, ConfigurationGroup>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        public CreateConfigurationGroupCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService) :
            base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        /// <summary>
        /// Every create this handler performs goes to the repository returned here, the
        /// ConfigurationGroup set of the shared DAO context.
        /// </summary>
        protected override ICRUDDAORepository<ConfigurationGroup> GetCRUDDAORepository()
        {
            return _context.ConfigurationGroup;
        }
    }
}
