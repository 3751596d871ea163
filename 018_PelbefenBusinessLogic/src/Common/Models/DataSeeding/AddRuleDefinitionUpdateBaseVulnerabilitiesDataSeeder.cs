/*
 * Adds a disabled rule that runs the update-base-vulnerabilities action every 2 hours. First it
 * patches the action-type name translation, filling in German and Spanish entries that are missing
 * or empty, and commits. Next it picks display names for the user's language. It then creates a
 * rule action, a scheduler, a rule definition bound to that scheduler, and a relation linking the
 * rule to the action, and commits them together. Local functions build each entity, and each
 * stamps it with the context's DralaDexId.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding.Common;
using Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Scheduler;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddRuleDefinitionUpdateBaseVulnerabilitiesDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The key is the fixed prefix RuleActionType_Name_ followed by the enum name.
		var translations = new List<Translation>
		{
			new Translation("RuleActionType_Name_" + RuleActionTypeEnum.UpdateBaseVulnerabilities, "Update of software vulnerability database (CVE)", "Aktualizacja bazy podatności oprogramowania (CVE)", "Aktualisierung der Software-Schwachstellendatenbank (CVE)", "Actualización de la base de datos de vulnerabilidades de software (CVE)")
		};

		foreach (var tran in translations)
		{
			// Translations are loaded with their Entries included and filtered by key. Only the
			// first match is patched, and a key with no match is skipped.
			var data = await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith("Entries"), tran.Key);
			var translation = data.Data.FirstOrDefault();

			if (translation is not null)
			{
				var changed = false;

				// Only the DE and ES entries are added or filled here; the EN and PL texts in the
				// list are never written.
				var deTransl = translation.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.DE_DE);

				if (deTransl is null)
				{
					translation.Entries.Add(new TranslationEntryDO(tran.DE, LanguageCode.DE_DE));
					changed = true;
				}
				else
				{
					// An entry that already has text is kept, and only null or empty text is
					// overwritten.
					if (string.IsNullOrEmpty(deTransl.Text))
					{
						deTransl.Text = tran?.DE;
						changed = true;
					}
				}

				var esTransl = translation.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.ES_ES);

				if (esTransl is null)
				{
					translation.Entries.Add(new TranslationEntryDO(tran?.ES, LanguageCode.ES_ES));
					changed = true;
				}
				else
				{
					if (string.IsNullOrEmpty(esTransl.Text))
					{
						esTransl.Text = tran?.ES;
						changed = true;
					}
				}

				// EditAsync runs only when an entry was added or filled.
				if (changed)
				{
					await context.TranslationRepository.EditAsync(translation);
				}
			}
		}
		// This commit persists the translation fixes before any rule entities are created.
		await context.CommitAsync();

		// Names follow the user's language, not the configured default. For any language other
		// than the four below, all three names stay empty strings.
		var applicationLanguage = context.UserLanguage;

		var enTran = LanguageCode.EN_US;
		var plTran = LanguageCode.PL_PL;
		var deTran = LanguageCode.DE_DE;
		var esTran = LanguageCode.ES_ES;

		var translated = "";

		var transl2 = "";

		var transl3 = "";

		if (applicationLanguage == enTran)
		{
			translated = "Update of software vulnerability database (CVE)";
			transl2 = "Default rule for update of software vulnerability database (CVE)";
			transl3 = "Once every 2 hours";
		}
		else if (applicationLanguage == plTran)
		{
			translated = "Aktualizacja bazy podatności oprogramowania (CVE)";
			transl2 = "Domyślna reguła aktualizacji bazy podatności oprogramowania (CVE)";
			transl3 = "Raz na 2 godziny";
		}
		else if (applicationLanguage == deTran)
		{
			translated = "Aktualisierung der Software-Schwachstellendatenbank (CVE)";
			transl2 = "Standardregel für die Aktualisierung der Software-Schwachstellendatenbank (CVE)";
			transl3 = "Einmal alle 2 Stunden";
		}
		else if (applicationLanguage == esTran)
		{
			translated = "Actualización de la base de datos de vulnerabilidades de software (CVE)";
			transl2 = "Regla predeterminada para actualizar la base de datos de vulnerabilidades de software (CVE).";
			transl3 = "Una vez cada 2 horas";
		}

		// The system action code passed here is SystemRuleActionCode.UpdateBaseVulnerabilities,
		// while ActionCode is fixed inside CreateRuleAction.
		var updateVulnerabilityDBRuleAction = CreateRuleAction(translated, SystemRuleActionCode.UpdateBaseVulnerabilities);

		await context.RuleActionDefinitionRepository.AddAsync(updateVulnerabilityDBRuleAction);

		var scheduler2h = CreateScheduler(transl3);

		await context.TaskSchedulerDefinition.AddAsync(scheduler2h);

		// The scheduler Id is generated in CreateScheduler, so the rule can reference it before
		// anything is committed.
		var updateVulnerabilityDBRuleDefinition = CreateRuleDefinition(transl2, scheduler2h.Id);

		await context.RuleDefinitionRepository.AddAsync(updateVulnerabilityDBRuleDefinition);

		// Order index 0 places this action first within the rule.
		var ruleActionRelation = CreateRuleActionRelation(updateVulnerabilityDBRuleDefinition.Id, updateVulnerabilityDBRuleAction.Id, 0);

		await context.RuleActionRelationRepository.AddAsync(ruleActionRelation);
		// The action, scheduler, rule and relation are all saved by this one commit.
		await context.CommitAsync();

		// Module is fixed at 6 and ActionCode at UpdateBaseVulnerabilities. Parameters holds a
		// default UpadateBaseVulnerabilitiesActionParams serialized to JSON with Newtonsoft.
		RuleActionDefinition CreateRuleAction(string name, Guid? systemActionCode)
		{
			return new RuleActionDefinition
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name,
				ActionCode = (int)RuleActionTypeEnum.UpdateBaseVulnerabilities,
				Module = 6,
				Parameters = JsonConvert.SerializeObject(new UpadateBaseVulnerabilitiesActionParams()),
				SystemActionCode = systemActionCode,
			};
		}

		// The rule is created inactive, uses module 6 and OrderIndex 1, is not an agent rule, and
		// is bound to the given schedule.
		RuleDefinition CreateRuleDefinition(string name, Guid scheduleId)
		{
			return new RuleDefinition
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				IsActive = false,
				Name = name,
				Module = 6,
				BusinessObject = (int)BusinessObjectType.RuleDefinition,
				OrderIndex = 1,
				IsAgent = false,
				ScheduleId = scheduleId,
			};
		}

		RuleActionRelation CreateRuleActionRelation(Guid ruleId, Guid actionId, int orderIndex)
		{
			return new RuleActionRelation
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				RuleId = ruleId,
				ActionId = actionId,
				OrderIndex = orderIndex,
			};
		}

		// The schedule recurs minutely with Interval 2 * 60 = 120, meaning every 2 hours. It is
		// enabled, has event time 12:00, starts on a fixed past start date and never expires.
		TaskSchedulerDefinition CreateScheduler(string name)
		{
			var sche = new TaskSchedulerDefinition
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name,
				IsEnabled = true,
				EventTime = new TimeSpan(12, 0, 0),
				StartDate = new DateTime(2019, 1, 1),
				ExpirationDate = null,
				IsRecursive = true,
				RecurenceOptions = new RecurenceOptions
				{
					RecurenceType = RecurenceType.Minutely,
					Interval = 2 * 60,
				}
			};

			return sche;
		}
	}

	/// <summary>
	/// Holds one key with its EN, PL, DE and ES texts. Only DE and ES are read when existing
	/// entries are patched.
	/// </summary>
	public class Translation
	{
		public Translation(string key, string eN, string pL, string dE, string eS)
		{
			Key = key;
			EN = eN;
			PL = pL;
			DE = dE;
			ES = eS;
		}

		public string Key { get; set; }
		public string EN { get; set; }
		public string PL { get; set; }
		public string DE { get; set; }
		public string ES { get; set; }
	}
}
