/*
 * Imports configuration-item relations from rows of a tabular data file. InitObjects first loads
 * the active relations and all configuration items, relation types, persons, assets, documents,
 * organizations and contacts into memory lists, so each cell can be resolved without further
 * queries. For each row, GetNewObject creates a relation and passes it to the base MapFields,
 * which calls MapValue for each mapped column. MapValue turns a cell into a parent or child
 * configuration-item id, or into a relation type id. SaveNewObject then stores the relation only
 * if both ends and the type are set and the same triple is not already present, so InitObjects
 * must run before any mapping.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
using Asset = Pelbefen.Domain.Entities.AssetManagement.Assets.Asset;
using CIRelation = Pelbefen.Domain.Entities.CMDB.Relations.CIRelation;
using CIRelationType = Pelbefen.Domain.Entities.CMDB.Relations.CIRelationType;
using ConfigurationItem = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem;
using Organization = Pelbefen.Domain.Entities.Organizations.Organization;
using Person = Pelbefen.Domain.Entities.Users.Person;
    /// <summary>
    /// The destination columns are a fixed set built in code, and their Name strings drive how
    /// MapValue resolves each cell.
    /// </summary>
    public class ConfigurationItemRelationDataFileImportService : DataFileImportService
    {
        /// <summary>
        /// Supplies the translated text for each destination attribute's Label.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        /// <summary>
        /// Kept only so SaveNewObject can build the access-permission inheritance service.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Holds active relations only, and grows as SaveNewObject inserts rows, so the duplicate
        /// check also covers relations added earlier in the same import.
        /// </summary>
        protected List<CIRelation> cIRelations { get; set; }
        /// <summary>
        /// Each resolver in MapValue ends here, taking the first configuration item whose Name,
        /// PersonId, AssetId, DocumentId or OrganizationId matches.
        /// </summary>
        protected List<ConfigurationItem> configurationItems { get; set; }
        /// <summary>
        /// Filled with Name.Entries included, because GetRelationTypeId compares the cell against
        /// every translation entry.
        /// </summary>
        protected List<CIRelationType> cIRelationTypes { get; set; }
        protected List<Person> persons { get; set; }
        protected List<Asset> assets { get; set; }
        protected List<Document> documents { get; set; }
        protected List<Organization> organizations { get; set; }
        /// <summary>
        /// Filled with ContactRelation included, which the EMail and Mobile phone number lookups
        /// follow to reach a person.
        /// </summary>
        protected List<Contact> contacts { get; set; }

        /// <summary>
        /// Context, logger and scope factory go to the base class; the localizer and service
        /// provider are kept for attribute labels and permission inheritance.
        /// </summary>
        public ConfigurationItemRelationDataFileImportService(
            DAOContext context,
            IServiceProvider serviceProvider,
            IStringLocalizer<SharedResource> sharedLocalizer,
            ILogger<DataFileImportService> logger,
            IServiceScopeFactory scopeFactory)
            : base(context, logger, scopeFactory)
        {

            this.sharedLocalizer = sharedLocalizer;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Loads everything MapValue and SaveNewObject read, so it must run before any row is
        /// mapped; it always reports success.
        /// </summary>
        protected override async Task<bool> InitObjects()
        {
            // Relations with a DisabledDate are dropped, so a disabled relation does not count as
            // a duplicate and the same parent, child and type can be imported again.
            var getAllCISR = await context.CIRelationRepository.GetAllAsync();
            this.cIRelations = getAllCISR.Data.Where(x => x.DisabledDate == null).ToList();

            this.configurationItems = (await context.ConfigurationItemRepository.GetAllAsync()).Data;
            // Name.Entries is loaded with the types because GetRelationTypeId reads the
            // translation entries.
            this.cIRelationTypes = (await context.CIRelationTypesRepository.GetAllAsync(new Utilities.DataQueries.DataQuery().AddWith("Name.Entries"))).Data;
            this.persons = (await context.PersonDAORepository.GetAllAsync()).Data;
            this.assets = (await context.AssetRepository.GetAllAsync()).Data;
            this.documents = (await context.DocumentRepository.GetAllAsync()).Data;
            this.organizations = (await context.OrganizationsRepository.GetAllAsync()).Data;
            // ContactRelation is loaded here because the person lookups by email and phone read
            // it.
            this.contacts = (await context.ContactRepository.GetAllAsync(new Utilities.DataQueries.DataQuery().AddWith("ContactRelation"), null)).Data;

            // The same active relations are also placed in the base class's models collection.
            this.cIRelations.ForEach(x => this.models.Add(x));

            return true;
        }

    /// <summary>
    /// MapValue splits each Name on " - ": the first part picks the parent or child end, the middle
    /// part the linked entity type, and the last part the field to match. A two-part Name looks the
    /// configuration item up by its own name. Renaming a Name therefore changes matching, while the
    /// Label only supplies displayed text. The Guid literals give every definition the same Id on
    /// each call.
    /// </summary>
    protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
    {
        return new List<AttributeDefinition>
        {
            new AttributeDefinition()
            {
                // SystemAttributeCode tags the column as feeding the parent end, the child end or
                // the type. MapValue itself reads only Name.
                Id = new Guid("A00D3C89-D821-4F4A-B637-7020E74E0F2B"),
                Name = "Parent item - Name",
                Label = Translation.Create("Parent item - Name", "Parent item - Name",sharedLocalizer["Parent item - Name"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            },
                        new AttributeDefinition()
            {
                Id = new Guid("087C150F-6AD8-436F-A287-CFD2536D1948"),
                Name = "Parent item - Person - Name and Surname",
                Label = Translation.Create("Parent item - Person - Name and Surname", "Parent item - Person - Name and Surname",sharedLocalizer["Parent item - Person - Name and Surname"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("CA0A1488-F46C-4095-B7D4-5CBB3C4E0023"),
                Name = "Parent item - Person - EMail",
                Label = Translation.Create("Parent item - Person - EMail", "Parent item - Person - EMail",sharedLocalizer["Parent item - Person - EMail"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("9352F3FD-D93C-479B-A8DF-8AFB19FADEFE"),
                Name = "Parent item - Person - Mobile phone number",
                Label = Translation.Create("Parent item - Person - Mobile phone number", "Parent item - Person - Mobile phone number",sharedLocalizer["Parent item - Person - Mobile phone number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("FCD6F833-7B92-4701-991F-6B19C27D50C4"),
                Name = "Parent item - Asset - Name",
                Label = Translation.Create("Parent item - Asset - Name", "Parent item - Asset - Name",sharedLocalizer["Parent item - Asset - Name"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("E57169A1-01DC-47CD-913F-237BD79C6507"),
                Name = "Parent item - Asset - S/N",
                Label = Translation.Create("Parent item - Asset - S/N", "Parent item - Asset - S/N",sharedLocalizer["Parent item - Asset - S/N"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("5C98A8E6-9DD7-4CE3-87BB-62BD0191A8D5"),
                Name = "Parent item - Asset - Inventory number",
                Label = Translation.Create("Parent item - Asset - Inventory number", "Parent item - Asset - Inventory number",sharedLocalizer["Parent item - Asset - Inventory number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("75EEEC09-E47F-4D26-BAE6-794E982AB88F"),
                Name = "Parent item - Document - Number",
                Label = Translation.Create("Parent item - Document - Number", "Parent item - Document - Number",sharedLocalizer["Parent item - Document - Number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("961ECF0C-C98C-4D6F-8DF3-B2EDDC55F790"),
                Name = "Parent item - Document - Barcode",
                Label = Translation.Create("Parent item - Document - Barcode", "Parent item - Document - Barcode",sharedLocalizer["Parent item - Document - Barcode"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("0BCF8CA9-F50B-4338-A323-6779A0521971"),
                Name = "Parent item - Document - Reference number",
                Label = Translation.Create("Parent item - Document - Reference number","Parent item - Document - Reference number" ,sharedLocalizer["Parent item - Document - Reference number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("ECE03411-DB5C-42FC-9871-2E90F6F4BA9D"),
                Name = "Parent item - Organization - Name",
                Label = Translation.Create("Parent item - Organization - Name", "Parent item - Organization - Name",sharedLocalizer["Parent item - Organization - Name"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("13F85DD9-30AC-4884-BDC0-4F60924D3A99"),
                Name = "Parent item - Organization - Tax Identification Number",
                Label = Translation.Create("Parent item - Organization - Tax Identification Number","Parent item - Organization - Tax Identification Number" ,sharedLocalizer["Parent item - Organization - Tax Identification Number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationParent
            }, new AttributeDefinition()
            {
                Id = new Guid("4177EEF9-F102-4C9F-823A-6EEBA5335147"),
                Name = "Child item - Name",
                Label = Translation.Create("Child item - Name", "Child item - Name",sharedLocalizer["Child item - Name"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("138A705A-7143-4D17-B1B6-EF330A8FD2B6"),
                Name = "Child item - Person - Name and Surname",
                Label = Translation.Create("Child item - Person - Name and Surname", "Child item - Person - Name and Surname",sharedLocalizer["Child item - Person - Name and Surname"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("3AAD82A5-C2D8-48EC-A0EB-24C8D8ACC5AD"),
                Name = "Child item - Person - EMail",
                Label = Translation.Create("Child item - Person - EMail", "Child item - Person - EMail",sharedLocalizer["Child item - Person - EMail"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("9129F949-B184-42E8-A025-33ACD2C3F2CA"),
                Name = "Child item - Person - Mobile phone number",
                Label = Translation.Create("Child item - Person - Mobile phone number","Child item - Person - Mobile phone number" ,sharedLocalizer["Child item - Person - Mobile phone number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("C7EE8AFE-1665-4152-B352-49D1B8CE3A28"),
                Name = "Child item - Asset - Name",
                Label = Translation.Create("Child item - Asset - Name", "Child item - Asset - Name",sharedLocalizer["Child item - Asset - Name"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("DBE0F973-E1F4-4FD6-91A8-D42635D05BF7"),
                Name = "Child item - Asset - S/N",
                Label = Translation.Create("Child item - Asset - S/N", "Child item - Asset - S/N",sharedLocalizer["Child item - Asset - S/N"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("27535E9A-3982-472C-B673-82A26F0991FF"),
                Name = "Child item - Asset - Inventory number",
                Label = Translation.Create("Child item - Asset - Inventory number","Child item - Asset - Inventory number" ,sharedLocalizer["Child item - Asset - Inventory number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("38E2560E-1DCA-437A-A772-056FBC3976A9"),
                Name = "Child item - Document - Number",
                Label = Translation.Create("Child item - Document - Number", "Child item - Document - Number",sharedLocalizer["Child item - Document - Number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("AED52FB8-E18C-40A5-A334-2514808E6016"),
                Name = "Child item - Document - Barcode",
                Label = Translation.Create("Child item - Document - Barcode", "Child item - Document - Barcode",sharedLocalizer["Child item - Document - Barcode"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("EF8F0947-4E65-4064-BD9C-A6AEF6049B56"),
                Name = "Child item - Document - Reference number",
                Label = Translation.Create("Child item - Document - Reference number","Child item - Document - Reference number" ,sharedLocalizer["Child item - Document - Reference number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("8884DC4F-10A7-4985-9636-66253D052E96"),
                Name = "Child item - Organization - Name",
                Label = Translation.Create("Child item - Organization - Name", "Child item - Organization - Name",sharedLocalizer["Child item - Organization - Name"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("AB90D830-F5CA-4FEB-9C56-1B32F80292A1"),
                Name = "Child item - Organization - Tax Identification Number",
                Label = Translation.Create("Child item - Organization - Tax Identification Number","Child item - Organization - Tax Identification Number" ,sharedLocalizer["Child item - Organization - Tax Identification Number"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationChild
            }, new AttributeDefinition()
            {
                Id = new Guid("DE0B4605-22C5-4900-8B10-3F8FFD04C466"),
                Name = "Relation type",
                Label = Translation.Create("Relation type", "Relation type",sharedLocalizer["Relation type"].Value),
                SystemAttributeCode = SystemAttributeCode.CIRelationType
            }
        };
    }
        /// <summary>
        /// Each row gets a new relation with a fresh Id. Null is returned when MapFields reports
        /// failure, for example when a unique check in MapValue returns false.
        /// </summary>
        protected override async Task<BaseModel> GetNewObject(string[] sourceObject, List<DataSourceAttributePair> mappings) {
             CIRelation result = new CIRelation() {
                Id = Guid.NewGuid(),
            };

            if (!await MapFields(sourceObject, result, mappings)) {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Matches Name exactly and case-sensitively, unlike the other lookups. The first item wins
        /// when names repeat, and the result is null when none match.
        /// </summary>
        private Guid? GetConfigurationItemId(string propertyValue)
        {
            return configurationItems.Where(x => x.Name == propertyValue).FirstOrDefault()?.Id;
        }

        /// <summary>
        /// Compares the cell case-insensitively against every translation entry of each type name,
        /// so any language's name resolves. The first matching type wins.
        /// </summary>
        private Guid? GetRelationTypeId(string propertyValue)
        {
            Guid? relationTypeId = null;
            // propertyValue is never null here, because MapValue has already turned null into an
            // empty string.
            var ctype = cIRelationTypes.Where(x => x.Name.Entries.Any(y => y.Text.ToUpper() == propertyValue.ToUpper())).FirstOrDefault();
            if (ctype != null)
                relationTypeId = ctype.Id;

            return relationTypeId;
        }

        /// <summary>
        /// Resolves a single cell of a row onto the relation. A "Relation type" column sets
        /// RelationTypeId. Any other column is decoded from its attribute Name into an entity
        /// search, followed by a configuration-item search, and the result is written to ParentCIId
        /// or ChildCIId.
        /// </summary>
        protected override async Task<bool> MapValue(AttributeDefinition destinationAttribute, BaseModel destinationObject, object propertyValue) {
            // Null becomes an empty string and the text is trimmed, so the ToUpper comparisons
            // below never see null. The trimmed string also replaces propertyValue for the
            // fallback path.
            var _propertyValue = (propertyValue?.ToString() ?? "").Trim();
            propertyValue = _propertyValue;

            // Returns true even when no type matches. The relation then keeps its existing
            // RelationTypeId, and if that is Guid.Empty, SaveNewObject refuses to store it.
            if (destinationAttribute.Name == "Relation type") {
                var relationTypeId = this.GetRelationTypeId(_propertyValue);

                if (relationTypeId != null) {
                    (destinationObject as CIRelation).RelationTypeId = (Guid)relationTypeId;
                }

                return true;
            } else {
                // Example: "Parent item - Asset - S/N" gives ["Parent item", "Asset", "S/N"], and
                // "Child item - Name" gives ["Child item", "Name"]. "S/N" has no " - " and stays a
                // single part.
                var destinationAttributeNameParts = destinationAttribute.Name.Split(" - ", StringSplitOptions.TrimEntries).ToList();
                Guid? ciId = null;

                string ciSectionName = "";
                string parametrName = "";
                string parametrValue = "";

                // A three-part name finds an entity of the middle type by the named field, then
                // the first configuration item linked to that entity.
                if (destinationAttributeNameParts.Count == 3) {
                    ciSectionName = destinationAttributeNameParts[0];
                    parametrName = destinationAttributeNameParts[1];
                    parametrValue = destinationAttributeNameParts[2];

                    // Only "Name and Surname", "EMail" and "Mobile phone number" are handled. Any
                    // other field leaves personId null, so no item is found.
                    if (parametrName == "Person") {
                        Guid? personId = null;
                        if (parametrValue == "Name and Surname") {
                            // Compares FullName case-insensitively, skipping persons without one.
                            // The first match wins.
                            personId = this.persons.Where(x => x.FullName != null && x.FullName.ToUpper() == _propertyValue.ToUpper()).Select(p => p.Id).FirstOrDefault();
                        } else if (parametrValue == "EMail") {
                            // Only contacts that link to at least one person qualify. Of those,
                            // the first matching contact is used, and the first person in its
                            // ContactRelation is taken.
                            var contact = this.contacts.Where(x => x.EmailAddress != null && x.EmailAddress.ToUpper() == _propertyValue.ToUpper() && x.ContactRelation.Any(cr => cr.PersonId != null)).FirstOrDefault();
                            if (contact != null)
                                personId = contact.ContactRelation.Where(cr => cr.PersonId != null).Select(cr => cr.PersonId).FirstOrDefault();
                        } else if (parametrValue == "Mobile phone number") {
                            // Matches the stored mobile number text exactly apart from case and
                            // the trimming of the cell. Differently formatted numbers do not
                            // match.
                            var contact = this.contacts.Where(x => x.MobilePhone != null && x.MobilePhone.ToUpper() == _propertyValue.ToUpper() && x.ContactRelation.Any(cr => cr.PersonId != null)).FirstOrDefault();
                            if (contact != null)
                                personId = contact.ContactRelation.Where(cr => cr.PersonId != null).Select(cr => cr.PersonId).FirstOrDefault();
                        }

                        if (personId != null) {
                            // A person can resolve yet have no configuration item. The item lookup
                            // then leaves ciId without a usable id, and the code falls through to
                            // the generic path below.
                            ciId = this.configurationItems.Where(x => x.PersonId == personId).Select(ci => ci.Id).FirstOrDefault();
                        }
                    } else if (parametrName == "Asset") {
                        Guid? assetId = null;
                        if (parametrValue == "Name") {
                            assetId = this.assets.Where(x => x.Name != null && x.Name.ToUpper() == _propertyValue.ToUpper()).Select(a => a.Id).FirstOrDefault();
                        } else if (parametrValue == "S/N") {
                            assetId = this.assets.Where(x => x.SerialNo != null && x.SerialNo.ToUpper() == _propertyValue.ToUpper()).Select(a => a.Id).FirstOrDefault();
                        } else if (parametrValue == "Inventory number") {
                            assetId = this.assets.Where(x => x.InventoryNo != null && x.InventoryNo.ToUpper() == _propertyValue.ToUpper()).Select(a => a.Id).FirstOrDefault();
                        }

                        if (assetId != null) {
                            ciId = this.configurationItems.Where(x => x.AssetId == assetId).Select(ci => ci.Id).FirstOrDefault();
                        }
                    } else if (parametrName == "Document") {
                        Guid? documentId = null;
                        if (parametrValue == "Number") {
                            documentId = this.documents.Where(x => x.Number != null && x.Number.ToUpper() == _propertyValue.ToUpper()).Select(d => d.Id).FirstOrDefault();
                        } else if (parametrValue == "Barcode") {
                            documentId = this.documents.Where(x => x.Barcode != null && x.Barcode.ToUpper() == _propertyValue.ToUpper()).Select(d => d.Id).FirstOrDefault();
                        } else if (parametrValue == "Reference number") {
                            documentId = this.documents.Where(x => x.ReferenceNumber != null && x.ReferenceNumber.ToUpper() == _propertyValue.ToUpper()).Select(d => d.Id).FirstOrDefault();
                        }

                        if (documentId != null) {
                            ciId = this.configurationItems.Where(x => x.DocumentId == documentId).Select(ci => ci.Id).FirstOrDefault();
                        }
                    } else if (parametrName == "Organization") {
                        Guid? organizationId = null;
                        if (parametrValue == "Name") {
                            organizationId = this.organizations.Where(x => x.Name != null && x.Name.ToUpper() == _propertyValue.ToUpper()).Select(o => o.Id).FirstOrDefault();
                        } else if (parametrValue == "Tax Identification Number") {
                            organizationId = this.organizations.Where(x => x.NIP != null && x.NIP.ToUpper() == _propertyValue.ToUpper()).Select(o => o.Id).FirstOrDefault();
                        }

                        if (organizationId != null) {
                            ciId = this.configurationItems.Where(x => x.OrganizationId == organizationId).Select(ci => ci.Id).FirstOrDefault();
                        }
                    }
                } else if (destinationAttributeNameParts.Count == 2) {
                    ciSectionName = destinationAttributeNameParts[0];
                    parametrName = destinationAttributeNameParts[1];

                    if (parametrName == "Name") {
                        ciId = this.GetConfigurationItemId(_propertyValue);
                    }
                }

                // Guid.Empty is rejected as well as null, because the Select(...).FirstOrDefault()
                // lookups above can yield a default identifier instead of null when nothing
                // matches. Example: "Child item - Asset - S/N" with cell "SN123", where SN123
                // belongs to an asset linked to a configuration item, sets ChildCIId and returns
                // true here.
                if (ciId != null && ciId != Guid.Empty) {
                    if (ciSectionName == "Parent item") {
                        (destinationObject as CIRelation).ParentCIId = (Guid)ciId;
                        return true;
                    }

                    if (ciSectionName == "Child item") {
                        (destinationObject as CIRelation).ChildCIId = (Guid)ciId;
                        return true;
                    }
                }


                // Reached when the cell resolves to no configuration item. The value then goes
                // through the base unique check and the generic property setter, keyed by the
                // attribute's full Name.
                if (destinationAttribute.Unique) {
                    if (!await CheckUniqAttribute(destinationAttribute, destinationObject, propertyValue)) {
                        return false;
                    }
                }

                this.TrySetPropertyValue(destinationObject, destinationAttribute.Name, propertyValue);
            }

            return true;
        }
        /// <summary>
        /// Inserts the relation only when child, parent and type are all set and the same parent,
        /// child and type triple is not already among the active relations. Returns false
        /// otherwise, which is how rows with unresolved cells or repeated triples are skipped.
        /// </summary>
        protected override async Task<bool> SaveNewObject(BaseModel model) {
            var newRelation = model as CIRelation;
            if (newRelation.ChildCIId != Guid.Empty &&
                  (newRelation.ParentCIId != Guid.Empty) &&
                  newRelation.RelationTypeId != Guid.Empty &&
                  !cIRelations.Any(x => x.ChildCIId == newRelation.ChildCIId && x.ParentCIId == newRelation.ParentCIId && x.RelationTypeId == newRelation.RelationTypeId)) {

                // Adding the relation to cIRelations straight after the insert lets a repeated row
                // later in the same file be rejected as a duplicate. Each new relation is
                // committed on its own.
                await context.CIRelationRepository.AddAsync(newRelation);
                cIRelations.Add(newRelation);
                await context.CommitAsync();

                // Permission inheritance runs only when this configuration flag is true. An absent
                // flag is treated as false.
                if (await  context.Configuration.GetBoolValue(ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled, false)) {
                    var attributeService = new AttributeService(context, MHModule.CMDB, BusinessObjectType.ConfigurationItem);

                    // The parent's configuration item type is read from the database after the
                    // commit and passed to the inheritance service along with the parent id and
                    // the relation type.
                    var parentCIType = await context.ConfigurationItemRepository.GetConfigurationItemTypeId(newRelation.ParentCIId);

                    var inheritingAccessPermissionRelationsService = new AccessPermissionCIRelationInheriteService(context, serviceProvider, attributeService);

                    await inheritingAccessPermissionRelationsService.InheriteIfRequired(newRelation.ParentCIId, parentCIType, newRelation.RelationTypeId);
                }

                return true;
            }

            return false;
        }
        /// <summary>
        /// Hands an already existing, mapped relation to the repository's EditAsync and reports
        /// success.
        /// </summary>
        protected override async Task<bool> SaveUpdateObject(BaseModel model) {
            var relation = model as CIRelation;

            await context.CIRelationRepository.EditAsync(relation);

            return true;
        }

        /// <summary>
        /// Accepts any number of new relations, so the import is never limited on this ground.
        /// </summary>
        protected override async Task<bool> CheckLicense(int numberOfNewItems)
        {
            return true;
        }

    }
}
