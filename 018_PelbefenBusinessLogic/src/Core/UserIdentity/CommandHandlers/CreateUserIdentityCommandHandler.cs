/*
 * Creates a user identity by reusing the generic create handler, which does all the work; this
 * subclass only tells it to store the entity through the user identity repository.
 */
namespace Pelbefen.BusinessLogic.Core.UserIdentity.CommandHandlers
{
    using Microsoft.Extensions.Configuration;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.BusinessLogic.Services.Core;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.Organizations;
    using Pelbefen.Domain.Entities.Users;
    using Pelbefen.Web.DTO.Core.UserIdentity.Commands;
    using AutoMapper;
    using Microsoft.Extensions.Localization;

    public class CreateUserIdentityCommandHandler : CreateCommandHandler<CreateUserIdentityCommand, Domain.Entities.Users.UserIdentity>
    {
        public CreateUserIdentityCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// The base handler calls this to learn which repository receives the new identity.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.Users.UserIdentity> GetCRUDDAORepository()
        {
            return this._context.UserIdentityRepository;
        }
    }
}
