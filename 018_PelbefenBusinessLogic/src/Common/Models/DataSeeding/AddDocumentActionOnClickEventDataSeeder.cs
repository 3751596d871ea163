/*
 * Adds one event definition, code 63 in module 5, named in the context's user language, and
 * commits it. English, Polish and German each get their own text, and any other language gets an
 * empty name.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AddDocumentActionOnClickEventDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var userLanguageCode = context.UserLanguage;
            // No initial value is needed because every switch branch, default included, assigns it
            // before the call below.
            string onClickAction;

            switch (userLanguageCode)
            {
                case LanguageCode.EN_US:
                    onClickAction = "Selecting an action in the document details";
                    break;
                case LanguageCode.PL_PL:
                    onClickAction = "Wybranie akcji w szczegółach dokumentu";
                    break;
                case LanguageCode.DE_DE:
                    onClickAction = "Auswahl einer Aktion in den Dokumentdetails zu einer Ausgabe";
                    break;
                default:
                    onClickAction = "";
                    break;
            }
            // createEventDefinition is a local function declared further down. C# lets a local
            // function be called before its declaration.
            await context.EventDefinitionRepository.AddAsync(createEventDefinition(63, 5, onClickAction));

            // The commit saves the one queued definition.
            await context.CommitAsync();

            // The local function captures context for DralaDexId and gives each definition a
            // fresh Id and an empty description.
            EventDefinition createEventDefinition(int eventCode, int module, string name)
            {
                return new EventDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Module = module,
                    Code = eventCode,
                    Name = name,
                    Description = ""
                };
            }
        }
    }
}
