/*
 * Creates a login after the password passes the policy validator. When no identity ids are
 * supplied and a default identity is given, a new identity is added first and its id is written
 * onto the request. The login gets a fresh id, the context's DralaDexId, timestamps and a hashed
 * password, and it is linked to that identity. When the first commit writes rows and the request
 * carries a PersonId, the AddedNewLoginToPerson rules run. The person's comma-joined login list is
 * then rebuilt and committed in a second save.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;
using Pelbefen.Domain.Entities.Users;

public class CreateUserLoginCommandHandler : CreateCommandHandler<CreateUserLoginCommand, Domain.Entities.Users.UserLogin>
{
    private readonly IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer;

    public CreateUserLoginCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer)
        : base(context, mapper, serviceProvider)
    {
        this.localizer = localizer;
    }

    protected override ICRUDDAORepository<Domain.Entities.Users.UserLogin> GetCRUDDAORepository()
    {
        return _context.UserLoginRepository;
    }

    public override async Task<ICommandResult> Handle(CreateUserLoginCommand request, CancellationToken cancellationToken)
    {
        var validationError = await new UserLoginPasswordPolicyValidator(_context, localizer)
            .Validate(request.Password, "Login.Password", request.IsPasswordAutomaticallyGenerated);

        if (validationError != null)
        {
            return validationError;
        }


        UserIdentity? _defaultIdentity = null;
        // A new identity is built only when no existing identity ids are supplied. Supplying ids,
        // or leaving DefaultUserIdentity null, skips this block.
        if (request.UserIdentitiesIds.Count() == 0 && request.DefaultUserIdentity != null)
        {
            _defaultIdentity = mapper.Map<UserIdentity>(request.DefaultUserIdentity);
            _defaultIdentity.Id = Guid.NewGuid();
            _defaultIdentity.DralaDexId = _context.DralaDexId;
            await _context.UserIdentityRepository.AddAsync(_defaultIdentity);

            // The id is written back onto the request before the request is mapped into the login
            // below.
            request.DefaultUserIdentityId = _defaultIdentity.Id;
        }

        var dao = mapper.Map<Domain.Entities.Users.UserLogin>(request);
        dao.Id = Guid.NewGuid();
        dao.DralaDexId = _context.DralaDexId;
        dao.CreatedDate = DateTime.Now;
        dao.UpdatedDate = DateTime.Now;

        dao.SetPassword(request.Password);

        // A username containing '@' is also stored as the email address. For example, "ann@host"
        // sets EmailAddress, while "ann" leaves the mapped value.
        if (request.Username.Contains('@'))
        {
            dao.EmailAddress = request.Username;
        }

        if (_defaultIdentity != null)
        {
            // The link uses a stub carrying only the id and DralaDexId of the identity added
            // above, not the mapped object.
            dao.UserIdentity.Add(new UserIdentity { Id = (Guid)_defaultIdentity.Id, DralaDexId = _context.DralaDexId });
        }

        if (request.IsPasswordAutomaticallyGenerated)
        {
            dao.SetAutomaticallyGeneratedPassword();
        }

        await GetCRUDDAORepository().AddAsync(dao);

        // After creation
        var personId = ((Web.DTO.Core.UserIdentity.UserIdentityForManipulationDto)request.DefaultUserIdentity)?.PersonId;

        // The rules and the login-list refresh run only when the first commit changed rows and a
        // person is known.
        if (await _context.CommitAsync() > 0 && personId != null)
        {
            // Invoke Rules
            var invoker = new RulesInvoker(EventType.AddedNewLoginToPerson, new Person { Id = personId.Value }, _context, serviceProvider);
            await invoker.Invoke();

            var person = (await _context.PersonDAORepository.GetAsync(personId.Value)).Data.FirstOrDefault();

            // Retrieve login IDs for the person
            var loginIds = await _context.UserLoginRepository.GetAllPersonLoginsWithDomain((Guid)personId);

            // Convert list to a comma-separated string
            person.UserLogins = string.Join(",", loginIds);

            // The rebuilt login list is saved through the person service, and the second commit
            // persists it.
            await new PersonRepositoryService(_context, person).EditAsync();
            await _context.CommitAsync();
        }

        return new CommandResult(dao.Id);
    }
}
