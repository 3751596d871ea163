/*
 * Converts a reservation DTO into a scheduler event, filling the event's start, end, title and
 * colour. The reserved object, either an asset or a configuration item, is also copied into the
 * generic Reservable fields together with its kind, so a view can show one reservable without
 * checking its type. The asset and configuration-item fields are copied as well, with missing ids
 * turned into Guid.Empty.
 */
using Kendo.Mvc.UI;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.Reservation
{
    public class ReservationVM : ISchedulerEvent
    {
        public ReservationVM()
        {
                
        }
        public ReservationVM(ReservationDto dto)
        {
            Id = dto.Id;
            ReporterName = dto.ReporterName;
            // Missing start or end dates become DateTime.MinValue, because the event fields are
            // non-nullable.
            Start = dto.StartDate.GetValueOrDefault();
            End = dto.EndDate.GetValueOrDefault();
            Color = dto.Color;
            Title = dto.Title;
            StatusCode = dto.StatusCode;
            // When the DTO carries both an asset id and a configuration-item id, the asset wins.
            if (dto.ReservedAssetId.HasValue)
            {
                ReservableId = dto.ReservedAssetId.Value;
                ReservableName = dto.ReservedAssetName;
                ReservableTypeId = dto.ReservedAssetTypeId.GetValueOrDefault();
                ReservableTypeName = dto.ReservedAssetTypeName;
                ReservableKind = BusinessObjectType.Asset;
            }
            else if (dto.ReservedCIId.HasValue)
            {
                ReservableId = dto.ReservedCIId.GetValueOrDefault();
                ReservableName = dto.ReservedCIName;
                ReservableTypeId = dto.ReservedCITypeId.GetValueOrDefault();
                ReservableTypeName = dto.ReservedCITypeName;
                ReservableKind = BusinessObjectType.ConfigurationItem;
            }
            else
            {
                // When neither is reserved, the names show a dash, ReservableId and
                // ReservableTypeId stay Guid.Empty, and ReservableKind keeps its default value.
                ReservableName = "-";
                ReservableTypeName = "-";
            }
            ReservedAssetId = dto.ReservedAssetId.GetValueOrDefault();
            ReservedAssetName = dto.ReservedAssetName;
            ReservedAssetTypeId = dto.ReservedAssetTypeId.GetValueOrDefault();
            ReservedAssetTypeName = dto.ReservedAssetTypeName;
            // The nullable configuration-item ids are still flattened, so a missing id reads as
            // Guid.Empty rather than null.
            ReservedCIId = dto.ReservedCIId.GetValueOrDefault();
            ReservedCIName = dto.ReservedCIName;
            ReservedCITypeId = dto.ReservedCITypeId.GetValueOrDefault();
            ReservedCITypeName = dto.ReservedCITypeName;
        }

        public Guid? Id { get; set; }

        public string ReporterName { get; set; }

        public string Title { get; set; }

        public String Color { get; set; }

        public String Description { get; set; }

        /// <summary>
        /// IsAllDay, the time zones and the recurrence fields belong to the scheduler event
        /// contract, and the DTO constructor does not set them.
        /// </summary>
        public bool IsAllDay { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public String StartTimezone { get; set; }

        public String EndTimezone { get; set; }

        public String RecurrenceRule { get; set; }

        public String RecurrenceException { get; set; }

        public Guid? StatusCode { get; set; }


        public Guid ReservableId { get; set; }
        public String ReservableName { get; set; }
        public Guid ReservableTypeId { get; set; }
        public String ReservableTypeName { get; set; }
        public BusinessObjectType ReservableKind { get; set; }


        public Guid ReservedAssetId { get; set; }
        public String ReservedAssetName { get; set; }
        public Guid ReservedAssetTypeId { get; set; }
        public String ReservedAssetTypeName { get; set; }

        public Guid? ReservedCIId { get; set; }
        public String ReservedCIName { get; set; }
        public Guid? ReservedCITypeId { get; set; } 
        public String ReservedCITypeName { get; set; }
    }
}
