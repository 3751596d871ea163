/*
 * Checks submitted attribute values against the attribute definitions of one module and business
 * object type, and copies accepted values onto a subject. Validate runs the uniqueness check first
 * and the pattern check second, then folds both lists of failing attribute ids into one string.
 * CheckUnique, CheckRegex and Map each load the definitions themselves through the context's
 * definition repository, scoped by the module and object type fixed at construction. Uniqueness is
 * decided per value by an existence query chosen either by the definition's system attribute code
 * or, for definitions without a code, by the subject's runtime type.
 */
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.CMDB
{
    /// <summary>
    /// Service for managing attribute definitions and values.
    /// </summary>
    public class AttributeService
    {
        /// <summary>
        /// Data access root; every definition lookup and existence query in this class goes through
        /// its repositories.
        /// </summary>
        private readonly DAOContext context;
        /// <summary>
        /// Cast to int and passed with businessObjectType to every definition lookup, so only
        /// definitions registered for this module are considered.
        /// </summary>
        private readonly MHModule module;
        /// <summary>
        /// Second scope key for definition lookups; a value whose AttributeId is not among the
        /// definitions for this module and type pair is ignored by every check and by Map.
        /// </summary>
        private readonly BusinessObjectType businessObjectType;

        /// <summary>
        /// Stores the three dependencies unchanged with no null checks, so a null context only
        /// fails, with a NullReferenceException, at the first lookup.
        /// </summary>
        public AttributeService(DAOContext context, MHModule module, BusinessObjectType businessObjectType)
        {
            this.context = context;
            this.module = module;
            this.businessObjectType = businessObjectType;
        }

        /// <summary>
        /// Validates the attribute values for a given subject based on the defined attributes and returns error.
        /// </summary>
        /// <param name="subject">The subject containing the attributes to be validated.Cannot be null.</param>
        /// <returns>A comma-separated string of all attribute ids and error types that failed validation. Returns an empty string
        /// if all attributes are valid.</returns>
        public async Task<string> Validate(BaseModel subject, List<AttributeValueForManipulationDto> attributeValues)
        {

            var validationErrors = new List<AttributeValidationError>();
            // CheckUnique may query the database once per value; it is awaited before CheckRegex
            // starts, so the two checks run one after the other on the same context, never at the
            // same time.
            var uniqueFailures = await CheckUnique(subject, attributeValues);
            validationErrors.AddRange(uniqueFailures.Select(x => new AttributeValidationError
            {
                AttributeId = x,
                ErrorType = AttributeValidationErrorType.Duplication
            }));
            // The pattern check does not depend on the uniqueness result: a value already reported
            // as a duplicate is still tested against its pattern and can add a second entry.
            var regexFailures = await CheckRegex(subject, attributeValues);
            validationErrors.AddRange(regexFailures.Select(x => new AttributeValidationError
            {
                AttributeId = x,
                ErrorType = AttributeValidationErrorType.Regex
            }));


            // The result has the form "{guid}#Duplication,{guid}#Regex". Uniqueness errors come
            // first, and one attribute can appear twice if it fails both checks. When there are no
            // failures, string.Join over an empty sequence returns "".
            return String.Join(",", validationErrors.Select(x => x.AttributeId.ToString() + "#" + x.ErrorType.ToString()));
        }

        /// <summary>
        /// Checks whether the values of the specified attributes match their defined regular expression patterns                
        /// </summary>
        public async Task<List<Guid>> CheckRegex(BaseModel subject, List<AttributeValueForManipulationDto> attributeValues)
        {

            var subjectId = subject.Id;
            // Definitions are fetched with an empty DataQuery and only the Data list is used; each
            // submitted value is then matched to its definition by id.
            var attributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)module, (int)businessObjectType, new DataQuery())).Data;
            List<Guid> notMatchRegexAttributes = new List<Guid>();
            foreach (var v in attributeValues)
            {
                // A value whose id has no definition gives null here and is skipped by the
                // condition below rather than counted as a failure.
                var att = attributes.FirstOrDefault(x => x.Id == v.AttributeId); ;
                // Pattern matching applies only when the definition has a non-empty Regex and the
                // value has a non-empty StringValue; values with a null or empty StringValue
                // always pass, whatever their data type.
                if (att is not null && !string.IsNullOrEmpty(att.Regex) && !string.IsNullOrEmpty(v.StringValue))
                {
                    // The pattern is compiled anew for every value with default options, so
                    // matching is case-sensitive, and a malformed pattern stored in the definition
                    // makes the Regex constructor throw ArgumentException, which ends the whole
                    // validation call.
                    var regex = new Regex(att.Regex);
                    // Match succeeds if the pattern occurs anywhere in the value: with pattern
                    // \d{3}, "ab123" passes, while ^\d{3}$ rejects it, so a definition that needs
                    // a whole-value match must carry its own anchors.
                    var match = regex.Match(v.StringValue);
                    if (!match.Success)
                    {
                        // The value's AttributeId is recorded, so two submitted values for the
                        // same definition that both fail produce that id twice.
                        notMatchRegexAttributes.Add(v.AttributeId);
                    }
                }
            }

            // Empty when every checked value matches, when no definition has a pattern, or when
            // attributeValues is empty.
            return notMatchRegexAttributes;
        }
        /// <summary>
        /// Checks whether the values of the specified attributes are unique within the context of the given subject and
        /// returns a list of attributes that contain duplicate values.
        /// </summary>
        public async Task<List<Guid>> CheckUnique(BaseModel subject, List<AttributeValueForManipulationDto> attributeValues)
        {
            // The subject's id accompanies the value in each existence query below; the subject
            // object itself is used only for the type tests in the branch for definitions without
            // a system code.
            var subjectId = subject.Id;
            // Ids of values reported as already existing, one entry per failing value, so an id
            // can repeat if it was submitted more than once.
            List<Guid> uniqueFailures = new List<Guid>();
            // Definitions are reloaded here rather than shared with CheckRegex, so each Validate
            // call performs two definition lookups.
            var attributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)module, (int)businessObjectType, new DataQuery())).Data;
            foreach (var v in attributeValues)
            {
                var att = attributes.FirstOrDefault(x => x.Id == v.AttributeId);
                // Only definitions flagged Unique with a non-empty StringValue are checked; an
                // empty value is never reported as a duplicate, and values for unknown ids are
                // skipped.
                if (att is not null && att.Unique && !string.IsNullOrEmpty(v.StringValue))
                {
                    // UniqueExcludes is a semicolon-separated list of exempt values, each trimmed
                    // and lower-cased: "N/A; None" becomes ["n/a", "none"]. A null UniqueExcludes
                    // gives a null list and turns exemptions off.
                    var uniqueExcludes = att.UniqueExcludes?.Split(';').Select(s => s.Trim().ToLower()).ToList();
                    // Exemptions apply only when the submitted value's own DataType is String; the
                    // definition's data type is not consulted at this step.
                    if (uniqueExcludes is not null && uniqueExcludes.Any() && v.DataType == (int)AttributeDataType.String)
                    {
                        // The value is lower-cased but not trimmed, so under the example above
                        // "None" is exempt, while " None" with a leading space is not and goes on
                        // to the existence queries.
                        if (uniqueExcludes.Contains(v.StringValue.ToLower()))
                        {

                            // An exempt value skips every existence query and so is never counted
                            // as a duplicate.
                            continue;
                        }
                    }
                    // From here each block tests one system code, and a code is a single value, so
                    // at most one block matches. A matching block whose query returns true records
                    // the id and continues to the next value; if the query returns false, control
                    // falls through the remaining non-matching tests and the value passes.
                    if (att.SystemAttributeCode == SystemAttributeCode.IssueSubject)
                    {
                        // Issue subject and description go through IssueRepository with the
                        // subject's id and the raw, untrimmed value; how the comparison treats
                        // case is left to the repository.
                        var exists = await context.IssueRepository.ExistsIssueSubject(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.IssueDescription)
                    {
                        var exists = await context.IssueRepository.ExistsIssueDescription(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.DocumentName)
                    {
                        var exists = await context.DocumentRepository.ExistsDocumentName(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.DocumentDescription)
                    {
                        var exists = await context.DocumentRepository.ExistsDocumentDescription(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    // The three person codes go to PersonDAORepository; apart from the
                    // UniqueExcludes list above, nothing else exempts them.
                    if (att.SystemAttributeCode == SystemAttributeCode.PersonIdentificationNumber)
                    {
                        var exists = await context.PersonDAORepository.ExistsPersonIdentificationNumber(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.PersonNationalIdNumber)
                    {
                        var exists = await context.PersonDAORepository.ExistsPersonNationalIdNumber(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.PersonExternalKey)
                    {
                        var exists = await context.PersonDAORepository.ExistsPersonExternalKey(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    // All organization codes use OrganizationsRepository; only OrganizationNIP
                    // below adds a condition of its own.
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationName)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationName(subjectId, v.StringValue);
                        if (exists)
                        {

                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationDescription)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationDescription(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    // Example: for a definition with code OrganizationCode and value "A1", if
                    // ExistsOrganizationCode(subjectId, "A1") is true the id is added and continue
                    // moves to the next value. If it is false, none of the later code tests match,
                    // and because the code is not null the final branch is skipped as well, so
                    // "A1" passes.
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationCode)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationCode(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationNIP)
                    {
                        // The NIP check depends on another submitted value, the
                        // OrganizationDisabled flag, which is looked up by definition Name across
                        // the whole attributeValues list, so its position relative to the NIP
                        // value does not matter.
                        var organizationDisabled = GetBoolValueByAttributeName("OrganizationDisabled", attributes, attributeValues);
                        // When the flag is true, exists is forced to false and no NIP query is
                        // made. When the flag is false or not submitted, the helper returns false
                        // and the query runs. Example: values {OrganizationDisabled: true, NIP:
                        // "123"} produce no NIP failure.
                        var exists = organizationDisabled == false ? await context.OrganizationsRepository.ExistsOrganizationNIP(subjectId, v.StringValue) : false;
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationKRS)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationKRS(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationREGON)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationREGON(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationNationalIdNumber)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationOrganizationNationalIdNumber(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCity)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationCity(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressStreet)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationStreet(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressZipCode)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationZipCode(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationExternalKey)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationExternalKey(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressPropertyNumber)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationPropertyNumber(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressApartmentNumber)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationApartmentNumber(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCommune)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationCommune(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressProvince)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationProvince(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.OrganizationAddressCounty)
                    {
                        var exists = await context.OrganizationsRepository.ExistsOrganizationCounty(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    // Cost center codes use CostCenterRepository, the contact codes below use
                    // ContactRepository and the asset codes use AssetRepository, each with the
                    // same subject id and raw value.
                    if (att.SystemAttributeCode == SystemAttributeCode.CostCenterName)
                    {
                        var exists = await context.CostCenterRepository.ExistsCostCenterName(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.CostCenterNumber)
                    {
                        var exists = await context.CostCenterRepository.ExistsCostCenterNumber(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.CostCenterSubNumber)
                    {
                        var exists = await context.CostCenterRepository.ExistsCostCenterSubNumber(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.CostCenterDescription)
                    {
                        var exists = await context.CostCenterRepository.ExistsCostCenterDescription(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactName)
                    {
                        var exists = await context.ContactRepository.ExistsContactName(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactDescription)
                    {
                        var exists = await context.ContactRepository.ExistsContactDescription(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactEmailAddress)
                    {
                        var exists = await context.ContactRepository.ExistsContactEmail(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactMobilePhone)
                    {
                        var exists = await context.ContactRepository.ExistsContactMobilePhone(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactStationaryPhone)
                    {
                        var exists = await context.ContactRepository.ExistsContactStationaryPhone(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactAddressCity)
                    {
                        var exists = await context.ContactRepository.ExistsContactCity(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactAddressStreet)
                    {
                        var exists = await context.ContactRepository.ExistsContactStreet(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactAddressZipCode)
                    {
                        var exists = await context.ContactRepository.ExistsContactZipCode(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactAddressProvince)
                    {
                        var exists = await context.ContactRepository.ExistsContactProvince(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactAddressCountry)
                    {
                        var exists = await context.ContactRepository.ExistsContactCountry(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.ContactExternalKey)
                    {
                        var exists = await context.ContactRepository.ExistsContactExternalKey(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    // The asset block holds the most codes, from identifiers such as serial, IMEI
                    // and MAC address to descriptive fields such as model and operating system;
                    // each follows the same record-and-continue pattern.
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetName)
                    {
                        var exists = await context.AssetRepository.ExistsAssetName(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetDNSName)
                    {
                        var exists = await context.AssetRepository.ExistsAssetDNSName(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetDescription)
                    {
                        var exists = await context.AssetRepository.ExistsAssetDescription(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetInventoryNo)
                    {
                        var exists = await context.AssetRepository.ExistsAssetInventoryNo(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetFinancialInventoryNo)
                    {
                        var exists = await context.AssetRepository.ExistsAssetFinancialInventoryNo(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetVendor)
                    {
                        var exists = await context.AssetRepository.ExistsAssetVendor(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetDistributor)
                    {
                        var exists = await context.AssetRepository.ExistsAssetDistributor(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetSerialNo)
                    {
                        var exists = await context.AssetRepository.ExistsAssetSerialNo(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetPartNo)
                    {
                        var exists = await context.AssetRepository.ExistsAssetPartNo(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetPurchaseInvoiceNo)
                    {
                        var exists = await context.AssetRepository.ExistsAssetPurchaseInvoiceNo(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetIMEINo)
                    {
                        var exists = await context.AssetRepository.ExistsAssetIMEINo(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetIMSINo)
                    {
                        var exists = await context.AssetRepository.ExistsAssetIMSINo(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetIPv4Address)
                    {
                        var exists = await context.AssetRepository.ExistsAssetIPv4Address(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetMacAddress)
                    {
                        var exists = await context.AssetRepository.ExistsAssetMacAddress(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetModel)
                    {
                        var exists = await context.AssetRepository.ExistsAssetModel(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetOperatingSystem)
                    {
                        var exists = await context.AssetRepository.ExistsAssetOperatingSystem(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetOperatingSystemVersion)
                    {
                        var exists = await context.AssetRepository.ExistsAssetOperatingSystemVersion(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    // The null-code branch below hangs off this test with else. A null code can
                    // never equal AssetTeamViewerId, so that branch is reached by every definition
                    // without a system code and by none that has one.
                    if (att.SystemAttributeCode == SystemAttributeCode.AssetTeamViewerId)
                    {
                        var exists = await context.AssetRepository.ExistsAssetTeamViewerId(subjectId, v.StringValue);
                        if (exists)
                        {
                            uniqueFailures.Add(v.AttributeId);
                            continue;
                        }
                    }
                    else if (att.SystemAttributeCode == null)
                    {
						// Definitions without a system code are checked only when the definition's
						// DataType is String; other types skip the uniqueness query entirely, even
						// when flagged Unique and carrying a StringValue.
						if (att.DataType != AttributeDataType.String) {
							continue;
						}
						// For values without a system code, the subject's runtime type picks the
						// repository, whose ExistsAttribute receives the subject id, the attribute
						// id and the value.
						if (subject is Issue)
                        {
                            var exists = await context.IssueRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        // The type tests are separate ifs, not else-if; a subject matching more
                        // than one type would have each matching repository queried in turn until
                        // one reports a hit.
                        if (subject is Document)
                        {
                            var exists = await context.DocumentRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        if (subject is Organization)
                        {
                            var exists = await context.OrganizationsRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        if (subject is CostCenter)
                        {
                            var exists = await context.CostCenterRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        if (subject is Contact)
                        {
                            var exists = await context.ContactRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        if (subject is Asset)
                        {
                            var exists = await context.AssetRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        // Configuration items and CI relations follow the same pattern; a subject
                        // whose type is not listed in this branch is never checked, and its values
                        // for uncoded definitions always pass.
                        if (subject is ConfigurationItem)
                        {
                            var exists = await context.ConfigurationItemRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        if (subject is CIRelation)
                        {
                            var exists = await context.CIRelationRepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                        // Person is the last type tested; a hit records the id, and continue ends
                        // the handling of this value.
                        if (subject is Person)
                        {
                            var exists = await context.PersonDAORepository.ExistsAttribute(subjectId, v.AttributeId, v.StringValue);
                            if (exists)
                            {
                                uniqueFailures.Add(v.AttributeId);
                                continue;
                            }
                        }
                    }
                }


            }
            // Ids of values found to already exist, in submission order; empty when nothing is
            // flagged Unique, everything is exempt or nothing collides.
            return uniqueFailures;
        }
        /// <summary>
        /// Returns the first non-null BitValue among submitted values whose definition Name equals
        /// attrName by exact, case-sensitive string equality; values for unknown ids are ignored.
        /// Because the match is by Name, renaming the definition makes this return false.
        /// </summary>
        private bool GetBoolValueByAttributeName(string attrName, List<AttributeDefinition> attributes, List<AttributeValueForManipulationDto> attributeValues)
        {
            foreach (var v in attributeValues)
            {
                var att = attributes.FirstOrDefault(x => x.Id == v.AttributeId);
                if (att is not null)
                {
                    if (att.Name == attrName)
                    {
                        // A value with a null BitValue is passed over, so a later value with the
                        // same name can still supply the answer.
                        if (v.BitValue != null && v.BitValue.HasValue)
                        {
                            return v.BitValue.Value;
                        }
                    }
                }
            }
            // No matching value, or no non-null flag, yields false, which the NIP check treats as
            // an organization that is not disabled.
            return false;
        }

        /// <summary>
        /// Applies submitted values to the subject: each value whose id has a definition for this
        /// module and object type is passed, together with that definition, to the subject's
        /// UpdateAttributeValue. No checks run here, and values with unknown ids are dropped
        /// without error.
        /// </summary>
        public async Task Map(IAttributeModel subject, List<AttributeValueForManipulationDto> attributeValues)
        {
            // Definitions are loaded once per call and reused for every value in the loop.
            var attributes = (await context.AttributeDefinitionDAORepository.GetAllAsync((int)module, (int)businessObjectType, new DataQuery())).Data;
            foreach (var v in attributeValues)
            {
                var att = attributes.Where(x => x.Id == v.AttributeId).FirstOrDefault(); ;
                if (att is not null)
                {
                    // Values are applied in submission order, so if the list holds two values for
                    // one attribute, the call for the later one is made last.
                    subject.UpdateAttributeValue(att, v);
                }
            }

        }
    }
}
