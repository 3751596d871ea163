/*
 * Adds one default confirmation form for HelpDesk tickets, open to both agents and users, with its
 * name chosen from context.UserLanguage, and commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ConfirmIssueFormDataSeeder : IDataSeeder
{
    /// <summary>
    /// Every form built here is marked Default and set for both Agent and User, with a fresh Guid
    /// and the tenant's DralaDexId. Only the name, module, business object and type vary.
    /// </summary>
    private FormDefinition CreateFormDefinition(string name, int module, int businessObject, int type, DAOContext context)
    {
        return new FormDefinition()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = name,
            Default = true,
            Module = module,
            BusinessObject = businessObject,
            Type = type,
            Agent = true,
            User = true,
        };
    }

    public async Task SeedDataAsync(DAOContext context)
    {
        LanguageCode language = context.UserLanguage;
        // Only EN_US, PL_PL and DE_DE get a name, so for any other language the form is saved with
        // an empty-string name.
        string name = "";
        if (language == LanguageCode.EN_US) name = "Default form for confirming the completion of a ticket";
        else if (language == LanguageCode.PL_PL) name = "Domyślny formularz potwierdzenia realizacji zgłoszenia";
        else if (language == LanguageCode.DE_DE) name = "Standardformular zur Bestätigung der Fertigstellung einer Ausgabe";

        await context.FormDefinitionRepository.AddAsync(CreateFormDefinition(name: name, module: (int)Pelbefen.Shared.Common.MHModule.HelpDesk, businessObject: (int)Pelbefen.Shared.Common.BusinessObjectType.None, type: (int)Pelbefen.Shared.FormDefinitionType.IssueConfirm, context));

        await context.CommitAsync();
    }
}
