/*
 * Adds default absence type data access levels to the same three conditional access groups the
 * absence seeder uses, found by system type code. Every level here serializes
 * AbsenceTypeDataAccessLevelParams with AnyObject set, so the three levels differ only in their
 * group and name. The admin group's level takes the all-objects label and the other two take the
 * my-objects label. Missing groups are skipped, and one commit follows the additions.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds default absence type access levels.
/// </summary>
public class AbsenceTypeDataAccessLevelDataSeeder : IDataSeeder
{
	/// <summary>
	/// Seeds absence type default data levels.
	/// </summary>
	public async Task SeedDataAsync(DAOContext context)
	{
		// FirstOrDefault gives null when no group with this code exists, which turns off the
		// matching block below.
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

		// Labels are picked by user language, with English as the default for anything but Polish
		// or German.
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
			// AccessDenied is an empty string and the grant is the JSON of the params object, so
			// what the level allows lives in that serialized text.
			await context.UserConditionalDataAccessLevelRepository.AddAsync(new UserConditionalDataAccessLevel()
			{
				UserConditionalDataAccessGroupId = adminCondGroup.Id,
				Name = absenceString,
				AccessLevelType = DataAccessLevelType.AbsenceTypeDataAccessLevel,
				AccessDenied = "",
				AccessGranted = JsonConvert.SerializeObject(new AbsenceTypeDataAccessLevelParams()
				{
					AnyObject = true,
				})
			});
		}

		if (agentCondGroup is not null)
		{
			await context.UserConditionalDataAccessLevelRepository.AddAsync(new UserConditionalDataAccessLevel()
			{
				UserConditionalDataAccessGroupId = agentCondGroup.Id,
				Name = myString,
				AccessLevelType = DataAccessLevelType.AbsenceTypeDataAccessLevel,
				AccessDenied = "",
				AccessGranted = JsonConvert.SerializeObject(new AbsenceTypeDataAccessLevelParams()
				{
					AnyObject = true
				})
			});
		}

		if (clientCondGroup is not null)
		{
			await context.UserConditionalDataAccessLevelRepository.AddAsync(new UserConditionalDataAccessLevel()
			{
				UserConditionalDataAccessGroupId = clientCondGroup.Id,
				Name = myString,
				AccessLevelType = DataAccessLevelType.AbsenceTypeDataAccessLevel,
				AccessDenied = "",
				AccessGranted = JsonConvert.SerializeObject(new AbsenceTypeDataAccessLevelParams()
				{
					AnyObject = true,
				})
			});
		}

		// One commit covers whichever of the three levels were added.
		await context.CommitAsync();
	}
}
