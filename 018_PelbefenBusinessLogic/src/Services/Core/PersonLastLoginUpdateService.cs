/*
 * Records a logon. When the audit entry has a UserId, it updates the person's last login and
 * help-desk queue access, then it always updates the login record for the user name.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Audits;

namespace Pelbefen.BusinessLogic.Services.Core;

public class PersonLastLoginUpdateService
{
	private readonly DAOContext context;

	public PersonLastLoginUpdateService(DAOContext context)
	{
		this.context = context;
	}

	public async Task Update(AuditLogon a, string userName, string domainName = "")
	{
		if(a.UserId != null)
		{
			await context.PersonDAORepository.SetLastLogin(a.UserId.Value, a.SessionStartTime);

			var issueCategoryUserAccessService = new IssueCategoryUserAccessService(context);
			await issueCategoryUserAccessService.AddNonAgentUserToQueue(a.UserId);

			var issueUserAccessService = new IssueUserAccessService(context);
			await issueUserAccessService.AddUserToQueue(a.UserId);
		}

		// With a domain name, the controller-specific setter is used if the domain controller is
		// found, otherwise the plain one. The return keeps the last line from writing a second
		// time.
		if (!string.IsNullOrEmpty(domainName))
		{
			var domainControllerId = await context.DomainControllerRepository.GetDomainControllerId(domainName);

			if (domainControllerId != null)
			{
				await context.UserLoginRepository.SetLastLogin(userName, domainControllerId.Value, a.SessionStartTime);
			}
			else
			{
				await context.UserLoginRepository.SetLastLogin(userName, a.SessionStartTime);
			}

			return;
		}

		await context.UserLoginRepository.SetLastLogin(userName, a.SessionStartTime);
	}
}
