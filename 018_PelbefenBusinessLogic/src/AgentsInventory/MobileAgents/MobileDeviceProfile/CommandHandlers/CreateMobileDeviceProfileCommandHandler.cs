/*
 * Creates a mobile device profile. It copies the name, parameters, description and profile type
 * from the command onto a new entity by hand rather than through the injected mapper. It then adds
 * the entity through the profile repository, commits the shared context and returns the entity's
 * id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.MobileAgents.MobileDeviceProfile.CommandHandlers
{
    public class CreateMobileDeviceProfileCommandHandler : CreateCommandHandler<CreateMobileDeviceProfileCommand, Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile>
    {
        public CreateMobileDeviceProfileCommandHandler(DAOContext context,
            IMapper mapper) : base(context, mapper)
        {

        }

        protected override ICRUDDAORepository<Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile> GetCRUDDAORepository()
        {
            return _context.MobileDeviceProfileRepository;
        }

        public override async Task<ICommandResult> Handle(CreateMobileDeviceProfileCommand request, CancellationToken cancellationToken)
        {

            var profile = new Domain.Entities.AgentsInventory.Mobile.MobileDeviceProfile();
            profile.Name = request.Name;
            // Parameters is copied as given, with no parsing or validation in this handler.
            profile.Parameters = request.Parameters;
            profile.Description = request.Description;
            profile.ProfileType = request.ProfileType;
            await _context.MobileDeviceProfileRepository.AddAsync(profile);
            // AddAsync only hands the entity to the repository. The commit is what persists it.
            await _context.CommitAsync();
            // Id is read only after the commit, so it reflects the value left on the entity once
            // the add and the commit have run.
            return new CommandResult(profile.Id);
        }
    }
}
