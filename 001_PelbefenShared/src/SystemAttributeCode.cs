/*
 * Holds a fixed catalogue of 375 Guid codes as public static readonly fields, grouped only by name
 * prefix, from Asset, Issue and Document through Agent, Product, LicenseInventory and
 * OrganizationPerson. One iterator yields 27 of the Asset codes in a fixed order. Every field is
 * parsed from a string literal once, when the class is initialized, and then keeps that value for
 * the life of the process, the same for every caller. GetInlineAttributeCodes is the only method:
 * it reads the fields while being enumerated, shares no other state and needs no prior call.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Shared
{
    /// <summary>
    /// Static, so it has no instances and cannot be inherited; every code is read as
    /// SystemAttributeCode plus the field name. With no static constructor, the runtime runs all
    /// field initializers once, in declaration order, at some point before the first field is read.
    /// It guards that step, so threads racing to first use all see the same parsed values.
    /// </summary>
    public static class SystemAttributeCode
    {
        /// <summary>
        /// Calling this iterator method runs none of its body. Each enumeration of the returned
        /// sequence starts again at AssetName and reads the current field values one yield at a
        /// time. Nothing is cached, so enumerating the same result twice produces the same 27 codes
        /// twice. The sequence is never empty, and no field appears in it twice. It covers only
        /// Asset codes, and not all of them: 33 Asset fields and every field of the other groups
        /// are absent, so membership here is a narrower test than carrying the Asset prefix.
        /// </summary>
        public static IEnumerable<Guid> GetInlineAttributeCodes()
        {
            // Index 0. A caller using First() stops the iteration right after this yield, so that
            // call reads no later field.
            yield return AssetName;
            yield return AssetDNSName;
            yield return AssetDescription;
            yield return AssetInventoryNo;
            yield return AssetFinancialInventoryNo;
            // Index 5 here and index 6 on the next line. AssetDistributor is listed, but the
            // separately declared AssetDistributorOrganization is not, and their literals differ,
            // so code that finds one here will not find the other.
            yield return AssetVendor;
            yield return AssetDistributor;
            yield return AssetSerialNo;
            yield return AssetPartNo;
            yield return AssetPurchaseInvoiceNo;
            // Indices 10 to 13 hold date, net value, VAT and gross value, with
            // AssetPurchaseInvoiceNo just before at index 9. A consumer reading the sequence by
            // position, for instance ElementAt(12) for AssetPurchaseVAT, relies on these lines
            // keeping their order.
            yield return AssetPurchaseDate;
            yield return AssetPurchaseNetValue;
            yield return AssetPurchaseVAT;
            yield return AssetPurchaseGrossValue;
            // AssetIMSINo is declared right after AssetIMEINo, but no yield for it follows this
            // line, so index 15 is AssetIPv4Address. Declaring a new Asset field does not put it
            // in this sequence; each listed code needs its own yield line here.
            yield return AssetIMEINo;
            yield return AssetIPv4Address;
            yield return AssetMacAddress;
            yield return AssetModel;
            yield return AssetManufactureDate;
            yield return AssetWarrantyExpired;
            yield return AssetOperatingSystem;
            yield return AssetOperatingSystemVersion;
            // From here the order leaves declaration order. AssetState, declared after AssetUsedBy
            // and AssetManagedBy, comes out at index 22, then AssetManagedBy at 23 and AssetUsedBy
            // at 24. Moving any of these lines shifts the index of every code after it.
            yield return AssetState;
            yield return AssetManagedBy;
            yield return AssetUsedBy;
            yield return AssetOrganizationalStructure;
            // Index 26 is the last yield, so Count() on the result returns 27. Contains on this
            // lazy sequence scans from AssetName each time: finding this code takes 27
            // comparisons, and an absent code such as AssetId also takes 27 before returning
            // false. A caller testing many codes can copy the sequence once into a HashSet<Guid>.
            yield return AssetLocationStructure; 

        }
        /// <summary>
        /// Asset group: 60 fields up to AssetGuarantors. AssetId heads the group but is not yielded
        /// above. Each literal uses the 36-character hyphenated form that new Guid(string) accepts.
        /// A literal it could not parse would throw FormatException during type initialization. The
        /// runtime would then raise TypeInitializationException at the first use of any member, and
        /// again at every later use, because a failed type initializer is not retried.
        /// </summary>
        public static readonly Guid AssetId = new Guid("8C7F49FD-DF73-44E6-88ED-CB56CC73CC83");
        /// <summary>
        /// C# allows no Guid const, so these fields are static readonly. As a result, none of them
        /// can be a case label in a switch or an attribute argument; dispatch on them needs
        /// if/else, a when guard or a dictionary keyed by Guid. Code in other assemblies reads the
        /// value at run time instead of having it inlined at compile time, so a changed literal
        /// reaches that code without a rebuild.
        /// </summary>
        public static readonly Guid AssetName = new Guid("79A26ADD-C691-4402-A7FA-1B29A28FB519");
        public static readonly Guid AssetDNSName = new Guid("E8EF4E6D-E131-4D21-9746-2CCF9552A614");
        public static readonly Guid AssetDescription = new Guid("A0BEE260-3D1E-4FE5-96A0-350B01B9C89D");
        public static readonly Guid AssetInventoryNo = new Guid("14EBDA55-ED69-40C8-B3F2-628969B11FBA");
        public static readonly Guid AssetFinancialInventoryNo = new Guid("D39B95ED-8141-408D-BEFE-840951BDED6F");
        public static readonly Guid AssetVendor = new Guid("588DBA6D-12F7-4AD9-89AD-AB8E654F2BD1");
        public static readonly Guid AssetDistributor = new Guid("E0BE9EDB-5610-4ADC-936C-C775506742DD");
        public static readonly Guid AssetSerialNo = new Guid("5B6C6C84-B63C-44D2-B0E2-F5C836365BE9");
        public static readonly Guid AssetPartNo = new Guid("8EF10C3B-BFC0-453C-BF90-AE4105E47516");
        public static readonly Guid AssetPurchaseInvoiceNo = new Guid("B34D5A1F-2890-485B-9965-3281C6529B3B");
        public static readonly Guid AssetPurchaseDate = new Guid("F731A3AF-F208-4B58-AC69-6FB6B7B07739");
        /// <summary>
        /// AssetPurchaseNetValue, AssetPurchaseVAT and AssetPurchaseGrossValue are three
        /// independent codes. The class computes nothing from them: it holds only the identifiers,
        /// never the values they identify.
        /// </summary>
        public static readonly Guid AssetPurchaseNetValue = new Guid("E80C4877-F7CA-459C-B227-5ACC10ED8AE9");
        public static readonly Guid AssetPurchaseVAT = new Guid("8BE92C2A-82FA-4997-B1FA-A3E586D37C52");
        public static readonly Guid AssetPurchaseGrossValue = new Guid("86807835-38E5-4076-BA21-A4F381207A4B");
        public static readonly Guid AssetIMEINo = new Guid("8D450781-4A2C-4443-8577-B2E7FE508B8C");
        public static readonly Guid AssetIMSINo = new Guid("D52C1C63-A51D-4614-B866-17C57B61CE7C");
        public static readonly Guid AssetIPv4Address = new Guid("225D1789-2366-4699-81EB-9BC68A0D268A");
        public static readonly Guid AssetMacAddress = new Guid("5C99D33B-804D-4200-A255-EB3ED765B0F9");
        public static readonly Guid AssetModel = new Guid("C3C5B32D-6712-405E-B623-AC5BFE3A7DD3");
        public static readonly Guid AssetManufactureDate = new Guid("B594D0AA-035F-47B1-B12E-31DE38C676D3");
        public static readonly Guid AssetWarrantyExpired = new Guid("5FBA18DB-6541-464F-AC98-C63F5D31AC6C");
        public static readonly Guid AssetExpiryDate = new Guid("FEDB774E-F342-4328-9DE2-921A18883723");
        public static readonly Guid AssetSupportDate = new Guid("290E1DF3-26CD-4409-953A-6F6816627286");
        public static readonly Guid AssetOperatingSystem = new Guid("B289A5DD-C31C-45FF-8985-BCACBE8756A0");
        public static readonly Guid AssetOperatingSystemVersion = new Guid("6514A315-6A32-4757-B525-B166F406EDCF");
        /// <summary>
        /// AssetCpuModel and AgentCpuModel in the Agent group carry different literals, so a Guid
        /// equal to one is never equal to the other. The same holds for the Asset and Agent fields
        /// ending in MacAddress, Model, Vendor, SerialNo, IMEINo, OperatingSystem,
        /// OperatingSystemVersion, WarrantyExpired and UsedBy: a shared suffix gives no shared
        /// value.
        /// </summary>
        public static readonly Guid AssetCpuModel = new Guid("3C806D51-F13F-46FD-8EF6-8145BEE55E1E");
        public static readonly Guid AssetType = new Guid("0A0C1BC7-D9C1-421C-83FB-15A270881AD9");
        public static readonly Guid AssetUsedBy = new Guid("12C39615-D21A-4BE1-8D56-DFF47795BEE7");
        public static readonly Guid AssetManagedBy = new Guid("533A78B2-4AAC-4E09-AB2A-C4166F268914");
        public static readonly Guid AssetState = new Guid("E48DEC9E-A9F4-44C1-84A7-1EBBF8093A50");
        /// <summary>
        /// Not yielded, while AssetOrganizationalStructure on the next line is yielded at index 25.
        /// The names share a stem but the values differ entirely, so a check for one says nothing
        /// about the other.
        /// </summary>
        public static readonly Guid AssetOrganization = new Guid("DEFE67F4-439B-47B0-A1BC-75616BEFE6A6");
        public static readonly Guid AssetOrganizationalStructure = new Guid("DC27A267-922B-45E2-8707-1DD5CCD6287B");
        public static readonly Guid AssetLocationStructure = new Guid("618C2421-BDFC-4433-92E1-17F0A9AD5FC0");
        public static readonly Guid AssetDocuments = new Guid("AAA1ADDA-DD6D-47AA-BE7E-8ECC8075EAB6");
        public static readonly Guid AssetArchivingBy = new Guid("40AED3F8-CB6D-45B1-8CF7-9FE6A530BC81");
        public static readonly Guid AssetLiquidatedBy = new Guid("586CD675-6B79-4819-99A9-ED2CC2ABC5AB");
        public static readonly Guid AssetReceiptConfirmationBy = new Guid("C7AC8845-C81E-4080-A026-22C848873157");
        public static readonly Guid AssetReceiptConfirmationDate = new Guid("5F5F19A9-E2F6-4053-8A29-50A86112DF76");
        public static readonly Guid AssetReturnConfirmationBy = new Guid("047CC0BB-3C89-43CD-BB8B-44D1BCE1ACB7");
        public static readonly Guid AssetReturnConfirmationDate = new Guid("A4BD21E8-98F3-4EB6-8BF7-DD3C64A0A60D");
        public static readonly Guid AssetAttachments = new Guid("B1142C31-6DDB-4E27-9907-033212D94383");
        public static readonly Guid AssetTeamViewerId = new Guid("16C142AC-65A3-49F1-81D5-4FA2DF05AA79");
        public static readonly Guid AssetLastReviewDate = new Guid("83A60D8D-B668-4412-BB64-D1A8A5AC4FEE");
        public static readonly Guid AssetNextReviewDate = new Guid("7DAA9ACC-F214-4A3C-B03C-AC75339B80FC");
        public static readonly Guid AssetLastSeenDate = new Guid("42980BFF-EEBE-4D57-89C2-29832FFB6ADF");
        public static readonly Guid AssetServiceComapnies = new Guid("65436D5A-7CF2-434B-A929-DE20090311EB");
        public static readonly Guid AssetUpdateDate = new Guid("388A0FAC-C3D8-44F2-8DC9-9D508B27E56C");
        public static readonly Guid AssetColor = new Guid("B79A320D-A6AE-4195-B886-72B336706A4F");
        public static readonly Guid AssetDepartment = new Guid("0241D91E-0863-4C8E-9517-2C5611E2AB4F");
        public static readonly Guid AssetLocation = new Guid("EEBE92F9-0CF0-42DF-9EEB-F804BFF861A1");
        public static readonly Guid AssetCostCenter = new Guid("BEEB2402-E984-4214-92CE-21DEA6C47BBA");
        public static readonly Guid AssetPhoneNumber = new Guid("F1933391-BA1E-452C-81C6-5604236EBA66");
        public static readonly Guid AssetDistributorOrganization = new Guid("1895EFCA-FB8F-44D4-ABA8-20332DD124F4");
        public static readonly Guid AssetProduct = new Guid("0C8794A5-141E-4F89-927C-1EF980A0F5D2");
        public static readonly Guid AssetRelatedAssets = new Guid("DAB2E65D-DEFA-4107-82B3-085D6635481F");
        public static readonly Guid AssetLicense = new Guid("61B57924-2D69-4285-AAF6-EBC443A323AB");
        public static readonly Guid AssetImage = new Guid("37262E63-767F-4403-BA2F-099E73F361DB");
        public static readonly Guid AssetLoanEndDate = new Guid("8D3125C5-D13A-4A2F-BBD3-6F9B774D8683");
        public static readonly Guid AssetGuarantors = new Guid("0C922105-919D-4CF9-A726-B663495B6AA3");
        /// <summary>
        /// Issue group: 83 fields up to IssueCanceledDate, none of them yielded by
        /// GetInlineAttributeCodes. Suffixes also used in other groups, such as Documents,
        /// Attachments, Organization, Department and LocationStructure, get their own literal here.
        /// For example, IssueAttachments, AssetAttachments and DocumentAttachments are three
        /// unequal codes.
        /// </summary>
        public static readonly Guid IssueCategory = new Guid("69AD023C-6E54-4593-917E-EC5D32977BA7");
        public static readonly Guid IssueNumber = new Guid("4E6C361C-705A-40C4-A227-4AE65CD6DDFE");
        public static readonly Guid IssueStatus = new Guid("7D5229C3-81B3-46A3-AA2B-2CDB6C399B7A");
        public static readonly Guid IssuePriority = new Guid("BD489517-9937-411C-8158-37CED9769DBB");
        public static readonly Guid IssueUrgency = new Guid("8C5ED015-C3B6-482C-9A23-D3C6C9240A0D");
        public static readonly Guid IssueImpact = new Guid("798B05CC-503E-464F-9C0F-07F4DAA7F602");
        public static readonly Guid IssueSubject = new Guid("858E61EA-39BB-496C-9F88-36D8777AECA1");
        public static readonly Guid IssueDescription = new Guid("18C41AC8-C32D-4300-BB05-241459FA0828");
        public static readonly Guid IssueDueDate = new Guid("D5655802-CA23-4804-803A-E5E2089B996A");
        /// <summary>
        /// IssueDueDateSLA is a separate code from IssueDueDate above, even though its name extends
        /// that one; a name test with StartsWith("IssueDueDate") matches both fields.
        /// </summary>
        public static readonly Guid IssueDueDateSLA = new Guid("FEBF000F-546B-4EF3-9DCB-1A311DDE54F2");
        public static readonly Guid IssueSuspendedToDate = new Guid("038928F6-DE94-4882-9CB4-AE10E5B73224");
        public static readonly Guid IssueReporter = new Guid("93D6F30B-2164-45C7-9C6E-B934C17BC018");
        public static readonly Guid IssueDocuments = new Guid("777C9D03-A921-464F-8669-59890B6A5935");
        public static readonly Guid IssueCostCenters = new Guid("D5BF6BAA-B409-4A93-9019-B23D76463663");
        public static readonly Guid IssueServiceCompanies = new Guid("882705F3-AEF2-4D97-B3E0-D990A96A45E6");
        public static readonly Guid IssueReporterEmail = new Guid("69E87D50-B37A-4DCF-B784-9332211C8D13");
        public static readonly Guid IssueReporterPhoneNumber = new Guid("102F5E5E-D86E-4784-8F91-83872549A101");
        /// <summary>
        /// IssueReporter and IssueAuthor codes come as twins for Organization, Department,
        /// Location, Company, LocationStructure and CostCenter, and each of the twelve has its own
        /// literal. Swapping a Reporter code for its Author twin therefore changes the value being
        /// compared, although the names differ by one word.
        /// </summary>
        public static readonly Guid IssueReporterOrganization = new Guid("462E337E-3466-4FB0-BA9B-8F51FD15A207");
        public static readonly Guid IssueReporterDepartment = new Guid("7CA01830-CA9B-4426-BC40-BCCE5AD21F2E");
        public static readonly Guid IssueReporterLocation = new Guid("06D57600-B71E-4F78-809B-5A020F00C1D3");
        public static readonly Guid IssueReporterCompany = new Guid("48409B18-57DF-445F-B24D-DCA139DE30B0");
        public static readonly Guid IssueReporterLocationStructure = new Guid("7FB8BF40-405C-4CB4-ABBC-F13A643DFB07");
        public static readonly Guid IssueReporterCostCenter = new Guid("530BE8D6-BA8C-4BD0-96E7-3535166F1C62");
        public static readonly Guid IssueApproval = new Guid("AAF36D26-3AE4-4B0B-80FE-A029B3B414AD");
        public static readonly Guid IssueAuthorDepartment = new Guid("6B7E5EAC-D27F-407C-93C1-09538CC677F9");
        public static readonly Guid IssueAuthorLocation = new Guid("A828A481-C5CE-4C79-BE1A-93DAD7D52BE3");
        public static readonly Guid IssueAuthorCompany = new Guid("2EEFCC29-AD93-4120-83F3-B4E140765634");
        public static readonly Guid IssueAuthorCostCenter = new Guid("C347F89B-ADE3-4ADD-97DF-DBEC2D5E6FD3");
        public static readonly Guid IssueAuthorOrganization = new Guid("A1DEDFB9-2CB2-4383-B5FD-DD861FAFE88D");
        public static readonly Guid IssueAuthorLocationStructure = new Guid("D8AD61D6-E1CA-451C-8209-DD3515AFB7B3");
        public static readonly Guid IssueAttachments = new Guid("87E773CE-3B9C-4DDF-A379-5A57BA906463");
        public static readonly Guid IssueAssigneeGroup = new Guid("24D6ADE6-309F-4207-948A-0152057D4D9C");
        public static readonly Guid IssueCommunicationChannel = new Guid("1CC79064-3A5F-479F-9FEF-4F2D4EDB878E");
        public static readonly Guid IssueClosedDate = new Guid("28482038-4E57-4DC6-AB46-D55C2DC7A7B6");
        public static readonly Guid IssueAssets = new Guid("50E86BED-569E-49B2-AA2B-2D3663D4E34A");
        public static readonly Guid IssueAssigneePerson = new Guid("CA912D1E-BC93-4AF3-AE43-DB742FA12F4D");
        public static readonly Guid IssueObserverPerson = new Guid("3C64AA2D-9275-4096-A5A0-6EB548FEE0A8");
        public static readonly Guid IssueOrganization = new Guid("5CA430A4-B493-43A4-BFEE-E703735A8201");
        /// <summary>
        /// IssueIssue, IssueChildIssue and IssueParentIssue are three separate values; this class
        /// does not relate them, and none can be obtained from another.
        /// </summary>
        public static readonly Guid IssueIssue = new Guid("3B8D69ED-9350-4B07-AC9A-41DD2526AE3B");
        public static readonly Guid IssueChildIssue = new Guid("B9F402DC-E7C7-49E9-86D9-6A20F1E861E2");
        public static readonly Guid IssueParentIssue = new Guid("2EACB74D-A0FB-4A31-8C6A-8854BBC87B4D");
        public static readonly Guid IssueTask = new Guid("5160159B-7AF6-43E1-B68C-2A16638A7F78");
        public static readonly Guid IssueConfirm = new Guid("1B449833-50BE-4190-994F-C9DCCBB2B06E");
        public static readonly Guid IssueCloseStatus = new Guid("142D5369-1348-48ED-B93D-B0117490957A");
        public static readonly Guid IssueConfigurationItems = new Guid("3E67F9EF-31AC-4F26-8CA7-976450FE3BBC");
        public static readonly Guid IssueMailboxConfiguration = new Guid("11AD8DDF-1823-4681-8352-34AA74CB5D86");
        public static readonly Guid IssuePersons = new Guid("2B58EAF0-8094-4E15-8EA1-A6849B8DC729");
        public static readonly Guid IssueObserverGroup = new Guid("0FFA98E8-742E-4327-9540-1AC95A9E14E7");
        public static readonly Guid IssueComment = new Guid("292F716F-351F-4F37-9112-614BD78D603F");
        public static readonly Guid IssueType = new Guid("845BEFAC-DE43-48AE-A2A4-18A13356D39D");
        public static readonly Guid IssueCreatedDate = new Guid("61C183AA-4E59-48FD-AE98-195B631DDC89");
        /// <summary>
        /// IssueCIRelationTypeForm, IssueCITypeAndRelationTypeForm and IssueCIAndRelationTypeForm
        /// are three unequal codes whose names differ only in the middle. They belong to the Issue
        /// group even though CI appears in each.
        /// </summary>
        public static readonly Guid IssueCIRelationTypeForm = new Guid("59B8AF68-0047-4ECE-AB74-E13EAE83FDE4");
        public static readonly Guid IssueCITypeAndRelationTypeForm = new Guid("1A2B63E6-232B-4FD7-8F57-90A84FDC5B70");
        public static readonly Guid IssueCIAndRelationTypeForm = new Guid("1676D1F7-962B-4610-A4E8-681382B2F4C0");
        public static readonly Guid IssueAllDayReservation = new Guid("E5364101-23CF-4F24-98CF-389E360313EE");
        public static readonly Guid IssueReservationDate = new Guid("02607C59-7344-4C36-BE2A-F9AE0886A2A0");
        public static readonly Guid IssueReservationFrom = new Guid("934A732F-F24A-4B11-848B-73E2B73BE26C");
        public static readonly Guid IssueReservationTo = new Guid("9616F868-448C-4602-8C99-3CC0DFF67D50");
        public static readonly Guid IssuePlannedChangeDate = new Guid("D893140F-7F77-4F36-8DC6-0D36D53E06AE");
        public static readonly Guid IssueArchivedDate = new Guid("81D79EB9-1DB3-4A58-B2C5-9BBC124FF795");
        public static readonly Guid IssueTags = new Guid("570A1DF2-C361-4A54-8F55-95329CA66C41");
        public static readonly Guid IssueProducts = new Guid("2261D673-3750-4FD3-BC15-14B64A3EA44C");
        public static readonly Guid IssueProjects = new Guid("F2B524BD-341F-43C1-A8B2-6E4A0F8D19FF");
        public static readonly Guid IssueKnowledgeBaseArticleList = new Guid("72D02F8E-70FA-40ED-8514-BBA0AA8DED2C");
        public static readonly Guid IssueReporterOrganizationContact = new Guid("3000EAC8-D8B4-48F4-AB74-0452B5FC933D");
        public static readonly Guid IssueWorkflowStage = new Guid("1C5594B6-8B9B-4638-8290-52D0FA6D9C92");
        public static readonly Guid IssueWorkflowStageAction = new Guid("3D13C641-773A-4C9F-9A46-B52F1D75F5F0");
        public static readonly Guid IssueLocationStructure = new Guid("4AC23832-CF3A-48D5-94AF-61DDDF8256E6");
        public static readonly Guid IssueOrganizationalStructure = new Guid("10FF7514-B782-4CAE-890D-9FA09029AE9E");
        public static readonly Guid IssueServiceRecipient = new Guid("BBF5CBFE-15E7-48F5-92F0-73CEA1A62BE8");
        public static readonly Guid IssueReporterUserGroup = new Guid("D90FF673-44DB-4FEB-A6E0-908884D82BB7");
        public static readonly Guid IssueKnowledgeBasePost = new Guid("0CA63EB9-76FB-4E7D-8AEF-21F0EDE1A918");
        /// <summary>
        /// This literal and the next two are written in lowercase. Guid parsing ignores the case of
        /// hex digits, so the lowercase text and the same text in uppercase give equal Guid values,
        /// and source case never affects comparisons. In the other direction, ToString() on any
        /// field, including the uppercase-written ones, gives lowercase hyphenated text. Comparing
        /// that text with an uppercase string therefore needs a case-insensitive comparison or
        /// Guid.Parse first.
        /// </summary>
        public static readonly Guid IssueWorkTime = new Guid("e945a2d8-bb35-4468-8695-4f6b7bf60637");
        public static readonly Guid IssueWorkLogType = new Guid("fc788f3d-c98a-4d2a-b5b9-af8815a3095b");
        public static readonly Guid IssueWorkLogWorkDate = new Guid("274806aa-119e-428e-a2c4-0d06017eb3e8");
        public static readonly Guid IssueServiceRecipientOrganizationalStructure = new Guid("03A8863E-BD59-43A0-95B5-502D596200E2");
        public static readonly Guid IssueServiceRecipientLocationStructure = new Guid("3BAA5758-9F26-4952-BD1E-4A70FBB4C3CE");
        public static readonly Guid IssueAccessPermissionsType = new Guid("9F07BEDF-535F-43C9-8350-B33CF6B6A469");
        public static readonly Guid IssueAuthorAgent = new Guid("9F8135B3-BD9C-44F5-8300-3AE46C9DE6E2");
        public static readonly Guid IssueExternalKey = new Guid("90614076-6140-4D84-9E06-7F12E7655916");
        public static readonly Guid IssueDepartment = new Guid("141FAC0F-BF7F-43FE-B283-876BBC70D2D0");
        public static readonly Guid IssueLastCommentDate = new Guid("ECA99936-30BD-4845-A845-CCCD145A3C50");
        public static readonly Guid IssueCanceledDate = new Guid("C725061C-6EFC-4FB8-BE9E-5EE679FFE5E2");
        /// <summary>
        /// Document group: 52 fields up to DocumentAssets. DocumentValidTo, DocumentValidTo2,
        /// DocumentValidTo3 and DocumentValidTo4 are four unequal values. The digits are only part
        /// of the names; nothing here orders the four or derives one from another.
        /// </summary>
        public static readonly Guid DocumentSender = new Guid("811323EC-B654-491C-8BCF-BAF05B82C1D4");
        public static readonly Guid DocumentRecipient = new Guid("1FBA93EC-94EB-49BB-A18C-4010FFEAE831");
        public static readonly Guid DocumentNumber = new Guid("EC10B143-C098-44DF-A9DE-57F63ED39B0D");
        public static readonly Guid DocumentName = new Guid("090E879B-65B0-4C57-A6F8-A56DE743E015");
        public static readonly Guid DocumentDescription = new Guid("A57DD6AD-9007-44DC-9206-94FEFECC9DB3");
        public static readonly Guid DocumentDateOfWriting = new Guid("462BA10D-01CA-4A1A-9EBF-1B18C77973C5");
        public static readonly Guid DocumentReceivedDate = new Guid("927763D9-E37F-43D8-9B8D-AE6C1F51CD06");
        public static readonly Guid DocumentPostedDate = new Guid("51698184-AB36-4244-9E03-E2CC024F57B0");
        public static readonly Guid DocumentType = new Guid("FA846E2F-A956-4A7E-A74C-636E54D07786");
        public static readonly Guid DocumentSenderOrganization = new Guid("E758238D-1506-4476-A6C9-83E7C6B3340A");
        public static readonly Guid DocumentRecipientOrganization = new Guid("B1EDD408-B8C6-4507-A1F5-2EE674D28772");
        /// <summary>
        /// This literal and the next are lowercase; each compares equal to the uppercase spelling
        /// of the same text.
        /// </summary>
        public static readonly Guid DocumentCostCenters = new Guid("beb82180-1361-4b96-8f2a-9d19e6f0e0fe");
        public static readonly Guid DocumentIncomingNumber = new Guid("5f72a6c0-c6de-4122-a125-df5978901921");
        public static readonly Guid DocumentAttachments = new Guid("4A10DEB9-009B-49BE-88A3-15E96CC9B257");
        public static readonly Guid DocumentSLADefinition = new Guid("CC69ED27-8D4D-4897-92C9-DFB02EC8DE7E");
        public static readonly Guid DocumentDepartment = new Guid("E3D68B2C-D18B-4B9F-8392-15A8D152BBC3");
        public static readonly Guid DocumentPositionNo = new Guid("2DC9B60F-4F8C-4F6B-8483-C29EF458763A");
        public static readonly Guid DocumentSubPositionNo = new Guid("D60F7960-BAC7-4BB8-9DA2-1750869781D3");
        public static readonly Guid DocumentOrganizationalStructure = new Guid("28014FCD-FA7B-4B55-8B09-EAA5357ED6D2");
        public static readonly Guid DocumentLocationStructure = new Guid("4AF6C744-1C62-4B9E-B347-C49A264C3A9C");
        public static readonly Guid DocumentStatus = new Guid("006ECD5C-C77B-4FF3-BD0E-EF2A4705EFEA");
        public static readonly Guid DocumentParentDocument = new Guid("D4C4B97E-A872-45FE-995F-A8FACE0AECFE");
        public static readonly Guid DocumentValidFrom = new Guid("4BC67DE3-772B-4E23-8B57-DB2237ABBA2C");
        public static readonly Guid DocumentValidTo = new Guid("78C42145-BA13-42E5-9DDB-9AA186AEC992");
        public static readonly Guid DocumentValidTo2 = new Guid("24CFB723-4A3D-450F-972A-184BAADD7DBA");
        public static readonly Guid DocumentValidTo3 = new Guid("E089FE3C-D25A-4E85-9224-07EA2C18FC4C");
        public static readonly Guid DocumentValidTo4 = new Guid("4E9571E3-85B1-473D-9631-DAF320AB6848");
        public static readonly Guid DocumentInValid = new Guid("2DDA6416-657B-4CDA-9594-C561054493E0");
        public static readonly Guid DocumentDateOfSignature = new Guid("F4A392EF-9D98-4714-BB40-7C932496A084");
        public static readonly Guid DocumentPlaceOfSignature = new Guid("36309D07-2F05-4E64-81AE-DCAE2E749B66");
        public static readonly Guid DocumentContractingOrganization = new Guid("C996A63A-90D0-4B87-B41E-6275DADCE1F9");
        public static readonly Guid DocumentContractingOrganizationContact = new Guid("0CF66377-20B9-4976-8BD5-4E62D1862FB2");
        public static readonly Guid DocumentContractorOrganization = new Guid("8593B63A-ADF9-4A0D-A1F3-79D9E277A267");
        public static readonly Guid DocumentContractorOrganizationContact = new Guid("1D36805F-00B9-4187-BB9D-EA4C42D9BE62");
        public static readonly Guid DocumentProcessingActivities = new Guid("7A19F923-FCCD-4AA8-8418-62DAD194E539");
        public static readonly Guid DocumentSubject = new Guid("1B63D6D1-A473-491A-9686-18C1C1C401E9");
        /// <summary>
        /// Net and gross value are separate codes, as with the Asset purchase codes; this class
        /// keeps and checks no relation between what they identify.
        /// </summary>
        public static readonly Guid DocumentNetValue = new Guid("783D8D53-84C8-4BB9-A61B-68136916D978");
        public static readonly Guid DocumentGrossValue = new Guid("15121425-D510-42C8-909C-D145C9A4E5BF");
        public static readonly Guid DocumentPersons = new Guid("A820CADE-61CF-4C52-A507-13C8877244E4");
        public static readonly Guid DocumentContractType = new Guid("34784012-A804-4C3C-8CF2-769C707610F4");
        /// <summary>
        /// The name has a lowercase c after Document. C# names are case-sensitive, and so is
        /// reflection's default member lookup, so the field must be referenced exactly as written.
        /// </summary>
        public static readonly Guid DocumentcontractKind = new Guid("8699C19E-BC0C-4B64-BB01-48C0E7DFAC9B");
        public static readonly Guid DocumentContractInfoExpiry = new Guid("CB146611-6C46-42A3-817E-A9D36FFA06F2");
        public static readonly Guid DocumentContractInfoChange = new Guid("AC1D3D85-A909-4A39-89B3-4CC6CDB6954B");
        public static readonly Guid DocumentContractInfoWithdrawal = new Guid("2180F666-7A2B-4959-BF53-91A9B1D886EB");
        public static readonly Guid DocumentContractInfoTermination = new Guid("A4FE991E-22A2-4635-A488-4E402CC0AC5C");
        public static readonly Guid DocumentContractInfoCoFinancing = new Guid("DB242210-F344-4559-B1DD-E22EED42FD25");
        public static readonly Guid DocumentContractInfoTerminationWithConsent = new Guid("50A6E1ED-4B5C-4E23-9887-7FE2A6DAD9FF");
        public static readonly Guid DocumentColor = new Guid("0F9B4431-20B3-48DC-983C-52C79353A546");
        public static readonly Guid DocumentPhoneNumber = new Guid("34A0CF19-5AC6-46E5-A7E4-BE8977455035");
        public static readonly Guid DocumentBarcode = new Guid("2D374372-8683-48CB-9B63-48077069415E");
        public static readonly Guid DocumentReferenceNumber = new Guid("D2FDB80C-00F0-4966-8F51-589076C0E9F4");
        public static readonly Guid DocumentAssets = new Guid("155548B9-A634-4567-AFBA-7CEBE59AA6A8");
        /// <summary>
        /// CostCenter group: 13 fields. The four Contract value codes cover net and gross by
        /// agreement and by final protocol; each is its own literal, and none is derived from
        /// another.
        /// </summary>
        public static readonly Guid CostCenterName = new Guid("8957FF49-7288-4E6E-BFD4-8A3EDF6D8877");
        public static readonly Guid CostCenterNumber = new Guid("9E727A48-A5FD-40F8-BD32-CC167F185146");
        public static readonly Guid CostCenterSubNumber = new Guid("5B94453B-80DE-42C4-964E-5DE94B500900");
        public static readonly Guid CostCenterInvestmentStartDate = new Guid("9E128B34-01F1-4F10-9C52-5ADE50379F88");
        public static readonly Guid CostCenterInvestmentCompletionDate = new Guid("72922002-2E5E-4333-A92C-5779BA25EB24");
        public static readonly Guid CostCenterInvestmentWarrantyPeriodDate = new Guid("4198C831-605D-462D-85AF-50D4D9E50D53");
        public static readonly Guid CostCenterInvestmentWarrantyPeriodType = new Guid("6E0FAC18-C548-41C1-B8F2-40CEFFE67A2C");
        public static readonly Guid CostCenterContractNetValueByAgreement = new Guid("8E405D8F-A614-4745-8045-23AD3B23926E");
        public static readonly Guid CostCenterContractGrossValueByAgreement = new Guid("1AC62383-8B1E-4007-9D51-A2FCC9082548");
        public static readonly Guid CostCenterContractNetValueByFinalProtocol = new Guid("E1752BE2-213C-4657-91C4-410BCD3F2BAB");
        public static readonly Guid CostCenterContractGrossValueByFinalProtocol = new Guid("9398381A-0C50-4F69-AE51-9AB335A3CD67");
        public static readonly Guid CostCenterDescription = new Guid("806FF545-1203-4BDC-AD0D-556617E2354B");
        public static readonly Guid CostCenterAttachments = new Guid("4C718295-0AEF-4546-9470-F7F3621126FE");
        /// <summary>
        /// Organization group: 19 fields up to OrganizationAddressCounty, the first four written in
        /// lowercase. The ten OrganizationPerson fields at the end of the class also begin with
        /// Organization. Groups exist only as name prefixes, not as nested types, so a filter on
        /// the text Organization, for example over reflected field names, would pull those ten in
        /// as well.
        /// </summary>
        public static readonly Guid OrganizationName = new Guid("11a62eb3-4d6d-4568-a772-ba973c952adf");
        public static readonly Guid OrganizationDescription = new Guid("a2eca21d-8f6e-47db-bf2a-a7ec335bd4f4");
        public static readonly Guid OrganizationCode = new Guid("ad9306c6-9981-4de1-985c-24866ba58ff1");
        public static readonly Guid OrganizationNIP = new Guid("3e74c930-ef70-43e7-b779-66985e3c1825");
        public static readonly Guid OrganizationKRS = new Guid("ADD8D204-7B03-4850-9BA5-006E423D403B");
        public static readonly Guid OrganizationREGON = new Guid("3E3D7DAD-998F-402E-BE58-E08A1432A26E");
        public static readonly Guid OrganizationAddressCity = new Guid("67137416-65C9-4269-85B4-D1C990F58C76");
        public static readonly Guid OrganizationAddressZipCode = new Guid("9B89C7D1-2E49-4A34-B6EC-227435267B27");
        public static readonly Guid OrganizationAddressStreet = new Guid("DEAA6D4F-5FB5-45F2-A46B-406241073651");
        public static readonly Guid OrganizationSLAContracts = new Guid("5E9DB283-6909-4B87-945A-2EDE234F2D3C");
        public static readonly Guid OrganizationNationalIdNumber = new Guid("70A2D523-9993-4AE1-88EA-E8C3FD94FCB1");
        public static readonly Guid OrganizationDisabled = new Guid("DCE0684C-B2AA-4FC9-A1A9-BC19134F228C");
        public static readonly Guid OrganizationContacts = new Guid("787E0968-0D44-47B8-B658-9274A0164B65");
        public static readonly Guid OrganizationExternalKey = new Guid("A1D51782-CB91-4433-870A-0E796CE9B744");
        public static readonly Guid OrganizationAddressPropertyNumber = new Guid("C20590A3-F067-40E3-81EC-C1B6196AFBEC");
        public static readonly Guid OrganizationAddressApartmentNumber = new Guid("9D9C8DAD-EECE-4821-9240-4FBF061F626A");
        public static readonly Guid OrganizationAddressProvince = new Guid("D07C56CA-92CF-4824-836C-B97FEB858A85");
        public static readonly Guid OrganizationAddressCommune = new Guid("00453043-E8C8-4EA3-A5E4-D3309F4D9161");
        public static readonly Guid OrganizationAddressCounty = new Guid("2D680ACB-2266-4442-A40B-3C2B25E323B1");
        /// <summary>
        /// CI group: 21 fields. Twelve start with CI only, and the nine from CIRelationMapper
        /// onward start with CIRelation, so a prefix test on CI takes both sets.
        /// </summary>
        public static readonly Guid CIName = new Guid("1FEC0CBB-511A-4DCA-B10B-B42F8E3BAD72");
        public static readonly Guid CIAsset = new Guid("64BEAD70-545D-4C50-B3D1-2D7AFD040FEF");
        public static readonly Guid CIPerson = new Guid("405102E2-79D0-4E17-8542-53500CB92AE7");
        public static readonly Guid CIDocument = new Guid("C79DB31D-EC60-444F-AD31-CB2A040E0171");
        public static readonly Guid CIOrganization = new Guid("56A5327A-1359-40D9-9E34-756879509A61");
        public static readonly Guid CIOrganizationalStructure = new Guid("16AD5E08-23F0-4E3B-BF83-5FAA2E4E89FA");
        public static readonly Guid CIType = new Guid("6A7B8F79-8E0C-40E6-8608-65CD44DB8F26");
        public static readonly Guid CIDescription = new Guid("9CCA2045-2360-47BF-92A0-14BD5FDDDA8B");
        public static readonly Guid CILocationStructure = new Guid("C661BFAD-DC8A-4648-B3AC-808A97946356");
        /// <summary>
        /// Lowercase, like the next literal; both equal their uppercase spellings.
        /// </summary>
        public static readonly Guid CIDisabled = new Guid("f90576a9-a270-49fc-9941-143e47f944fc");
        public static readonly Guid CIDeploymentDate = new Guid("5169b453-9aa8-4d04-aca0-24c1efbe81cc");
        public static readonly Guid CIUserGroup = new Guid("EA8E9725-8BD1-42D1-9FC1-B0D8B75B616B");
        public static readonly Guid CIRelationMapper = new Guid("53CED80B-53DF-456D-A089-C2A550C13DB6");
        public static readonly Guid CIRelationAccessGrantingDate = new Guid("B72BB0C3-FE6A-488C-8DCA-B8B60BB9E973");
        public static readonly Guid CIRelationAccessExpirationDate = new Guid("4EAA1C18-3999-4C9D-9C29-2421970CE91E");
        public static readonly Guid CIRelationAccessPermissionsActionType = new Guid("4F149051-5DF7-4D08-9BCE-1EC36F8BC902");
        public static readonly Guid CIRelationOrganizationalStructure = new Guid("6C0A24A6-FF1F-43B9-BA13-AB24A6138482");
        public static readonly Guid CIRelationLocationStructure = new Guid("68C591FD-8D14-435D-BA99-14279794C736");
        /// <summary>
        /// CIRelationParent and CIRelationChild differ from each other and from IssueParentIssue
        /// and IssueChildIssue in the Issue group; parent and child codes are not shared between
        /// these groups.
        /// </summary>
        public static readonly Guid CIRelationParent = new Guid("FEEECD66-335B-4403-A681-074EC34ED859");
        public static readonly Guid CIRelationChild = new Guid("3B5EF2F9-E094-4CA4-A70C-C22A330655FB");
        /// <summary>
        /// CIRelationType is a different value from CIType declared above, so a relation's type
        /// code and an item's type code never compare equal.
        /// </summary>
        public static readonly Guid CIRelationType = new Guid("E28E5108-4B13-4664-A9E3-4E1E47BCEF29");
        /// <summary>
        /// Contact group: 13 fields. City, street and zip code codes exist here, in the
        /// Organization group and in the LocationStructure group, with three unequal values per
        /// item, so reading an address needs the set that belongs to the entity at hand.
        /// </summary>
        public static readonly Guid ContactName = new Guid("A257AF0C-CD12-47D4-8AD9-C5EDC8B5DEAE");
        public static readonly Guid ContactEmailAddress = new Guid("DF1DC80C-31CD-489C-85D1-B15D402EF229");
        public static readonly Guid ContactMobilePhone = new Guid("9C26E63F-8B01-415E-8B37-B0B2EB3DA6C4");
        public static readonly Guid ContactStationaryPhone = new Guid("BE464060-8605-4295-B8CA-77708C4B1DD2");
        public static readonly Guid ContactAddressCity = new Guid("7C62A715-5861-4AA0-BB9F-877D57F87460");
        public static readonly Guid ContactAddressStreet = new Guid("ABB4B818-2D7E-41FB-8873-086C7FC27932");
        public static readonly Guid ContactAddressZipCode = new Guid("371FCA87-9735-475B-B86A-3BE7AA512A04");
        public static readonly Guid ContactAddressProvince = new Guid("A6A6A310-E5FA-4898-B042-36734655E7F6");
        public static readonly Guid ContactAddressCountry = new Guid("F5EE3286-5AE8-47B2-B79F-C0CDCCE69980");
        public static readonly Guid ContactDescription = new Guid("58B01845-456C-4C15-A7AC-ACD58E5DA38B");
        /// <summary>
        /// Lowercase literal; it parses to the same value as its uppercase spelling.
        /// </summary>
        public static readonly Guid ContactFaxNumber = new Guid("dec35500-22e4-40b4-9cac-d62e42bb8222");
        public static readonly Guid ContactWWWAddress = new Guid("087A479C-B1CB-4173-B12B-A38E823F0074");
        public static readonly Guid ContactExternalKey = new Guid("55D5607F-C0FB-4FFC-BB2F-34A10964C4DD");
        /// <summary>
        /// Person group: 15 fields up to PersonLanguage. First and last name are two codes; the
        /// class holds no combined name code.
        /// </summary>
        public static readonly Guid PersonFirstName = new Guid("71F605EF-5B1C-4DE1-BF0E-68DD3522D0DF");
        public static readonly Guid PersonLastName = new Guid("837AAD78-487D-4625-AD41-C32F01DAA690");
        public static readonly Guid PersonEmploymentEndDate = new Guid("F508EC05-7FE0-406C-8D4A-FC3D6B49F856");
        public static readonly Guid PersonDeputies = new Guid("643F07B7-0080-4C54-A7D3-4D895E411473");
        public static readonly Guid PersonContacts = new Guid("29EB847F-089A-4058-996E-9FBC823341AC");
        public static readonly Guid PersonIdentificationNumber = new Guid("9540F4C1-9B46-4B84-B05C-C05D16966730");
        /// <summary>
        /// PersonNationalIdNumber differs from OrganizationNationalIdNumber, and
        /// PersonIdentificationNumber differs from LocationStructureIdentificationNumber; these
        /// matching suffixes do not share a value.
        /// </summary>
        public static readonly Guid PersonNationalIdNumber = new Guid("D04D8B11-D0C3-4F82-9355-915255148873");
        /// <summary>
        /// Lowercase, as is the next literal; case has no effect on equality.
        /// </summary>
        public static readonly Guid PersonEmploymentStartDate = new Guid("e2b2e442-ac54-4720-8cb8-3ed70404d5ae");
        public static readonly Guid PersonNotes = new Guid("495326e9-0737-4fa2-bbbd-8f23427ec13b");
        public static readonly Guid PersonIsVIP = new Guid("D62F0AF1-2580-4F41-B97E-4B2DEED43F85");
        public static readonly Guid PersonExternalKey = new Guid("6AF9CF07-D089-44AA-83E3-2750817B80F7");
        public static readonly Guid PersonPhoto = new Guid("4489A027-E496-4A6A-8136-ABF5648A71C3");
        public static readonly Guid PersonUserLogin = new Guid("4B85965D-2017-45BE-A133-DBA8F0C8513D");
        /// <summary>
        /// Belongs to the Person group despite containing OrganizationPerson. A test with Contains
        /// rather than StartsWith on field names would catch it together with the
        /// OrganizationPerson group.
        /// </summary>
        public static readonly Guid PersonOrganizationPerson = new Guid("EDDE8114-818E-4D1E-833F-88622113E6B2");
        public static readonly Guid PersonLanguage = new Guid("200884A9-E105-4EE2-8561-5C777391A6A2");
        /// <summary>
        /// Agent group: 40 fields up to AgentDomainController, none yielded by
        /// GetInlineAttributeCodes. Endings such as Time, Date or InMegabytes are only part of the
        /// names: a code carries no type, unit or format, and nothing here checks or converts a
        /// value by them.
        /// </summary>
        public static readonly Guid AgentLastRebootTime = new Guid("4A3AC2D1-475F-48FF-93D8-095512D28936");
        public static readonly Guid AgentFirstCheckInTime = new Guid("6645B910-24D2-4CF9-BAB5-6328AB2175DD");
        public static readonly Guid AgentLastCheckInTime = new Guid("83799BCA-0BD9-4164-B0FC-E939ECEA5A85");
        public static readonly Guid AgentAgentVersion = new Guid("BE676951-74E5-433A-97D8-BEBA22209563");
        public static readonly Guid AgentName = new Guid("E72A1DCD-63CC-45BE-9620-EA6B5AEAABF9");
        public static readonly Guid AgentNetworkName = new Guid("F3AD7365-0DF8-452D-A10D-C9B7BCED1795");
        public static readonly Guid AgentServiceTag = new Guid("2799CAE3-AC23-437D-AFD8-2596FB0BD4AE");
        public static readonly Guid AgentMotherBoardManufacturer = new Guid("11A14B42-E421-443D-9A49-68A760FF8F6A");
        public static readonly Guid AgentMotherBoardModel = new Guid("7A66D119-D2D1-4371-8338-93677432CE10");
        public static readonly Guid AgentMotherBoardVersion = new Guid("A28676D6-EF10-4806-B39D-D5226A11199F");
        public static readonly Guid AgentMotherBoardSerialNumber = new Guid("21A8F91F-EC6C-46F1-9060-435D854A7E2B");
        public static readonly Guid AgentCpuModel = new Guid("E0D64F8B-1929-47A6-BE30-6EC8C3D1A758");
        public static readonly Guid AgentHddSerialNumber = new Guid("BBDE135C-520D-4C80-8606-33007C9D4919");
        public static readonly Guid AgentMemorySizeInMegabytes = new Guid("34018E48-CE6D-4850-AD12-8E11DB920A9A");
        public static readonly Guid AgentInstallationId = new Guid("B1449F06-AE17-4407-94B8-5BF35F44F59B");
        public static readonly Guid AgentLastIP = new Guid("A5C37274-C048-4AF7-8EDB-F5B70E11C41F");
        public static readonly Guid AgentConnectionGatewayIP = new Guid("A1C1A427-7853-4325-B144-E8ED0DF78C7B");
        /// <summary>
        /// AgentDNSServer1 and AgentDNSServer2 are two unrelated literals; the digit orders
        /// nothing.
        /// </summary>
        public static readonly Guid AgentDNSServer1 = new Guid("58AFDFC4-8550-406C-8EAC-411A27399CF9");
        public static readonly Guid AgentDNSServer2 = new Guid("F9D0EDFF-E2DB-460E-A6A5-42C6B72EEA0C");
        public static readonly Guid AgentDHCPServer = new Guid("36703556-871A-4659-B062-44F1E4840AEB");
        public static readonly Guid AgentMacAddress = new Guid("ADB262FD-5617-43BD-BDE1-B45D90145B08");
        public static readonly Guid AgentModel = new Guid("5DED1558-E9AC-4D21-B583-523133092E70");
        public static readonly Guid AgentVendor = new Guid("8C1EF550-CA56-49D0-82C6-C56847339A75");
        public static readonly Guid AgentIMEINo = new Guid("B4C28428-83CF-40AD-9C53-1C6809AA981E");
        public static readonly Guid AgentSerialNo = new Guid("237AEF71-1F95-48D3-939C-4C19A4BE9E2E");
        public static readonly Guid AgentOperatingSystem = new Guid("7E86B6D9-50B4-412D-849E-AC45873EB6B3");
        public static readonly Guid AgentOperatingSystemVersion = new Guid("DE10997C-5215-44A4-BD7B-A0D04E204D8C");
        public static readonly Guid AgentOperatingSystemBuildVersion = new Guid("C430B674-259B-4648-B37A-7F884DFC7C6B");
        public static readonly Guid AgentLoggedUser = new Guid("F4CB05D6-1153-48DE-AD96-17B449FDACE8");
        public static readonly Guid AgentLastLoggedUserLogin = new Guid("72423CB0-D3F5-4D0D-A8C5-2CC3BE9B5CE9");
        public static readonly Guid AgentTeamViewerId = new Guid("715E850C-020E-487C-8F9C-1645C50D4FC3");
        /// <summary>
        /// AgentDomainControllerName and AgentDomainController further down are separate values.
        /// </summary>
        public static readonly Guid AgentDomainControllerName = new Guid("4C0F1358-2F1E-4FB1-9FCD-41B58F810841");
        public static readonly Guid AgentWarrantyExpired = new Guid("2E0F85BF-71C1-4E7B-8B3C-39AB06B3EF93");
        /// <summary>
        /// This literal and the next four are lowercase, and each still equals its uppercase
        /// spelling.
        /// </summary>
        public static readonly Guid AgentHddType = new Guid("643f89f6-eb4a-4eb6-886f-52f060cae497");
        public static readonly Guid AgentMemoryMaxSize = new Guid("4b759b16-db05-4ea8-a23f-a0d90a7801ee");
        public static readonly Guid AgentMemorySlotsNumber = new Guid("63da473e-48b0-4a25-b673-fd7e1d06455b");
        public static readonly Guid AgentChassisType = new Guid("16a34479-a116-4aed-bbde-c787cdae5530");
        public static readonly Guid AgentChassisSerialNumber = new Guid("5c9f9d06-ec47-4b0d-9696-ab56f052fb47");
        public static readonly Guid AgentUsedBy = new Guid("AB71FF32-D6B2-41DB-887F-C681FE30E3F9");
        public static readonly Guid AgentDomainController = new Guid("1839AABA-1ED3-4A2C-9B0C-C1339C452C74");
        /// <summary>
        /// KnowledgeBasePost group: five codes. They differ from IssueKnowledgeBasePost and
        /// IssueKnowledgeBaseArticleList, which belong to the Issue group.
        /// </summary>
        public static readonly Guid KnowledgeBasePostPublishDate = new Guid("9EFBAB7D-CA27-4610-BB24-56B3053DFC45");
        public static readonly Guid KnowledgeBasePostExpirationDate = new Guid("039474F4-DD5D-4DA0-8A47-E6667A4D45BF");
        public static readonly Guid KnowledgeBasePostLastReviewDate = new Guid("1935C983-DDFA-4F3F-A42F-DF110C4F975D");
        public static readonly Guid KnowledgeBasePostNextReviewDate = new Guid("334F3E55-5E44-478F-A49A-D6F773819294");
        public static readonly Guid KnowledgeBasePostUpdatedDate = new Guid("AD29AD1F-41EB-489A-8953-DB011251723A");
        /// <summary>
        /// LocationStructure group: 11 fields. LocationStructureManagedBy,
        /// LocationStructureManagedByUserGroup and AssetManagedBy are three unequal values.
        /// </summary>
        public static readonly Guid LocationStructureName = new Guid("0D5EDDCB-A22C-40EC-A9F9-DC821F48A275");
        public static readonly Guid LocationStructureDescription = new Guid("839747CB-F85B-448F-86BE-83F1DBC20AE4");
        public static readonly Guid LocationStructureManagedBy = new Guid("775F6D17-B345-486E-B633-A7666B79B95C");
        public static readonly Guid LocationStructureManagedByUserGroup = new Guid("FA18CD3A-9447-41C0-B270-FD987B27C496");
        public static readonly Guid LocationStructureAddressCity = new Guid("A1659BC8-96BF-4F41-890A-0C170CECD75D");
        public static readonly Guid LocationStructureAddressStreet = new Guid("A0ABAFAD-1AE1-40E0-B53D-5F4EB8C01B25");
        public static readonly Guid LocationStructureAddressZipCode = new Guid("E2E8AF8E-C8E8-4C3B-BC66-D289D54BA75A");
        public static readonly Guid LocationStructureAddressPhoneNumbers = new Guid("F8C242E8-43AD-4636-AF53-9C4C2A1C46A6");
        public static readonly Guid LocationStructureType = new Guid("7C4B8AC8-8BF2-49CA-A438-7357C24F6AA8");
        public static readonly Guid LocationStructureTerritorialCode = new Guid("DE7B590A-D71E-4BB3-BB35-20800FB34A50");
        public static readonly Guid LocationStructureIdentificationNumber = new Guid("59640C4D-19BB-4278-8DA8-2DC576F36A9D");
        /// <summary>
        /// Product group: 11 fields. ProductNetPrice, ProductGrossPrice and ProductVATRate are
        /// independent codes. ProductVendor and ProductModel differ from the Asset and Agent vendor
        /// and model codes and from LicenseInventoryVendor.
        /// </summary>
        public static readonly Guid ProductType = new Guid("A3E3BAF0-6DB2-4C03-810F-FDE38CBF725A");
        public static readonly Guid ProductIdentifier = new Guid("71E17683-5508-4065-B0AE-E056C00B7F04");
        public static readonly Guid ProductStatus = new Guid("3E6D18F2-7542-4304-879C-B3EF42E16642");
        public static readonly Guid ProductImage = new Guid("B8B2EBA9-79EE-495D-9327-1376CDD6D5C0");
        public static readonly Guid ProductNetPrice = new Guid("BAE3ABD4-79A5-4342-8102-CFABEB7542AA");
        public static readonly Guid ProductGrossPrice = new Guid("57EAF1AA-5FA9-4DD9-A4C1-C5B072434A1F");
        public static readonly Guid ProductVATRate = new Guid("3480A414-9B8D-4E2D-80B6-F0BE2E90D262");
        public static readonly Guid ProductVendor = new Guid("5A8836E2-78D0-4CD7-B59F-A50B9E9FD83A");
        public static readonly Guid ProductModel = new Guid("DBF90C43-E3CD-4C68-B132-486309C847DD");
        public static readonly Guid ProductUnit = new Guid("4D9264A7-E8D5-424B-A246-5B2B8EC9596E");
        public static readonly Guid ProductTaskTemplate = new Guid("F50324F3-23A3-4620-BCBD-5B6D67E13F5B");
        /// <summary>
        /// LicenseInventory group: 22 fields. SerialNo, InventoryNo, Vendor, ExpiryDate,
        /// SupportDate, PurchaseDate, PurchaseVAT and DistributorOrganization repeat Asset suffixes
        /// with different literals, so a license code never matches the Asset code it echoes.
        /// </summary>
        public static readonly Guid LicenseInventoryName = new Guid("AE8F1B09-B67E-4D49-BDFF-1782E252220D");
        public static readonly Guid LicenseInventoryLicenseType = new Guid("8A5E621A-0186-47E9-9917-AD540FACD333");
        public static readonly Guid LicenseInventoryLicenseKind = new Guid("05810075-F33C-4E37-922F-0BFE7E5C5799");
        public static readonly Guid LicenseInventorySoftwareProduct = new Guid("AF1C3EDC-C84C-4D28-9E34-E07C74FE590B");
        public static readonly Guid LicenseInventoryOrganization = new Guid("81C2171D-F7E1-4E9E-944E-4E3A2AFA51CD");
        public static readonly Guid LicenseInventoryOrganizationalStructure = new Guid("2354EC37-01FF-4ECD-89C4-8C354729C2A7");
        public static readonly Guid LicenseInventoryLocationStructure = new Guid("E46BACEB-02D3-404D-9D3E-6B571F506645");
        public static readonly Guid LicenseInventoryLocation = new Guid("78F4B38A-4F18-4A59-850D-8B54C9DFC129");
        public static readonly Guid LicenseInventorySerialNo = new Guid("E20133DF-0EB3-48CF-A4E8-D24CCD8BDD98");
        public static readonly Guid LicenseInventoryInventoryNo = new Guid("604D5C03-36F9-4A1E-AFF7-C943366DE3AF");
        public static readonly Guid LicenseInventoryVendor = new Guid("91CC179F-9836-4A9B-B219-01F98BE5C1D6");
        public static readonly Guid LicenseInventoryDistributorOrganization = new Guid("9994A4B3-CC49-4D37-AB11-FF3024279B60");
        public static readonly Guid LicenseInventoryExpiryDate = new Guid("657A04A3-4C84-4939-8BCB-85FE856DA4B9");
        public static readonly Guid LicenseInventorySupportDate = new Guid("AA252E77-650A-4A87-89FC-4D0A65E58185");
        public static readonly Guid LicenseInventoryPurchaseDate = new Guid("9C8E8897-5913-4318-BB74-5A0C89D40C47");
        public static readonly Guid LicenseInventoryInvoiceNo = new Guid("2519CD2A-2699-46CB-9252-AE51C388A4CC");
        public static readonly Guid LicenseInventoryNetUnitPrice = new Guid("A925C376-DD49-4027-AFF9-68AC324C8F52");
        public static readonly Guid LicenseInventoryPurchaseVAT = new Guid("8D7BC524-9D55-4B1C-8440-7551519869BC");
        public static readonly Guid LicenseInventoryGrossUnitPrice = new Guid("38C87B94-7696-482E-837E-5991C351E41E");
        /// <summary>
        /// Quantity per users and quantity per computers are two codes; the class neither sums nor
        /// compares them.
        /// </summary>
        public static readonly Guid LicenseInventoryQuantityPerUsers = new Guid("34B98FB9-AE50-4FBE-A3E2-D59FFBAE1C26");
        public static readonly Guid LicenseInventoryQuantityPerComputers = new Guid("5A4D4501-939D-4800-AD76-4264959454F2");
        public static readonly Guid LicenseInventoryDescription = new Guid("75320107-272D-4D0F-AE74-C387060B5FAF");
        /// <summary>
        /// OrganizationPerson group: the last ten fields. Those whose suffix also appears under
        /// IssueReporter, IssueAuthor or Asset carry different literals from those codes; for
        /// example, OrganizationPersonLocationStructure differs from
        /// IssueReporterLocationStructure.
        /// </summary>
        public static readonly Guid OrganizationPersonOrganizationalStructure = new Guid("AB692961-0C05-4D5E-B041-A65511EC9E32");
        public static readonly Guid OrganizationPersonJobtitle = new Guid("E24B0CAC-F09D-4BCA-BE7D-55217EA1DA7D");
        public static readonly Guid OrganizationPersonDepartment = new Guid("568F008A-257F-4A81-972D-BBCD460BCF53");
        public static readonly Guid OrganizationPersonManager = new Guid("88875A93-437A-413A-BBE3-AC1078615F13");
        public static readonly Guid OrganizationPersonLocation = new Guid("562342C1-529D-4EE2-9C61-C408D313395C");
        public static readonly Guid OrganizationPersonLocationStructure = new Guid("E5913EBA-2AAE-4965-8D4F-09CFF6FD49B3");
        public static readonly Guid OrganizationPersonCompany = new Guid("2C079CCD-6598-4D64-89D8-0FD78A528ECE");
        public static readonly Guid OrganizationPersonCostCenter = new Guid("FF200F5A-7A13-47BD-B7AA-08C746C1B71E");
        public static readonly Guid OrganizationPersonManagerGroup = new Guid("AEA897D0-32DA-4601-85E2-9772C60EE542");
        /// <summary>
        /// Last field. No initializer reads another field, so declaration order affects only the
        /// order of parsing, and a new code can go anywhere in the list. A new code reaches
        /// GetInlineAttributeCodes only through an added yield.
        /// </summary>
        public static readonly Guid OrganizationPersonCountry = new Guid("6A6E9482-C024-466C-BD22-B013B5EF3118");
        
    }


}
