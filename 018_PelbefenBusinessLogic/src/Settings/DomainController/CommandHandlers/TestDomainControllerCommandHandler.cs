/*
 * Checks whether domain controller settings from a command can be used, without saving anything.
 * It builds an entity the same way the create handler does and asks the LDAP discovery factory to
 * create a context from it. Any exception becomes a Forbidden result carrying the exception
 * message. The entity is never added to a repository or committed.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;

namespace Pelbefen.BusinessLogic.Settings.DomainController.CommandHandlers
{
    public class TestDomainControllerCommandHandler : IRequestHandler<TestDomainControllerCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;
        private readonly LdapDiscoveryContextFactory ldapDiscovery;
        public TestDomainControllerCommandHandler(DAOContext context, IMapper mapper, LdapDiscoveryContextFactory ldapDiscovery)
        {
            this.context = context;
            this.mapper = mapper;
            this.ldapDiscovery = ldapDiscovery;
        }

        public async Task<ICommandResult> Handle(TestDomainControllerCommand request, CancellationToken cancellationToken)
        {
            // The result starts as OK and changes only if the connection attempt throws.
            CommandResult commandResult = new CommandResult(Utilities.ResultStatus.OK);
            if (request.Username == null)
                request.Username = string.Empty;

            // The id, DralaDexId, label and password steps mirror the create handler, so the
            // tested entity matches what would be stored.
            var dao = mapper.Map<Domain.Entities.DataSources.DomainController>(request);
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = context.DralaDexId;
            dao.DisplayValue = dao.Name + " (" + (dao.DomainControllerAddress ?? "-") + ")";
            dao.SetPassword(request.Password ?? "");
            try
            {
                // The created context is discarded; only whether this call throws decides the
                // result.
                await ldapDiscovery.CreateAsync(dao);
            }
            catch (Exception ex)
            {
                commandResult.CommandStatus = Utilities.ResultStatus.Forbidden;
                // The error is not tied to any field, and only the exception message is passed
                // back.
                commandResult.AddErrorMessage("", ex.Message);
            }

            return commandResult;
        }
    }
}
