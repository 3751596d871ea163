/*
 * Builds the flat placeholder dropdown list for a notification template editor. InitializeAsync
 * creates an AdvancedPlaceholderFields source and picks a field set by module, and by business
 * object type for CMDB and HelpDesk. It flattens that set with ToOldFlatSelectListItemList and
 * stores the result in Items. Despite its name, the method runs synchronously and blocks on each
 * asynchronous call through Result.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate
{
    public class PlaceholderFieldsVM
    {
        /// <summary>
        /// Null until InitializeAsync runs; afterwards it holds the flattened list, which is empty
        /// for modules the switch does not cover.
        /// </summary>
        public List<SelectListItem> Items { get; set; }

        public void InitializeAsync(IStringLocalizer localizer, ApiContext apiContext, MHModule module, Int32? businessObject = default, NotificationTemplateType? templateType = default)
        {
            // Result blocks the calling thread until the field source has been created.
            var advancedPlaceholderFields = AdvancedPlaceholderFields.CreateAsync(localizer, apiContext).Result;
            // Arms are tried in order. A CMDB module whose business object is neither
            // ConfigurationItem nor CIRelation, including null, falls through to the empty default
            // list. HelpDesk with KnowledgeBasePost gets knowledge base fields, and any other
            // HelpDesk object gets issue fields chosen with templateType.
            List<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem> advancedPlaceholderFieldSelectListItems =
                module switch
                {
                    MHModule.CMDB when businessObject == (Int32)BusinessObjectType.ConfigurationItem => AdvancedPlaceholderFields.ToOldFlatSelectListItemList(
                        advancedPlaceholderFields.GetCIFields().Result),

                    MHModule.CMDB when businessObject == (Int32)BusinessObjectType.CIRelation => AdvancedPlaceholderFields.ToOldFlatSelectListItemList(
                        advancedPlaceholderFields.GetCIRelationFields().Result),

                    MHModule.HelpDesk when businessObject == (Int32)BusinessObjectType.KnowledgeBasePost => AdvancedPlaceholderFields.ToOldFlatSelectListItemList(
                        advancedPlaceholderFields.GetKnowledgeBaseFields()),

                    MHModule.HelpDesk =>
                        AdvancedPlaceholderFields.ToOldFlatSelectListItemList(
                            advancedPlaceholderFields.GetIssueFields(templateType).Result),

                    MHModule.AssetManagement => AdvancedPlaceholderFields.ToOldFlatSelectListItemList(
                        advancedPlaceholderFields.GetAssetFields()),

                    MHModule.UserManagement => AdvancedPlaceholderFields.ToOldFlatSelectListItemList(
                        advancedPlaceholderFields.GetUserManagementFields().Result),

                    MHModule.DocumentManagement => AdvancedPlaceholderFields.ToOldFlatSelectListItemList(
                        advancedPlaceholderFields.GetDocumentManagementFields().Result),

                    _ => new List<Microsoft.AspNetCore.Mvc.Rendering.SelectListItem>()
                };

            Items = advancedPlaceholderFieldSelectListItems;
        }
    }
}
