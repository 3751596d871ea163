/*
 * Builds the column layout and lookup lists for a document grid that loads its rows through an
 * Ajax data source pointing at the "AllForGrid" action of "Documents". Initialize has to run
 * before the columns are enumerated, because GetColumns reads what it sets up. Initialize stores
 * the user and, when a saved report is given, takes that report's filters. It loads the document
 * attribute definitions, builds extra value columns from them, and fills the type and status
 * select lists. GetColumns then yields the fixed document columns, then those extra columns, then
 * a permission-dependent action column. SelectViewDefinition adds the chosen view id to the data
 * source's route data.
 */
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Reports.Document;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.DocumentStatus;
using Pelbefen.Web.DTO.Core.DocumentType;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    /// <summary>
    /// Grid model whose rows are DocumentGridInlineVM. Its private fields are filled by Initialize
    /// and read back by GetColumns. Because GetColumns is an iterator, those reads happen only when
    /// the caller enumerates the columns, not when the method is called.
    /// </summary>
    public class DocumentsGridVM : GridReportVM<DocumentGridInlineVM>
    {
        /// <summary>
        /// Stays null until Initialize runs. GetColumns reads it to decide which row actions the
        /// action column offers.
        /// </summary>
        private ClaimsPrincipal user;

        public Guid? DocumentTypeId { get; set; }

        /// <summary>
        /// Filled by Initialize with one column per qualifying attribute, plus the incoming-number
        /// column. GetColumns emits them after all fixed columns, in the order they were added.
        /// </summary>
        List<GridColumn> attributeValueColumns = new();

        /// <summary>
        /// Every attribute definition for the Document business type, duplicates by name included.
        /// It stays empty until Initialize runs, and GetColumns passes it to
        /// ConfigureFromSystemAttribute on most fixed columns.
        /// </summary>
        List<AttributeDefinitionDto> attributes = new();

        /// <summary>
        /// Sets the data source already here, so an instance that never runs Initialize still has
        /// one. The key defaults to "GridDocuments" and is passed to the base grid model.
        /// </summary>
        public DocumentsGridVM(string key = "GridDocuments") : base(key)
        {
            DataSource = new AjaxGridDataSource("AllForGrid", "Documents");
        }

        /// <summary>
        /// Awaits its API calls one after another and writes the fields and properties that
        /// GetColumns and the views depend on. With a null reportId the saved-filter step is
        /// skipped, and HorizonFilters keeps whatever value it already had.
        /// </summary>
        public async Task Initialize(ApiContext apiContext, Guid? reportId, ClaimsPrincipal user, TranslationService translationService)
        {
            this.user = user;
            // Replaces the data source created in the constructor with a new instance. Route data
            // that SelectViewDefinition added to the old instance is lost, so a view definition
            // has to be selected after Initialize.
            DataSource = new AjaxGridDataSource("AllForGrid", "Documents");
            Maximize = true;

            if (reportId != null)
            {
                // The saved report's DataParameters are read as a chart configuration JSON, and
                // only its Filters are carried over into the grid.
                var reportDefinition = await apiContext.ReportDefinitionsClient.GetAsync(reportId.Value);
                var model = new DocumentChartConfigurationVM().FromJson(reportDefinition.DataParameters);
                HorizonFilters = model.Filters;
            }

            attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.DocumentManagement, BusinessObjectType.Document);
            // Keeps only the first definition of each name, in the order the cache returned them.
            // For example, two definitions both named "Priority" produce a single column, built
            // from whichever came first.
            var distinctAttributes = attributes
            .GroupBy(c => c.Name)
            .Select(g => g.First())
            .ToList();

            // A name qualifies only if every character is a letter or digit, so names such as "Due
            // Date" or "Cost_Center" get no column. System attributes are skipped here, and so are
            // attributes hidden outside the form.
            foreach (var attr in distinctAttributes
                .Where(c => c.Name.All(char.IsLetterOrDigit) && c.SystemAttributeCode is null && c.IsVisibleOutsideForm))
            {
                // Plain attribute value column by default. It is replaced below only when the
                // attribute is backed by a dictionary.
                GridColumn col = new GridAttributeValueColumn(attr);
                // Both conditions must hold: an attribute that has a dictionary id but a different
                // data type stays a plain column.
                if (attr.DictionaryDefinitionId.HasValue && attr.DataType == AttributeDataType.DictionaryValue)
                {
                    var dict = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                    // Translates every dictionary entry through the translation service, awaiting
                    // one at a time. The entry id, as a string, becomes the option value and the
                    // translated text becomes the label.
                    List<SelectListItem> translatedValues = [];
                    foreach (DictionaryValueDto? dictVal in dict.Values)
                    {
                        string translatedText = await translationService.Translate(dictVal.Value);
                        translatedValues.Add(new(translatedText, dictVal.Id.ToString()));
                    }
                    // Uses SelectListItem's own Value and Text as the data value and text fields,
                    // so the foreign column matches stored ids and shows the translated labels.
                    SelectList dictionaryItems = new(translatedValues, nameof(SelectListItem.Value), nameof(SelectListItem.Text));
                    col = new GridAttributeValueForeignColumn(attr, dictionaryItems);
                }
                // Appends ".Value" to whatever name the column constructor produced. The cell is
                // then bound to the inner value, following the same "….Value" form as the Values.*
                // paths used elsewhere in this class.
                col.Name += ".Value";
                this.attributeValueColumns.Add(col);
            }

            // Dynamically add DocumentIncomingNumber
            var documentIncomingNumberAttr = attributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentIncomingNumber);
            // The incoming number is a system attribute, so the loop above excluded it. It is
            // looked up in the full, non-deduplicated list, and only the first match is used. For
            // example, a definition named "InNo" gives the path "Values.InNo.Value", shown as a
            // hidden string column titled with its translated label.
            if (documentIncomingNumberAttr != null)
            {
                var incomingNumberColumn = new GridDataColumn($"Values.{documentIncomingNumberAttr.Name}.Value")
                    .Template("nullableRefTemplate")
                    .Hide()
                    .Titled(documentIncomingNumberAttr.LabelTranslated)
                    .OfType(typeof(string));
                this.attributeValueColumns.Add(incomingNumberColumn);
            }

            // Both lists use Id as the option value and Name as the text. They feed the foreign
            // columns for document type and status in GetColumns.
            var allDocumentTypes = await apiContext.DocumentTypes.GetAllAsync();
            DocumentTypes = new SelectList(allDocumentTypes, nameof(DocumentTypeDto.Id), nameof(DocumentTypeDto.Name));
            var allDocumentStatuses = await apiContext.DocumentStatuses.GetAllAsync();
            DocumentStatuses = new SelectList(allDocumentStatuses, nameof(DocumentStatusDto.Id), nameof(DocumentStatusDto.Name));
        }

        /// <summary>
        /// Null until Initialize assigns it. The null-forgiving initializer only silences the
        /// nullable warning, so a foreign column built before Initialize would receive null.
        /// </summary>
        public SelectList DocumentTypes { get; set; } = null!;
        public SelectList DocumentStatuses { get; private set; } = null!;

        public Guid? DocumentView { get; set; }

        /// <summary>
        /// The order of the yield statements is the default column order. Among the fixed data
        /// columns, only Number and CreatedByFullName are not hidden with Hide(). Most other
        /// columns are passed through ConfigureFromSystemAttribute with the system attribute code
        /// that matches their field.
        /// </summary>
        public override IEnumerable<GridColumn> GetColumns()
        {
            yield return new GridDataColumn(nameof(DocumentDto.AutoNumber)).Hide();
            yield return new GridDataColumn(nameof(DocumentDto.PositionNumber))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentPositionNo);
            yield return new GridDataColumn(nameof(DocumentDto.SubPositionNumber))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentSubPositionNo);
            // The two details columns are tied to the "Documents" controller, unlike the plain
            // data columns around them.
            yield return new GridDetailsColumn(nameof(DocumentDto.Name), "Documents")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentName);
            yield return new GridDetailsColumn(nameof(DocumentDto.Number), "Documents")
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentNumber);
            yield return new GridDataColumn(nameof(DocumentDto.Description))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentDescription);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.SenderName))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentSender);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.RecipientName))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentRecipient);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.SenderOrganizationName))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentSenderOrganization);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.RecipientOrganizationName))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentRecipientOrganization);
            yield return new GridDataColumn(nameof(DocumentDto.PostedDate))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentPostedDate);
            yield return new GridDataColumn(nameof(DocumentDto.DateOfWriting))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentDateOfWriting);
            yield return new GridDataColumn(nameof(DocumentDto.CreatedDate))
                .Format(GridDataColumnFormat.ShortDateTime)
                .Hide();
            // Gets a fixed title and a Contains filter operator. It has no system attribute code,
            // so the loaded attributes never reconfigure it.
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.CreatedByFullName))
                .Titled("Created by")
                .AddOperator(FilterOperator.Contains)
                .Template("userDocumentIdentityPersonTemplate");
            yield return new GridDataColumn(nameof(DocumentDto.ReceivedDate))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentReceivedDate);
            // Turns document type ids into names through the DocumentTypes list that Initialize
            // built.
            yield return new GridForeignColumn(nameof(DocumentDto.DocumentTypeId), DocumentTypes).Hide();
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.IssuesNumbersFormatted))
                .Sortable(false)
                .Template("relatedToDocumentIssuesNumbersTemplate")
                .Hide();
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.CostCentersFormatted))
                .Sortable(false)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentCostCenters);
            // Offers both Contains and DoesNotContain as filter operators. It is not passed
            // through ConfigureFromSystemAttribute.
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.AssetsFormatted))
                .AddOperator(FilterOperator.Contains, FilterOperator.DoesNotContain)
                .Template("relatedToDocumentAssetsTemplate")
                .Hide();
            // Explicitly filterable with Contains and not sortable. It renders through its own
            // attachment template.
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.FileAttachmentsInline))
                .Hide()
                .Sortable(false)
                .AddOperator(FilterOperator.Contains)
                .Filterable(true)
                .Template("fileAttchmentsTemplate")
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentAttachments);

            yield return new GridDataColumn(nameof(DocumentGridInlineVM.SLADefinitionName))
                .Sortable(false)
                .Template("relatedToDocumentSLADefinitionsTemplate")
                .Hide();
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.PersonsFormatted))
                .Template("personsFormattedTemplate")
                .Sortable(true)
                .Hide();
            yield return new GridDataColumn(nameof(DocumentDto.Department))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentDepartment);
            // Status ids are shown through the DocumentStatuses list. The column is still passed
            // through the status system attribute like the plain columns.
            yield return new GridForeignColumn(nameof(DocumentDto.DocumentStatusId), DocumentStatuses)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentStatus);
            yield return new GridDataColumn(nameof(DocumentDto.ValidFrom))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentValidFrom);
            yield return new GridDataColumn(nameof(DocumentDto.ValidTo))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentValidTo);
            yield return new GridDataColumn(nameof(DocumentDto.ValidTo2))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentValidTo2);
            yield return new GridDataColumn(nameof(DocumentDto.ValidTo3))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentValidTo3);
            yield return new GridDataColumn(nameof(DocumentDto.ValidTo4))
                .Format(GridDataColumnFormat.ShortDate)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentValidTo4);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.IsValid))
                .Template("IsEnabledTemplate")
                .Hide();
            yield return new GridDataColumn(nameof(DocumentDto.PlaceOfSignature))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentPlaceOfSignature);
            yield return new GridDataColumn(nameof(DocumentDto.Barcode))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentBarcode);
            yield return new GridDataColumn(nameof(DocumentDto.ReferenceNumber))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentReferenceNumber);
            // Contracting organizations allow Contains and DoesNotContain filtering but no
            // sorting. The single contractor organization below allows only Contains and can be
            // sorted.
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.ContractingOrganizationsInline))
                .Template("documentContractingOrganizationTemplate")
                .AddOperator(FilterOperator.Contains, FilterOperator.DoesNotContain)
                .Filterable(true)
                .Sortable(false)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractingOrganization);
            yield return new GridDataColumn(nameof(DocumentDto.ContractorOrganization))
                .Template("documentContractorOrganizationTemplate")
                .AddOperator(FilterOperator.Contains)
                .Filterable(true)
                .Sortable(true)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractorOrganization);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.ContractorOrganizationContactDisplay))
                .Template("nullableRefTemplate")
                .Sortable(false)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractorOrganizationContact);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.ContractingOrganizationContactDisplay))
                .Template("nullableRefTemplate")
                .Sortable(false)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractingOrganizationContact);
            // Bound by a dotted string path into the nested LocationStructure rather than by
            // nameof, so renaming that property does not update this binding.
            yield return new GridDataColumn("LocationStructure.Name")
                .Template("documentLocationStructureNameTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentLocationStructure);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.OrganizationalStructureName))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentOrganizationalStructure);
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.ProcessingActivitiesDisplay))
                .Template("nullableRefTemplate")
                .Sortable(false)
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentProcessingActivities);
            yield return new GridDataColumn(nameof(DocumentDto.PhoneNumber))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentPhoneNumber);
            // The three document-relation columns have fixed titles and no system attribute code.
            // Parent and child are not sortable, while related documents are.
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.ParentDocuments))
                .Titled("Parent documents")
                .Template("documentParentDocumentsTemplate")
                .Sortable(false)
                .Hide();
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.ChildDocuments))
                .Titled("Child documents")
                .Template("documentChildDocumentsTemplate")
                .Sortable(false)
                .Hide();
            yield return new GridDataColumn(nameof(DocumentGridInlineVM.RelatedDocuments))
                .Titled("Related documents")
                .Template("documentDocumentsTemplate")
                .Sortable(true)
                .Hide();
            yield return new GridDataColumn(nameof(DocumentDto.Subject))
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentSubject);
            yield return new GridDataColumn(nameof(DocumentDto.NetValue))
                .Template("moneyTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentNetValue);
            yield return new GridDataColumn(nameof(DocumentDto.GrossValue))
                .Template("moneyTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentGrossValue);
            // These contract columns bind to "Values.<key>.Value" entries by fixed string keys.
            // Each is configured from its own system attribute code and rendered with the nullable
            // template.
            yield return new GridDataColumn("Values.DocumentContractKind.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentcontractKind);
            yield return new GridDataColumn("Values.DocumentContractType.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractType);
            yield return new GridDataColumn("Values.DocumentContractInfoExpiry.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractInfoExpiry);
            yield return new GridDataColumn("Values.DocumentContractInfoChange.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractInfoChange);
            yield return new GridDataColumn("Values.DocumentContractInfoWithdrawal.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractInfoWithdrawal);
            yield return new GridDataColumn("Values.DocumentContractInfoTermination.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractInfoTermination);
            yield return new GridDataColumn("Values.DocumentContractInfoCoFinancing.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractInfoCoFinancing);
            yield return new GridDataColumn("Values.DocumentContractInfoTerminationWithConsent.Value")
                .Template("nullableRefTemplate")
                .Hide()
                .ConfigureFromSystemAttribute(attributes, SystemAttributeCode.DocumentContractInfoTerminationWithConsent);
            // The dynamic attribute columns come after every fixed column, with the
            // incoming-number column last if it was found.
            foreach (var c in this.attributeValueColumns)
            {
                yield return c;
            }

            // Each permission adds its own action independently. For example, a user holding only
            // the edit permission gets a column with just the update action, and a user with none
            // of the three permissions still gets the column, with no actions.
            var actionColumn = new GridActionColumn();
            if (user.HasPermission(PermissionCode.AccessToPreviewDocumentList))
                actionColumn.AddAction(new GridReadAction());
            if (user.HasPermission(PermissionCode.PossibilityToEditDocument))
                actionColumn.AddAction(new GridUpdateAction());
            if (user.HasPermission(PermissionCode.PossibilityToRemoveDocument))
                actionColumn.AddAction(new GridDeleteAction());
            yield return actionColumn;
        }

        /// <summary>
        /// Runs the base selection first, then records the id in the data source's route data under
        /// "viewDefinitionId". A null id adds nothing, and TryAdd leaves an existing entry in
        /// place, so a later, different id is not stored on the same data source.
        /// </summary>
        public override void SelectViewDefinition(Guid? id)
        {
            base.SelectViewDefinition(id);
            if (id != null)
                (DataSource as AjaxGridDataSource).RouteData.TryAdd("viewDefinitionId", id);
        }
    }
}
