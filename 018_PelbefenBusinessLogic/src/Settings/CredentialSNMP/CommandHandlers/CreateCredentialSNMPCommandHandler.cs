/*
 * Creates CredentialSnmp entities through the shared CreateCommandHandler base. The base receives
 * the context and mapper, and this class only names the repository to use.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;

namespace Pelbefen.BusinessLogic.Settings.CredentialSNMP.CommandHandlers
{
    public class CreateCredentialSNMPCommandHandler : CreateCommandHandler<CreateCredentialSNMPCommand, CredentialSnmp>
    {
        public CreateCredentialSNMPCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override ICRUDDAORepository<CredentialSnmp> GetCRUDDAORepository()
        {
            // Returns the SNMP credential repository of the context held by the base class.
            return _context.CredentialSnmpRepository;
        }
    }
}
