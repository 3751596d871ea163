/*
 * Seeds two system issue comment types, one for resolve descriptions and one for close
 * descriptions. Each is built by IssueCommentType.CreateSystem from a name, localized labels and a
 * SystemIssueCommentTypeCode, then both are added through the repository and saved in one commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class IssueCommentTypeSystemDefinitionDataSeeder : IDataSeeder
	{
		public async Task SeedDataAsync(DAOContext context)
		{
			var resolveDescription = IssueCommentType.CreateSystem("ResolveDescription", "Opis rozwiązania", "Resolve", "Lösen", "Descripción de la solución", "", "", "", "", SystemIssueCommentTypeCode.ResolveDescription);
			var issueCommentType_CloseDescription = IssueCommentType.CreateSystem("CloseDescription", "Opis zamknięcia", "Close", "Schließen", "Descripción de cierre", "", "", "", "", SystemIssueCommentTypeCode.CloseDescription);
			await context.IssueCommentTypeRepository.AddAsync(resolveDescription);
			await context.IssueCommentTypeRepository.AddAsync(issueCommentType_CloseDescription);
			// The commit comes after both adds, so the two types are saved together.
			await context.CommitAsync();
		}
	}
}
