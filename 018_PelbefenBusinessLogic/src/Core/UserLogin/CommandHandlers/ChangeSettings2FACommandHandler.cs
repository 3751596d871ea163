/*
 * Updates a login's two-factor settings. The login is loaded with the base handler's extra
 * includes. Its secret key is then either regenerated or replaced by the key in the request, and
 * the enabled flag is copied over. Every path that finds a login commits the context and returns
 * the loaded result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserLogin.Commands;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.UserLogin.CommandHandlers;

internal class ChangeSettings2FACommandHandler : UpdateCommandHandler<ChangeSettings2FACommand, Domain.Entities.Users.UserLogin>
{
	public ChangeSettings2FACommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

	protected override ICRUDDAORepository<Domain.Entities.Users.UserLogin> GetCRUDDAORepository()
	{
		return _context.UserLoginRepository;
	}

	public override async Task<ICommandResult> Handle(ChangeSettings2FACommand request, CancellationToken cancellationToken)
	{
		var dataQuery = new DataQuery
		{
			With = AdditionalIncludes.ToList()
		};
		var dao = await GetCRUDDAORepository().GetAsync(request.Id, dataQuery);
		if (!dao.Data.Any())
		{
			return new CommandResult(dao);
		}
		var userLogin = dao.Data[0];
		if (request.GenerateNewCode)
		{
			userLogin.GenerateSecretKey2FA();
		}
		else
		{
			userLogin.SetSecretKey(request.Key2FA);
		}
		// The edit call is made only for a new code or a changed flag. With GenerateNewCode false
		// and Enable2FA equal to the stored value, the key set above reaches CommitAsync without
		// EditAsync.
		if (request.GenerateNewCode || userLogin.Enable2FAuth != request.Enable2FA)
		{
			userLogin.Enable2FAuth = request.Enable2FA;
			await GetCRUDDAORepository().EditAsync(userLogin);
		}
		await _context.CommitAsync();
		return new CommandResult(dao);
	}
}
