/*
 * Builds the filter fields offered on the document report and the data source they query. A
 * constructor points the data source at the AllReportData action of Documents and fills one
 * operator dictionary per value kind, labelled through the shared localizer when one is given.
 * Initialize reads the cached document attribute definitions, turns eligible custom attributes
 * into typed filter items, then appends items for recognised system attributes. GetItems yields
 * three fixed fields first and the attribute items after them, so Initialize must be awaited
 * before GetItems is enumerated.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.Console.Models.Core.Document;

namespace Pelbefen.Web.Console.Models.Reports.Document
{
    public class DocumentFilterVM : FilterVM<DocumentVM>
    {

        /// <summary>
        /// Read only by GetItems for the fixed field labels; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        IStringLocalizer? _localizer;
        /// <summary>
        /// Operator maps built once by GenerateOperators during construction and shared by
        /// reference by every filter item of the matching kind.
        /// </summary>
        Dictionary<string, string> DateOperators;
        Dictionary<string, string> TimeOperators;
        Dictionary<string, string> DropDownOperators;
        Dictionary<string, string> StringOperators;
        Dictionary<string, string> BitOperators;
        Dictionary<string, string> NumberOperators;

        /// <summary>
        /// Null until Initialize replaces it with a fresh list, so each Initialize call starts over
        /// instead of appending to earlier results.
        /// </summary>
        List<FilterItem>? attributeValueItems;

        public DocumentFilterVM() : base("FilterDocument")
        {
            DataSource = new AjaxDataSource("AllReportData", "Documents", null, 20);
            GenerateOperators();
        }

        public DocumentFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer, bool includeCostCenters = false) : base("FilterDocument")
        {
            // includeCostCenters is sent as a route value object to the same action, whereas the
            // parameterless constructor sends none.
            DataSource = new AjaxDataSource("AllReportData", "Documents", new { includeCostCenters }, 20);
            _localizer = localizer;
            GenerateOperators(sharedlocalizer);
        }


        void GenerateOperators(IStringLocalizer? localizer = null)
        {
            DateOperators = FilterOperators.GetDateOperators(localizer);
            TimeOperators = FilterOperators.GetTimeOperators(localizer);
            DropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            BitOperators = FilterOperators.GetBitOperators(localizer);
            StringOperators = FilterOperators.GetStringOperators(localizer);
            NumberOperators = FilterOperators.GetNumberOperators(localizer);
        }

        public async Task Initialize(ApiContext apiContext)
        {
            attributeValueItems = [];
            // The list is created before this await, so if the fetch fails the item list is left
            // empty rather than null.
            List<AttributeDefinitionDto> attdef = await apiContext.CachedAttributeDefinitions.GetAllAsync(MHModule.DocumentManagement, BusinessObjectType.Document, false);

            // Keeps only custom attributes whose name is entirely letters or digits, so DueDate2
            // passes while Due_Date is dropped; system attributes are left for MapSystemAttribute
            // and List-typed attributes get no filter.
            List<AttributeDefinitionDto> uniqueAttribtue = attdef.Where(c => c.Name.All(char.IsLetterOrDigit) && c.SystemAttributeCode == null && c.DataType != AttributeDataType.List).ToList();
            foreach (AttributeDefinitionDto item in uniqueAttribtue)
            {
                // The key embeds the attribute name and the numeric value of its data type; the
                // switch overrides the preset string type, and a data type with no case below
                // keeps it without operators being set here.
                FilterItem filter = new($"HorizonFilter.Attributes.{item.Name}.{(int)item.DataType}", item.LabelTranslated, "string");
                switch (item.DataType)
                {
                    //BIT
                    case AttributeDataType.Bit:
                        filter.Type = "boolean";
                        filter.Operators = BitOperators;
                        break;
                    //DATE
                    case AttributeDataType.DateTime:
                        filter.Type = "date";
                        filter.Operators = DateOperators;
                        break;
                    //INT
                    case AttributeDataType.Numeric:
                        filter.Type = "number";
                        filter.Operators = NumberOperators;
                        break;
                    //DOUBLE
                    case AttributeDataType.Decimal:
                        filter.Type = "number";
                        filter.Operators = NumberOperators;
                        break;
                    //TEXT
                    case AttributeDataType.String:
                        filter.Type = "string";
                        filter.Operators = StringOperators;
                        break;
                    //DICT_PICK_ONE
                    case AttributeDataType.DictionaryValue:
                        // Both dictionary kinds use drop-down operators and the Editor template
                        // bound to the attribute's dictionary; they differ only in whether the
                        // chosen value is typed as a number or a string.
                        filter.Type = "number";
                        filter.Operators = DropDownOperators;
                        filter.DictionaryId = item.DictionaryDefinitionId;
                        filter.Template("Editor");
                        break;
                    //DICT_PICK_ONE_STRING
                    case AttributeDataType.DictionaryReference:
                        filter.Type = "string";
                        filter.Operators = DropDownOperators;
                        filter.DictionaryId = item.DictionaryDefinitionId;
                        filter.Template("Editor");
                        break;
                }
                attributeValueItems.Add(filter);

            }
            // System attributes are handled apart because most map to fixed field keys instead of
            // the generic attribute key.
            List<AttributeDefinitionDto> uniqueSysyemAttributes = attdef.Where(x => x.SystemAttributeCode is not null).ToList();
            MapSystemAttribute(uniqueSysyemAttributes);
        }


        /// <summary>
        /// Appends items in the fixed order below, which is also the order GetItems yields them.
        /// FirstOrDefault means a code defined twice contributes only its first definition, and a
        /// code with no definition adds nothing.
        /// </summary>
        private void MapSystemAttribute(List<AttributeDefinitionDto> uniqueSysyemAttributes)
        {
            AttributeDefinitionDto attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentSender);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.SenderId", attdef.LabelTranslated, "number", DropDownOperators).Template("Editor"));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentRecipient);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.RecipientId", attdef.LabelTranslated, "number", DropDownOperators).Template("Editor"));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentNumber);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.Number", attdef.LabelTranslated, "string", StringOperators));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentName);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.Name", attdef.LabelTranslated, "string", StringOperators));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentDescription);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.Description", attdef.LabelTranslated, "string", StringOperators));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.DateOfWriting", attdef.LabelTranslated, "date", DateOperators));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.ReceivedDate", attdef.LabelTranslated, "date", DateOperators));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.PostedDate", attdef.LabelTranslated, "date", DateOperators));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentSenderOrganization);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.SenderOrganizationId", attdef.LabelTranslated, "number", DropDownOperators).Template("Editor"));

            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentRecipientOrganization);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.RecipientOrganizationId", attdef.LabelTranslated, "number", DropDownOperators).Template("Editor"));
            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentCostCenters);
            if (attdef != null)
                attributeValueItems.Add(new FilterItem("HorizonFilter.CostCenters", attdef.LabelTranslated, "number", DropDownOperators).Template("Editor"));
            attdef = uniqueSysyemAttributes.FirstOrDefault(x => x.SystemAttributeCode == SystemAttributeCode.DocumentIncomingNumber);
            // Unlike the other system attributes, the incoming number uses the same
            // name-and-data-type key as custom attributes, with type and operators fixed to
            // string.
            if (attdef != null)
                attributeValueItems.Add(new FilterItem($"HorizonFilter.Attributes.{attdef.Name}.{(int)attdef.DataType}", attdef.LabelTranslated, "string", StringOperators));
        }


        /// <summary>
        /// Lazily yields the document type, validity and created date fields before the attribute
        /// items, labelled through the localizer given to the second constructor.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {

            yield return new FilterItem("HorizonFilter.DocumentTypeId", _localizer["Document type"].Value, "number", DropDownOperators).Template("Editor");
            yield return new FilterItem("HorizonFilter.IsValid", _localizer["Is valid?"], "boolean", BitOperators);
            yield return new FilterItem("HorizonFilter.CreatedDate", _localizer["Created date"].Value, "date", DateOperators);

            // This is the list filled by Initialize, so enumeration has to happen after Initialize
            // completes.
            foreach (FilterItem? item in attributeValueItems)
            {
                yield return item;
            }
        }
    }
}
