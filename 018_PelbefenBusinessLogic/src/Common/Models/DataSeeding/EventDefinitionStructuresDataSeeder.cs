/*
 * Creates seventeen event definitions whose names depend on the user's language and saves them
 * with a single commit. Each name is resolved once up front by its own switch over
 * context.UserLanguage. The resulting transl variables are then paired with event codes in the
 * AddAsync calls that follow. Every entity comes from the private createEventDefinition helper,
 * and one CommitAsync follows all the adds.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds event definitions 36 to 52 for assigning and editing organizational and location
    /// structures, people, logins and contacts. Module 3 is used for codes 36, 37 and 52, and
    /// module 0 (the service desk, whose rules page lists them) for the rest.
    /// </summary>
    public class EventDefinitionStructuresDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The language is read once, and every switch below matches on this value.
            var langCode = context.UserLanguage;

            // Each switch has a fallback arm, so a language other than EN_US, PL_PL or DE_DE
            // yields an empty string as the name rather than an exception. This one names code 36.
            var transl1 = langCode switch
            {
                LanguageCode.EN_US => "Assigning an organizational structure to an asset",
                LanguageCode.PL_PL => "Przypisanie struktury organizacyjnej do zasobu",
                LanguageCode.DE_DE => "Zuweisung einer organisatorischen Struktur zu einem Vermögenswert",
                _ => ""
            };
            // Name for code 37, the second definition added in module 3 next to code 36.
            var transl2 = langCode switch
            {
                LanguageCode.EN_US => "Updating the resource's localization structure",
                LanguageCode.PL_PL => "Aktualizacja struktury lokalizacyjnej zasobu",
                LanguageCode.DE_DE => "Aktualisieren der Lokalisierungsstruktur der Ressource",
                _ => ""
            };
            // Name for code 38, the first of the module 0 definitions.
            var transl3 = langCode switch
            {
                LanguageCode.EN_US => "Assigning an organizational structure to a person",
                LanguageCode.PL_PL => "Przypisanie struktury organizacyjnej do osoby",
                LanguageCode.DE_DE => "Zuweisung einer organisatorischen Struktur zu einer Person",
                _ => ""
            };
            // Name for code 39, the location counterpart of code 38.
            var transl4 = langCode switch
            {
                LanguageCode.EN_US => "Assigning a location structure to a person",
                LanguageCode.PL_PL => "Przypisanie struktury lokalizacyjnej do osoby",
                LanguageCode.DE_DE => "Zuweisung einer Standortstruktur zu einer Person",
                _ => ""
            };
            // Codes 40 to 42 cover adding, updating and removing an organizational structure, in
            // that order. This one names code 40.
            var transl5 = langCode switch
            {
                LanguageCode.EN_US => "Adding a new organizational structure",
                LanguageCode.PL_PL => "Dodanie nowej struktury organizacyjnej",
                LanguageCode.DE_DE => "Hinzufügen einer neuen organisatorischen Struktur",
                _ => ""
            };
            // Name for code 41, the update step of the organizational structure trio.
            var transl6 = langCode switch
            {
                LanguageCode.EN_US => "Updating an organizational structure",
                LanguageCode.PL_PL => "Aktualizacja struktury organizacyjnej",
                LanguageCode.DE_DE => "Aktualisierung einer organisatorischen Struktur",
                _ => ""
            };
            // Name for code 42, the removal step of the organizational structure trio.
            var transl7 = langCode switch
            {
                LanguageCode.EN_US => "Removing an organizational structure",
                LanguageCode.PL_PL => "Usunięcie struktury organizacyjnej",
                LanguageCode.DE_DE => "Entfernung einer organisatorischen Struktur",
                _ => ""
            };
            // Codes 43 to 45 follow the same add, update, remove order for location structures.
            // This one names code 43.
            var transl8 = langCode switch
            {
                LanguageCode.EN_US => "Adding a new location structure",
                LanguageCode.PL_PL => "Dodanie nowej struktury lokalizacyjnej",
                LanguageCode.DE_DE => "Hinzufügen einer neuen Standortstruktur",
                _ => ""
            };
            // Name for code 44, the location structure update.
            var transl9 = langCode switch
            {
                LanguageCode.EN_US => "Updating a location structure",
                LanguageCode.PL_PL => "Aktualizacja struktury lokalizacyjnej",
                LanguageCode.DE_DE => "Aktualisierung einer Standortstruktur",
                _ => ""
            };
            // Name for code 45, the location structure removal.
            var transl10 = langCode switch
            {
                LanguageCode.EN_US => "Removing a location structure",
                LanguageCode.PL_PL => "Usunięcie struktury lokalizacyjnej",
                LanguageCode.DE_DE => "Entfernung einer Standortstruktur",
                _ => ""
            };
            // Codes 46 and 47 are the add and update pair for an individual. This one names code
            // 46.
            var transl11 = langCode switch
            {
                LanguageCode.EN_US => "Adding a new individual",
                LanguageCode.PL_PL => "Dodanie nowej osoby",
                LanguageCode.DE_DE => "Hinzufügen einer neuen Person",
                _ => ""
            };
            // Name for code 47.
            var transl12 = langCode switch
            {
                LanguageCode.EN_US => "Updating an individual",
                LanguageCode.PL_PL => "Aktualizacja osoby",
                LanguageCode.DE_DE => "Aktualisierung einer Person",
                _ => ""
            };
            // Name for code 48, the first of the login pair 48 and 49.
            var transl13 = langCode switch
            {
                LanguageCode.EN_US => "Adding a new login for an individual",
                LanguageCode.PL_PL => "Dodanie nowego loginu do osoby",
                LanguageCode.DE_DE => "Hinzufügen eines neuen Logins für eine Person",
                _ => ""
            };
            // Name for code 49.
            var transl14 = langCode switch
            {
                LanguageCode.EN_US => "Updating an individual's login",
                LanguageCode.PL_PL => "Aktualizacja loginu osoby",
                LanguageCode.DE_DE => "Aktualisierung des Logins einer Person",
                _ => ""
            };
            // Name for code 50. Codes 50 and 51 are the contact pair.
            var transl15 = langCode switch
            {
                LanguageCode.EN_US => "Adding a new contact for an individual",
                LanguageCode.PL_PL => "Dodanie nowego kontaktu do osoby",
                LanguageCode.DE_DE => "Hinzufügen eines neuen Kontakts für eine Person",
                _ => ""
            };
            // Name for code 51.
            var transl16 = langCode switch
            {
                LanguageCode.EN_US => "Updating an individual's contact",
                LanguageCode.PL_PL => "Aktualizacja kontaktu osoby",
                LanguageCode.DE_DE => "Aktualisierung des Kontakts einer Person",
                _ => ""
            };
            // Name for code 52, the last definition added.
            var transl17 = langCode switch
            {
                LanguageCode.EN_US => "Unassigning a user from an asset",
                LanguageCode.PL_PL => "Usunięcie przypisania używającego do zasobu",
                LanguageCode.DE_DE => "Entfernung der Zuweisung eines Benutzers von einem Vermögenswert",
                _ => ""
            };

            // The AddAsync calls follow codes 36 to 52 in order, and each pairs a code, a module
            // and the matching transl variable. Adding another definition therefore means a new
            // switch above and a new call here. No call first checks whether a definition with
            // that code already exists.
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(36, 3, transl1, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(37, 3, transl2, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(38, 0, transl3, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(39, 0, transl4, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(40, 0, transl5, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(41, 0, transl6, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(42, 0, transl7, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(43, 0, transl8, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(44, 0, transl9, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(45, 0, transl10, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(46, 0, transl11, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(47, 0, transl12, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(48, 0, transl13, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(49, 0, transl14, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(50, 0, transl15, context));
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(51, 0, transl16, context));
            // Code 52 is for unassigning a user from an asset, so it goes in module 3 with the
            // other asset events rather than module 0.
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(52, 3, transl17, context));

            // One commit after all seventeen adds saves them together.
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds a new event definition for the current DralaDexId with a fresh Id and an
        /// empty description.
        /// </summary>
        private static EventDefinition createEventDefinition(int eventCode, int module, string name, DAOContext context)
        {
            // Module and Code are stored as the plain integers passed in, with no range check.
            return new EventDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                Code = eventCode,
                Name = name,
                Description = "",
            };
        }
    }
}
