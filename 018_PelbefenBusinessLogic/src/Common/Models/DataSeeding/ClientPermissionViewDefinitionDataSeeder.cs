/*
 * Adds a predefined default grid view for client users on the configuration item relations grid,
 * with no configurations or filters, named in the current user's language.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ClientPermissionViewDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The name is picked from UserLanguage: English, Polish and German each get their own
            // text, and any other language keeps the initial value.
            var lang = context.UserLanguage;
            var polish = LanguageCode.PL_PL;
            var english = LanguageCode.EN_US;
            var germany = LanguageCode.DE_DE;

            var name = "";

            if (lang == english)
                name = "Access permissions default client view template";
            else if (lang == polish)
                name = "Domyślny szablon widoku klienta uprawnień dostępu";
            else if (lang == germany)
                name = "Standard-Client-Ansichtsvorlage für Zugriffsberechtigungen";
            

            // IsUser true, IsAgent false and DefaultCode AccessPermissionsDefaultClient set it
            // apart as the client default view; the two lists start empty rather than null.
            var viewPermission = new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name, 
                ViewType = UIViewType.Grid,
                ViewCode = HorizonGridKey.GridConfigurationItemRelations,
                DefaultCode = GridDefaultCode.AccessPermissionsDefaultClient, 
                IsDefault = true, 
                IsUserDefined = false, 
                IsPredefined = true, 
                IsAgent = false, 
                IsUser = true, 
                UIConfigurations = new List<UIConfiguration>(),
                UIViewDataFilters = new List<UIViewDataFilter>()
            };

        // Added and committed with no check for an existing default view, so each run adds another
        // one.
        await context.UIViewDefinition.AddAsync(viewPermission);
        await context.CommitAsync();
        }
    }
}
