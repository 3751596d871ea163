/*
 * Builds a compact document view model from its DTO, wrapping each attachment in a file view
 * model. It also derives display strings and a validity flag from the copied values. Dates render
 * as yyyy-MM-dd, or as a dash when absent. Validity is decided by the four expiry dates when any
 * of them is set, and otherwise by the InValid flag.
 */
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.Core.Document;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentMiniBlockVM
    {
        public Guid? Id { get; set; }
        public DocumentKind DocumentKind { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public DateTime? DateOfWriting { get; set; } // Дата на създаване
        public DateTime? ReceivedDate { get; set; } // Дата на входяне
        public DateTime? PostedDate { get; set; }
        public string SenderOrganizationName { get; set; }
        public string RecipientOrganizationName { get; set; }


        public DateTime? ValidTo { get; set; }
        public DateTime? ValidTo2 { get; set; }
        public DateTime? ValidTo3 { get; set; }
        public DateTime? ValidTo4 { get; set; }

        /// <summary>
        /// Consulted by IsValid only when no expiry date is set; true here makes the document not
        /// valid.
        /// </summary>
        public bool InValid { get; set; }

        public List<FileResourceVM> FileAttachments { get; set; }

        public DocumentMiniBlockVM() { }

        public DocumentMiniBlockVM(DocumentMiniBlockDto d)
        {
            this.Id = d.Id;
            this.DocumentKind = d.DocumentKind;
            this.Name = d.Name;
            this.Number = d.Number;
            this.DateOfWriting = d.DateOfWriting;
            this.ReceivedDate = d.ReceivedDate;
            this.PostedDate = d.PostedDate;
            this.SenderOrganizationName = d.SenderOrganizationName;
            this.RecipientOrganizationName = d.RecipientOrganizationName;
            this.ValidTo = d.ValidTo;
            this.ValidTo2 = d.ValidTo2;
            this.ValidTo3 = d.ValidTo3;
            this.ValidTo4 = d.ValidTo4;
            this.InValid = d.InValid;

            // The list is always created, so it is empty rather than null when the DTO carries no
            // attachments.
            this.FileAttachments = new List<FileResourceVM>();
            if (d.Attachments != null)
            {
                foreach (var b in d.Attachments)
                {
                    this.FileAttachments.Add(new FileResourceVM(b));
                }
            }

        }

        public string NumberOrName
        {
            get
            {
                if (!string.IsNullOrEmpty(Number)) return Number;
                if (!string.IsNullOrEmpty(Name)) return Name;
                return "";
            }
        }

        /// <summary>
        /// A null date shows as a dash instead of leaving the cell blank.
        /// </summary>
        public string DateOfWritingDisplay => DateOfWriting?.ToString("yyyy-MM-dd") ?? "-";
        public string ReceivedDateDisplay => ReceivedDate?.ToString("yyyy-MM-dd") ?? "-";
        public string PostedDateDisplay => PostedDate?.ToString("yyyy-MM-dd") ?? "-";

        public bool IsValid
        {
            get
            {
                // 1. Проверяваме дали има ЗАПОЛНЕНА дата
                // 2. Ако има дата → валидност зависи само от нея
                // 3. Ако НЯМА дата → но е попълнен InValid (true/false)
                // 4. Ако няма нито дата, нито InValid → валиден по подразбиране

                bool anyDateProvided = IsAnyValidDateFilled();

                // A filled date overrides the flag. For example, ValidTo set to yesterday with
                // InValid false gives false. With all dates unset, InValid true gives false and
                // InValid false gives true.
                if (anyDateProvided)
                    return IsValidByDate();

                // няма дата → проверка от InValid
                return !InValid;
            }
        }

        /// <summary>
        /// A value equal to default(DateTime) counts as unfilled, the same as null.
        /// </summary>
        private bool IsAnyValidDateFilled()
        {
            return (ValidTo != null && ValidTo != default(DateTime))
                || (ValidTo2 != null && ValidTo2 != default(DateTime))
                || (ValidTo3 != null && ValidTo3 != default(DateTime))
                || (ValidTo4 != null && ValidTo4 != default(DateTime));
        }

        /// <summary>
        /// Valid when at least one filled date is today or later. The comparison is against today's
        /// UTC date at midnight, so any time of day on today still passes. Example: if ValidTo is
        /// yesterday and ValidTo2 is today, the first test fails, the second passes, and the result
        /// is true.
        /// </summary>
        private bool IsValidByDate()
        {
            var now = DateTime.UtcNow.Date;

            return
                (ValidTo is not null && ValidTo != default(DateTime) && ValidTo >= now) ||
                (ValidTo2 is not null && ValidTo2 != default(DateTime) && ValidTo2 >= now) ||
                (ValidTo3 is not null && ValidTo3 != default(DateTime) && ValidTo3 >= now) ||
                (ValidTo4 is not null && ValidTo4 != default(DateTime) && ValidTo4 >= now);
        }


    }
}
