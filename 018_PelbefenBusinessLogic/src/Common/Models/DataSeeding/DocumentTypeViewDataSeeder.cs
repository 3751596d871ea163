/*
 * Adds a predefined documents-grid view, flagged for both agent and user, for each document type
 * that lacks one, and then commits. It loads every document type and every default template, and
 * treats a type as covered when any documents-grid template has that type's Id as its DefaultCode.
 * Each new view gets one filter limited to its type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class DocumentTypeViewDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {

            var valuesList = await context.DocumentTypeRepository.GetAllAsync();
            var types = valuesList.Data;

            var defaultViewsResult = await context.UIViewDefinition.GetAllDefaultTemplate();
            var views = defaultViewsResult.Data;

            // The match here checks only DefaultCode and ViewCode. Any documents-grid template for
            // the type counts, whatever its IsPredefined or IsAgent flags, including a client
            // template added by the other document-type seeder.
            var missing = types.Where(x =>
                 !views.Any(v =>
                     v.DefaultCode == x.Id &&
                     v.ViewCode == HorizonGridKey.GridDocuments
                 ));

            foreach (var type in missing)
            {
                // A type named "Invoice" gives a view named "Invoice template", with IsAgent and
                // IsUser both true.
                var missingView = new UIViewDefinition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = type.Name + " template",
                    ViewType = UIViewType.Default,
                    ViewCode = HorizonGridKey.GridDocuments,
                    DefaultCode = type.Id,
                    IsDefault = false,
                    IsUserDefined = false,
                    IsPredefined = true,
                    IsAgent = true,
                    IsUser = true,
                    UIConfigurations = new(),
                    UIViewDataFilters = new()
                    {
                        new UIViewDataFilter(){
                            // The filter holds only this type's Id, stored as the string from
                            // GetFormattedString.
                            Id = Guid.NewGuid(),
                            DralaDexId = context.DralaDexId,
                            Key = "DocumentTypeDataFilter",
                            Value = new DocumentTypeDataFilter(){ DocumentTypeIds = new() {type.Id } }.GetFormattedString()
                        }
                    }
                };
                await context.UIViewDefinition.AddAsync(missingView);
            }

            // There is one commit for all queued views, and it runs even if none were added.
            await context.CommitAsync();
        }
    }
}
