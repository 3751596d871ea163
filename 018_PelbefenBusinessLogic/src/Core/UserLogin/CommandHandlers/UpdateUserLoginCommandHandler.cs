/*
 * Updates a user login and keeps its linked person in step. Handle writes the disabled flag,
 * reloads the login, maps the request onto it and validates the password, returning the
 * validator's result on failure. On success it sets the password and e-mail and commits. It then
 * rewrites the person's combined login string, raises rule events and notifies each linked
 * person's session.
 */
namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using Microsoft.Extensions.Localization;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.BusinessLogic.Services.Core;
    using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Domain.Entities.Users;
    using Pelbefen.Shared;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.UserLogin.Commands;
    using AutoMapper;
    using System.Linq;
    using Pelbefen.Utilities.DataQueries;
    using Pelbefen.DataAccess.Core.Helpers;
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// Represents the command handler for updating the user login.
    /// </summary>
    internal class UpdateUserLoginCommandHandler : UpdateCommandHandler<UpdateUserLoginCommand, Domain.Entities.Users.UserLogin>
    {
        /// <summary>
        /// Typed on ChangeUserLoginPasswordCommandHandler; here it is only passed to the password
        /// policy validator.
        /// </summary>
        private readonly IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer;
        /// <summary>
        /// Used at the end of Handle to signal a session change for each person linked to the
        /// login.
        /// </summary>
        private readonly IItemChangeHubService itemChangeHubService;

        /// <summary>
        /// The handler instance.
        /// </summary>
        /// <param name="context">The database context.</param>
        /// <param name="mapper">The mapper for automapper profile.</param>
        /// <param name="serviceProvider">The service provider instance.</param>
        /// <param name="localizer">The localization for accessing the app translations.</param>
        /// <param name="itemChangeHubService">The item change hub service.</param>
        public UpdateUserLoginCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer, IItemChangeHubService itemChangeHubService)
            : base(context, mapper, serviceProvider)
        {
            this.localizer = localizer;
            this.itemChangeHubService = itemChangeHubService;
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.Users.UserLogin> GetCRUDDAORepository()
        {
            return this._context.UserLoginRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateUserLoginCommand request, CancellationToken cancellationToken)
        {
            // update the user login disabled status
            var wasDisabled = await _context.UserLoginRepository.UserLoginChangeDisabled(request.Id, request.Disabled);

            // Get the user login by id
            var userLoginResultList = await this._context.UserLoginRepository.GetAsync(request.Id, new DataQuery());
            var userLogin = userLoginResultList.Data.FirstOrDefault();

            // AutoMapper's Map(source, destination) overwrites the loaded entity's fields with
            // request values before the password is checked.
            this.mapper.Map(request, userLogin);

            var policyValidator = new UserLoginPasswordPolicyValidator(this._context, this.localizer);
            // The last argument tells the validator whether the login has a DomainControllerId.
            var validationResult = await policyValidator.Validate(request.Password, "Login.Password", request.IsPasswordAutomaticallyGenerated, userLogin.DomainControllerId.HasValue);

            // A non-null result means validation failed; returning it here skips the save and all
            // later steps.
            if (validationResult != null)
            {
                return validationResult;
            }
            else
            {
                userLogin.SetPassword(request.Password);
                userLogin.UpdatedDate = DateTime.Now;

                // A username containing @, such as x@y, becomes the e-mail address; one without,
                // such as admin, sets the e-mail to null.
                if (request.Username.Contains("@"))
                {
                    userLogin.EmailAddress = request.Username;
                }
                else
                {
                    userLogin.EmailAddress = null;
                }


                if (request.IsPasswordAutomaticallyGenerated)
                {
                    userLogin.SetAutomaticallyGeneratedPassword();
                }
            }

            await this._context.UserLoginRepository.EditAsync(userLogin);

            // The commit's return value is kept to decide below whether the UpdatedPersonLogin
            // rule fires.
            var result = await this._context.CommitAsync();

            // Check if the log in with the Person type and get the person so we can sync the login also in the person table
            var result1 = await this._context.PersonDAORepository.GetForLoginIdAsync(request.Id);
            var personList = result1.Data;
            // Only the first person drives the sync and rule events, while every person in the
            // list is notified afterwards.
            var person = personList.FirstOrDefault();

            // Sync info
            if (person != null)
            {
                var allPersonLoginCombinedString = await this._context.UserLoginRepository.GetAllPersonLoginsWithDomain(person.Id);
                // Builds a comma-separated list; for example, logins a and b give "a,b".
                person.UserLogins = string.Join(",", allPersonLoginCombinedString.Select(x => x));
                await new PersonRepositoryService(this._context, person).EditAsync();
                // UpdatedPersonLogin fires only when the commit above returned a non-zero value.
                if (result != 0)
                {
                    await new RulesInvoker(EventType.UpdatedPersonLogin, new Person { Id = person.Id }, this._context, this.iss, null).Invoke();
                }

                // wasDisabled true with Disabled true raises DeactivateUserLogin, true with false
                // raises ActivateUserLogin, and wasDisabled false raises neither.
                if (wasDisabled && request.Disabled)
                {
                    await new RulesInvoker(EventType.DeactivateUserLogin, person, this._context, this.iss, null).Invoke();
                }
                else if (wasDisabled && !request.Disabled)
                {
                    await new RulesInvoker(EventType.ActivateUserLogin, person, this._context, this.iss, null).Invoke();
                }
            }

            // Runs whether or not a person was found; with an empty list no notification is sent.
            var personListIds = personList.Select(x => x.Id).Distinct();
            foreach (var id in personListIds)
            {
                await this.itemChangeHubService.UserSessionChanged(id);
            }

            return new CommandResult(new DataAccessResult<UserLogin>(userLogin));
        }
    }
}
