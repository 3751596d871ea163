/*
 * Resolves the login id from the account identifier, loads that login and checks the new password
 * against the password policy. It then sets the password, edits the login and commits. A missing
 * login returns NotFound, and a policy failure returns the validator's result as it is; in both
 * cases nothing is written.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Account.Commands;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;

/// <summary>
/// Sets the password of the login whose ExternalKey is the given account identifier.
/// </summary>
public class SetPasswordByLoginExternalKeyCommandHandler : UpdateCommandHandler<SetPasswordByLoginExternalKeyCommand, Domain.Entities.Users.UserLogin>
{
    /// <summary>
    /// Typed on ChangeUserLoginPasswordCommandHandler, so the policy messages come from that
    /// handler's localized resources.
    /// </summary>
    private readonly IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer;

    public SetPasswordByLoginExternalKeyCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer) : base(context, mapper)
    {
        this.localizer = localizer;
    }

    protected override ICRUDDAORepository<Domain.Entities.Users.UserLogin> GetCRUDDAORepository()
    {
        return _context.UserLoginRepository;
    }

    public override async Task<ICommandResult> Handle(SetPasswordByLoginExternalKeyCommand request, CancellationToken cancellationToken)
    {
        // An empty identifier names no account (the lookup would match the logins without a key).
        var userLoginId = string.IsNullOrEmpty(request.AccountIdentifier) ? Guid.Empty : await _context.UserLoginRepository.GetLoginIdByExternalKey(request.AccountIdentifier);
        // An empty identifier reaches this call as Guid.Empty; only an empty Data list leads to
        // NotFound.
        var dao = await GetCRUDDAORepository().GetAsync(userLoginId);
        if (!dao.Data.Any())
        {
            return new CommandResult(ResultStatus.NotFound, "Account with the given identifier was not found!");
        }
        // Only the first row is used.
        var userLogin = dao.Data[0];

        // The last argument is true when the login has a DomainControllerId.
        var validationError = await new UserLoginPasswordPolicyValidator(_context, localizer)
            .Validate(request.Password, nameof(request.Password), false, userLogin.DomainControllerId.HasValue);
        if (validationError != null)
        {
            return validationError;
        }

        // The password is set on the loaded entity before EditAsync, and the CommitAsync after it
        // stores the change.
        userLogin.SetPassword(request.Password);

        await GetCRUDDAORepository().EditAsync(userLogin);
        await _context.CommitAsync();

        // Only the id is answered: the stored login holds its password hash.
        return new CommandResult(userLogin.Id);
    }
}
