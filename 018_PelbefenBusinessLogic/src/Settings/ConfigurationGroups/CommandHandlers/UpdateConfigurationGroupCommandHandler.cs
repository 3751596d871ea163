/*
 * Updates configuration groups through the shared update-command base handler, which is
 * constructed with the DAO context and mapper; this class only supplies the repository the base
 * works on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationGroups.CommandHandlers
{
    public class UpdateConfigurationGroupCommandHandler : UpdateCommandHandler<UpdateConfigurationGroupCommand, ConfigurationGroup>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        public UpdateConfigurationGroupCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService) :
            base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        /// <summary>
        /// All updates from this handler target the ConfigurationGroup repository of the shared DAO
        /// context returned here.
        /// </summary>
        protected override ICRUDDAORepository<ConfigurationGroup> GetCRUDDAORepository()
        {
            return _context.ConfigurationGroup;
        }
    }
}
