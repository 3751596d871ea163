using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Account.Commands;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;

/// <summary>
/// Sets the password that ResetPassword kept with the token on its login, and spends the token;
/// in the default tenant, as ResetPassword.
/// </summary>
public class ConfirmResetPasswordCommandHandler : IRequestHandler<ConfirmResetPasswordCommand, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;

    public ConfirmResetPasswordCommandHandler(DAOContextFactory contextFactory)
    {
        this.contextFactory = contextFactory;
    }

    public async Task<ICommandResult> Handle(ConfirmResetPasswordCommand request, CancellationToken cancellationToken)
    {
        Guid tenantId;
        using (var systemContext = contextFactory.CreateContextForSystem())
        {
            tenantId = (await systemContext.DralaDexRepository.GetDefaultAsync()).Id;
        }
        using var context = contextFactory.CreateContextForHorizon(tenantId);

        var securityToken = await context.SecurityTokenRepository.GetTokeByValueAsNoTracking(request.Token);
        // Tokens of other kinds carry no parameters; a spent token is gone.
        if (securityToken?.Parameters == null || securityToken.ExpirationDate < DateTime.UtcNow)
        {
            return new CommandResult(ResultStatus.NotFound, "The password reset link is not valid or has already been used!");
        }

        var proposed = JsonConvert.DeserializeObject<Domain.Entities.Users.UserLogin>(securityToken.Parameters);
        var dao = await context.UserLoginRepository.GetAsync(proposed.Id);
        if (!dao.Data.Any())
        {
            return new CommandResult(dao);
        }
        var userLogin = dao.Data[0];

        userLogin.PasswordHash = proposed.PasswordHash;
        userLogin.PasswordSalt = proposed.PasswordSalt;
        userLogin.PasswordEncryptionMethod = proposed.PasswordEncryptionMethod;
        userLogin.IsPasswordAutomaticallyGenerated = false;

        await context.UserLoginRepository.EditAsync(userLogin);
        await context.SecurityTokenRepository.RemoveAsync(securityToken.Id);
        await context.CommitAsync();

        // Only the id is answered: the stored login holds its password hash.
        return new CommandResult(userLogin.Id);
    }
}
