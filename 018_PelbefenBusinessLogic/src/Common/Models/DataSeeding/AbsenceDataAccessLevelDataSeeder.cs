/*
 * Adds default absence data access levels for three conditional access groups looked up by system
 * type code. The admin group gets a level that grants any absence, and the agent and non-agent
 * groups each get one that grants only their own absences. Each level stores its grant as JSON
 * from AbsenceDataAccessLevelParams, with an empty denied value and a name chosen by the user's
 * language. A group that is not found is skipped, and one commit follows all additions.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds default absence access levels.
/// </summary>
public class AbsenceDataAccessLevelDataSeeder : IDataSeeder
{
	/// <summary>
	/// Seeds absence-owned default data levels.
	/// </summary>
	public async Task SeedDataAsync(DAOContext context)
	{
		// Only the first matching group is used. If the query returns no rows, FirstOrDefault
		// yields null and the later block for that group does not run.
		var adminCondGroup = (await context.UserConditionalDataAccessGroupRepository
			.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite))
			.Data
			.FirstOrDefault();

		var agentCondGroup = (await context.UserConditionalDataAccessGroupRepository
			.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite))
			.Data
			.FirstOrDefault();

		var clientCondGroup = (await context.UserConditionalDataAccessGroupRepository
			.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly))
			.Data
			.FirstOrDefault();

		// Polish and German get their own labels, and every other language, English included,
		// falls back to the English text.
		var absenceString = context.UserLanguage switch
		{
			LanguageCode.PL_PL => "Wszystkie elementy",
			LanguageCode.DE_DE => "Alle Elemente",
			_ => "All objects"
		};

		var myString = context.UserLanguage switch
		{
			LanguageCode.PL_PL => "Moje elementy",
			LanguageCode.DE_DE => "Mine Elemente",
			_ => "My objects"
		};

		if (adminCondGroup is not null)
		{
			await context.UserConditionalDataAccessLevelRepository.AddAsync(new UserConditionalDataAccessLevel()
			{
				UserConditionalDataAccessGroupId = adminCondGroup.Id,
				Name = absenceString,
				AccessLevelType = DataAccessLevelType.AbsenceDataAccessLevel,
				AccessDenied = "",
				AccessGranted = JsonConvert.SerializeObject(new AbsenceDataAccessLevelParams()
				{
					AnyAbsence = true,
				})
			});
		}

		if (agentCondGroup is not null)
		{
			await context.UserConditionalDataAccessLevelRepository.AddAsync(new UserConditionalDataAccessLevel()
			{
				UserConditionalDataAccessGroupId = agentCondGroup.Id,
				Name = myString,
				AccessLevelType = DataAccessLevelType.AbsenceDataAccessLevel,
				AccessDenied = "",
				AccessGranted = JsonConvert.SerializeObject(new AbsenceDataAccessLevelParams()
				{
					MyAbsences = true
				})
			});
		}

		if (clientCondGroup is not null)
		{
			await context.UserConditionalDataAccessLevelRepository.AddAsync(new UserConditionalDataAccessLevel()
			{
				UserConditionalDataAccessGroupId = clientCondGroup.Id,
				Name = myString,
				AccessLevelType = DataAccessLevelType.AbsenceDataAccessLevel,
				AccessDenied = "",
				AccessGranted = JsonConvert.SerializeObject(new AbsenceDataAccessLevelParams()
				{
					MyAbsences = true,
				})
			});
		}

		// Runs once after all three optional additions, whether or not any group was found.
		await context.CommitAsync();
	}
}
