using Flurl;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Account.Commands;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;

/// <summary>
/// Keeps the proposed password, hashed as the login will hold it, with a one-time token and queues
/// a mail to the login's address with the console's link that confirms it. The caller has no
/// account to sign in with, so the tenant is the default one, as for anonymous issue approvals.
/// </summary>
public class ResetPasswordCommandHandler : IRequestHandler<ResetPasswordCommand, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    private readonly IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer;

    public ResetPasswordCommandHandler(DAOContextFactory contextFactory, IStringLocalizer<ChangeUserLoginPasswordCommandHandler> localizer)
    {
        this.contextFactory = contextFactory;
        this.localizer = localizer;
    }

    public async Task<ICommandResult> Handle(ResetPasswordCommand request, CancellationToken cancellationToken)
    {
        Guid tenantId;
        using (var systemContext = contextFactory.CreateContextForSystem())
        {
            tenantId = (await systemContext.DralaDexRepository.GetDefaultAsync()).Id;
        }
        using var context = contextFactory.CreateContextForHorizon(tenantId);

        var userLogin = (await context.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController(request.UserName, new DataQuery())).Data.FirstOrDefault();
        if (userLogin == null)
        {
            return new CommandResult(ResultStatus.NotFound).AddErrorMessage(nameof(request.UserName), "Given username was not found!");
        }

        var validationError = await new UserLoginPasswordPolicyValidator(context, localizer)
            .Validate(request.NewPassword, nameof(request.NewPassword), false, userLogin.DomainControllerId.HasValue);
        if (validationError != null)
        {
            return validationError;
        }

        var proposed = new Domain.Entities.Users.UserLogin { Id = userLogin.Id };
        proposed.SetPassword(request.NewPassword);

        // The store has no token type of its own for a reset: the token is told apart by its
        // parameters (the login and the proposed password's hash), which ConfirmResetPassword reads.
        // Lifetime as an issue approval's default, 24 hours.
        var securityToken = new Domain.Entities.Core.SecurityToken
        {
            Value = Guid.NewGuid().ToString(),
            TokenType = SecurityTokenType.IssueApproval,
            CreatedDate = DateTime.UtcNow,
            ExpirationDate = DateTime.UtcNow.AddMinutes(24 * 60),
            Parameters = JsonConvert.SerializeObject(new { proposed.Id, proposed.PasswordHash, proposed.PasswordSalt, proposed.PasswordEncryptionMethod })
        };
        await context.SecurityTokenRepository.AddAsync(securityToken);
        await context.CommitAsync();

        string pelbefenConsoleUrl = await context.Configuration.GetValueByKey(ConfigurationKey.BaseURL, "https://127.0.0.1:44391");
        var link = new Uri(pelbefenConsoleUrl).Append("/Accounts/ConfirmResetPassword").AppendQueryParam("token", securityToken.Value);

        // The default mailbox, else the first one configured.
        var mailboxes = (await context.MailboxConfiguration.GetAllAsync()).Data;
        var mailbox = mailboxes.FirstOrDefault(x => x.IsDefault) ?? mailboxes.FirstOrDefault();
        await new NotificationQueueService(context).EnqueueEmail(new MailParameters
        {
            MailboxConfigurationId = mailbox?.Id ?? Guid.Empty,
            Recipients = new List<string> { userLogin.EmailAddress },
            Title = "Password reset",
            Message = $"To confirm the password reset of {userLogin.Username}, open <a href=\"{link}\">{link}</a>"
        });

        return new CommandResult((ResultStatus)StatusCodes.Status201Created);
    }
}
