/*
 * Sets the name of the event definition looked up by code 19 to a translation for the context's
 * user language, then edits and commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding {
	public class FixEventDefinitionTranslationDataSeeder : IDataSeeder {

		public async Task SeedDataAsync(DAOContext context) {

			var lang = context.UserLanguage;
			var pl = LanguageCode.PL_PL;
			var en = LanguageCode.EN_US;
			var de = LanguageCode.DE_DE;


			{

				// Stays empty when the language is none of the three codes, so the name is then
				// written as an empty string.
				var transl1 = "";
				if (lang == en) {
					transl1 = "Registering a new mobile agent";
				} else if (lang == pl) {
					transl1 = "Rejestracja nowego agenta mobilnego";
				} else if (lang == de) {
					transl1 = "Registrierung eines neuen mobilen Agenten";
				}

				var eventDefinitionId = await context.EventDefinitionRepository.GetEventIdByCode(19);
				// When no id comes back, nothing is edited or committed.
				if (eventDefinitionId.HasValue) {
					var eventDefinition = (await context.EventDefinitionRepository.GetAsync(eventDefinitionId.Value)).Data.FirstOrDefault();


					eventDefinition.Name = transl1;

					await context.EventDefinitionRepository.EditAsync(eventDefinition);

					await context.CommitAsync();
				}


			}
		}
	}

}
