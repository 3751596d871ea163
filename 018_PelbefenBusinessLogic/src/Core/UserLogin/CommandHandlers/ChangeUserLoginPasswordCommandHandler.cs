/*
 * Holds three password handlers that share UserLoginPasswordPolicyValidator, which returns null
 * when the password passes and an error result otherwise. The first changes the password of a
 * login looked up by Id in the injected context and then notifies the session hub. The second
 * handles a first-time change: it builds its own context for the request's DralaDexId and admits
 * only logins with no LastLoginDate. The third only runs the policy check and reports OK or the
 * validator's error.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;

public class ChangeUserLoginPasswordCommandHandler : UpdateCommandHandler<ChangeUserLoginPasswordCommand, Domain.Entities.Users.UserLogin>
{
    private readonly IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer;
    private readonly IItemChangeHubService itemChangeHubService;
    public ChangeUserLoginPasswordCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer, IItemChangeHubService itemChangeHubService) : base(context, mapper)
    {
        this.localizer = localizer;
        this.itemChangeHubService = itemChangeHubService;
    }

    protected override ICRUDDAORepository<Domain.Entities.Users.UserLogin> GetCRUDDAORepository()
    {
        return _context.UserLoginRepository;
    }

    public override async Task<ICommandResult> Handle(ChangeUserLoginPasswordCommand request, CancellationToken cancellationToken)
    {
        // DefaultUserIdentity is included so that its PersonId is loaded for the session
        // notification after the commit.
        var dataQuery = new DataQuery
        {
            With = AdditionalIncludes.Concat(["DefaultUserIdentity"]).ToList()
        };
        var dao = await GetCRUDDAORepository().GetAsync(request.Id, dataQuery);
        if (!dao.Data.Any())
        {
            return new CommandResult(dao);
        }
        var userLogin = dao.Data[0];

        // The policy check runs before the old password is compared, so a weak new password is
        // reported even when the old one is wrong. The last argument tells the validator whether
        // the login is tied to a domain controller.
        var validationError = await new UserLoginPasswordPolicyValidator(_context, localizer)
            .Validate(request.NewPassword, "NewPassword", false, userLogin.DomainControllerId.HasValue);

        if (validationError != null)
        {
            return validationError;
        }

        // A wrong old password yields UnprocessableEntity with an error keyed to the OldPassword
        // field, and nothing is saved.
        if (!userLogin.ValidatePassword(request.OldPassword))
        {
            var result = new CommandResult(dao) { CommandStatus = ResultStatus.UnprocessableEntity };
            result.AddErrorMessage("OldPassword", "Old password does not match.");
            return result;
        }

        userLogin.SetPassword(request.NewPassword);
        mapper.Map(request, userLogin);

        await GetCRUDDAORepository().EditAsync(userLogin);
        await _context.CommitAsync();

        // This runs only after the commit succeeds. A login without a default identity sends the
        // default value of the id type instead of a person id.
        await itemChangeHubService.UserSessionChanged(userLogin.DefaultUserIdentity?.PersonId ?? default);

        return new CommandResult(dao);
    }
}

/// <summary>
/// Handles the first-time password change without an injected context. The factory opens a context
/// for the request's DralaDexId, and the using declaration disposes it when Handle returns.
/// </summary>
public class ChangeUserLoginPasswordFirstTimeCommandHandler : IRequestHandler<ChangeUserLoginPasswordFirstTimeCommand, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    private readonly IMapper mapper;
    private readonly IStringLocalizer<ChangeUserLoginPasswordFirstTimeCommandHandler> localizer;

    public ChangeUserLoginPasswordFirstTimeCommandHandler(DAOContextFactory contextFactory, IMapper mapper, IStringLocalizer<ChangeUserLoginPasswordFirstTimeCommandHandler> localizer)
    {
        this.contextFactory = contextFactory;
        this.mapper = mapper;
        this.localizer = localizer;
    }

    public async Task<ICommandResult> Handle(ChangeUserLoginPasswordFirstTimeCommand request, CancellationToken cancellationToken)
    {
        var dataQuery = new DataQuery
        {
            With = new List<string> { "DefaultUserIdentity" }
        };
        using var context = contextFactory.CreateContextForHorizon(request.DralaDexId);
        var dao = await context.UserLoginRepository.GetAsync(request.UserLoginId, dataQuery);
        if (!dao.Data.Any())
        {
            return new CommandResult(dao);
        }
        var userLogin = dao.Data[0];

        // Any recorded login date blocks this path. Setting LastLoginDate below therefore closes
        // the path once the first change succeeds.
        if (userLogin.LastLoginDate != null)
        {
            return new CommandResult(ResultStatus.Forbidden, "Cannot set password, user logged in previously");
        }

        // The username is compared case-insensitively. The non-short-circuit & evaluates both
        // checks, so the password is verified even when the name differs, and both failures return
        // the same Forbidden message.
        var loginMatches = userLogin.Username.ToLower() == request.UserLogin.ToLower();
        var passwordMatches = userLogin.ValidatePassword(request.OldPassword);
        if (!(loginMatches & passwordMatches))
        {
            return new CommandResult(ResultStatus.Forbidden, "Login or previous password is wrong");
        }

        var validationError = await new UserLoginPasswordPolicyValidator(context, localizer)
            .Validate(request.NewPassword, "NewPassword", false, userLogin.DomainControllerId.HasValue);

        if (validationError != null)
        {
            return validationError;
        }

        if (!userLogin.ValidatePassword(request.OldPassword))
        {
            var result = new CommandResult(dao) { CommandStatus = ResultStatus.UnprocessableEntity };
            result.AddErrorMessage("OldPassword", "Old password does not match.");
            return result;
        }
        userLogin.SetPassword(request.NewPassword);
        // Stamping the local time here marks the login as used, which makes the check above reject
        // any later first-time request.
        userLogin.LastLoginDate = DateTime.Now;

        await context.UserLoginRepository.EditAsync(userLogin);
        await context.CommitAsync();
        return new CommandResult(dao);
    }
}

/// <summary>
/// Only validates a candidate password. A null from the validator becomes an OK result, so callers
/// always receive a result object.
/// </summary>
public class CheckIsValidPasswordQueryHandler : IRequestHandler<CheckIsValidPasswordCommand, ICommandResult>
{
    readonly DAOContext context;
    readonly IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer;

    public CheckIsValidPasswordQueryHandler(DAOContext context, IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer)
    {
        this.context = context;
        this.localizer = localizer;
    }

    public async Task<ICommandResult> Handle(CheckIsValidPasswordCommand request, CancellationToken cancellationToken)
    {
        var result = await new UserLoginPasswordPolicyValidator(context, localizer).Validate(request.Password, "Password", request.IsPasswordAutomaticallyGenerated)
            ?? new CommandResult(ResultStatus.OK);

        return result;

    }
}
