/*
 * Lists configuration groups as DTOs. Handle skips the base handler's own read and calls the
 * ConfigurationGroup repository's GetAllDtosAsync with the whole query, then wraps the data-access
 * result in a CommandResult and hands it to the base Convert.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationGroups.QueryHandlers
{

    public class GetConfigurationGroupListQueryHandler : GetListQueryHandler<GetConfigurationGroupsListQuery, ConfigurationGroup, ConfigurationGroupDto>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetConfigurationGroupListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// The base GetListQueryHandler is given this repository, though the Handle override below
        /// queries the same repository directly.
        /// </summary>
        protected override IReadDAORepository<ConfigurationGroup> GetReadDAORepository()
        {
            return _context.ConfigurationGroup;
        }

        public override async Task<ICommandResult> Handle(GetConfigurationGroupsListQuery request, CancellationToken cancellationToken)
        {
            // The query object is passed unchanged, so any criteria it holds are interpreted by
            // the repository.
            var dataAccessResult = await _context.ConfigurationGroup.GetAllDtosAsync(request);
            return Convert(new CommandResult(dataAccessResult));
        }
    }
}
