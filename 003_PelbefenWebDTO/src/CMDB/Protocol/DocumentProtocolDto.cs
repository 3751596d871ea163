/*
 * Describes one document with sender, recipient, number, type, dates and up to four expiry dates,
 * on top of every person field inherited from BasePersonProtocolDto. The four NotNull properties
 * turn each nullable expiry date into a plain DateTime, using DateTime.MinValue for null, so
 * callers can sort or compare without null checks. GetExample fills a sample with only the first
 * expiry date set.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class DocumentProtocolDto : BasePersonProtocolDto
    {
        public DocumentProtocolDto()
        {
        }

        /// <summary>
        /// Same name and type as the inherited AttributeValues, so it hides the base property: the
        /// two are separate storage, and code holding this object as BasePersonProtocolDto reads
        /// the base list, which GetExample leaves null.
        /// </summary>
        public List<AttributeProtocolDto>? AttributeValues { set; get; }
        /// <summary>
        /// Sender and recipient exist both as plain names and as organization names; the example
        /// gives both pairs the same text, but nothing ties them together.
        /// </summary>
        public string? SenderName { get; set; }
        public string? RecipientName { get; set; }
        public string? Number { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Writing, posting and receipt dates are independent; the example has posting one day
        /// after writing and receipt one day after that, but no order is enforced.
        /// </summary>
        public DateTime? DateOfWriting { get; set; }
        public DateTime? ReceivedDate { get; set; }
        public DateTime? PostedDate { get; set; }
        public string? DocumentTypeName { get; set; }
        public string? SenderOrganizationName { get; set; }
        public string? RecipientOrganizationName { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public DateTime? ValidTo2 { get; set; }
        public DateTime? ValidTo3 { get; set; }
        public DateTime? ValidTo4 { get; set; }

        /// <summary>
        /// Falls back to DateTime.MinValue when ValidTo is null, so a missing date sorts before
        /// every real date and compares as already past; when ValidTo is set, as in the example, it
        /// is returned unchanged.
        /// </summary>
        public DateTime ValidToNotNull
        {
            get
            {
                if (ValidTo.HasValue)
                {
                    return ValidTo.Value;
                }
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Same fallback for ValidTo2; it is null in the example, so this returns DateTime.MinValue
        /// there.
        /// </summary>
        public DateTime ValidTo2NotNull
        {
            get
            {
                if (ValidTo2.HasValue)
                {
                    return ValidTo2.Value;
                }
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Same fallback for ValidTo3.
        /// </summary>
        public DateTime ValidTo3NotNull
        {
            get
            {
                if (ValidTo3.HasValue)
                {
                    return ValidTo3.Value;
                }
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Same fallback for ValidTo4.
        /// </summary>
        public DateTime ValidTo4NotNull
        {
            get
            {
                if (ValidTo4.HasValue)
                {
                    return ValidTo4.Value;
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Fills only some inherited person fields, leaving UserLogins, NationalIdNumber and the
        /// base AttributeValues null; Id comes from a fresh NewGuid on each call.
        /// </summary>
        public static DocumentProtocolDto GetExample()
        {
            return new DocumentProtocolDto
            {
                Id = Guid.NewGuid(),
                FirstName = "Michał",
                LastName = "Krawczyk",
                FullName = "Michał Krawczyk",
                EmailAddress = "michal.krawczyk@techcorp.example",
                OrganizationalStructureName = "Dział Rozwoju Oprogramowania",
                Department = "Software Development",
                JobTitle = "Kierownik Projektu",

                SenderName = "ERP Solutions Polska Sp. z o.o.",
                RecipientName = "TechCorp Sp. z o.o.",
                Number = "DOC-2025-014",
                Name = "Umowa serwisowa SLA – System ERP",
                Description = "Dokument określający warunki świadczenia usług wsparcia technicznego dla systemu ERP (SLA).",

                DocumentTypeName = "Umowa serwisowa",
                SenderOrganizationName = "ERP Solutions Polska Sp. z o.o.",
                RecipientOrganizationName = "TechCorp Sp. z o.o.",

                DateOfWriting = new DateTime(2025, 3, 1),
                ReceivedDate = new DateTime(2025, 3, 3),
                PostedDate = new DateTime(2025, 3, 2),

                ValidFrom = new DateTime(2025, 3, 1),
                ValidTo = new DateTime(2026, 3, 1),
                ValidTo2 = null,
                ValidTo3 = null,
                ValidTo4 = null,

                AttributeValues = new List<AttributeProtocolDto>
                    {
                        new AttributeProtocolDto { Name = "DocumentContractValue", Label = "Wartość umowy (netto)", Value = "150 000 PLN" },
                        new AttributeProtocolDto { Name = "DocumentCurrency", Label = "Waluta", Value = "PLN" },
                        new AttributeProtocolDto { Name = "DocumentSupportLevel", Label = "Poziom wsparcia", Value = "24/7 – priorytet krytyczny (1h reakcja)" },
                        new AttributeProtocolDto { Name = "DocumentRenewalOption", Label = "Opcja przedłużenia", Value = "Automatyczne przedłużenie o 12 miesięcy" }
                    }
            };
        }
    }
}
