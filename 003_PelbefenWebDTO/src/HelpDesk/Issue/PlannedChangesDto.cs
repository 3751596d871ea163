/*
 * Read-side data in three plain classes. The first is a planned change with one date, the second a
 * reservation with a start and end date, and the third the reserved-asset element that the
 * reservation lists. Both the planned change and the reservation carry an id, a reporter name, a
 * title, a colour string and a nullable Guid status code.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class PlannedChangesDto
    {
        public Guid? Id { get; set; }
        public string? ReporterName { get; set; }
        public string? Title { get; set; }
        public string? Color { get; set; }
        public DateTime? PlannedDate { get; set; }
        public Guid? StatusCode { get; set; }        
    }
    public class ReservationDto
    {
        public Guid? Id { get; set; }
        public string? ReporterName { get; set; }
        public string? Title { get; set; }
        public string? Color { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Guid? StatusCode { get; set; }

        /// <summary>
        /// A reservation can carry this list and also the single reserved asset and CI members
        /// below. The type itself does not tie them together.
        /// </summary>
        public List<ReservedAssetDto>? ReservedAssets { get; set; }

        public Guid? ReservedAssetId { get; set; }
        public string? ReservedAssetName { get; set; }
        public Guid? ReservedAssetTypeId { get; set; }
        public string? ReservedAssetTypeName { get; set; }

        /// <summary>
        /// The CI members mirror the asset members above: an id, a name, a type id and a type name,
        /// all nullable.
        /// </summary>
        public Guid? ReservedCIId { get; set; }
        public string? ReservedCIName { get; set; }
        public Guid? ReservedCITypeId { get; set; }
        public string? ReservedCITypeName { get; set; }
    }
    public class ReservedAssetDto
    {
        /// <summary>
        /// AssetId is non-nullable, unlike the reservation's own ids.
        /// </summary>
        public Guid AssetId { get; set; }
        public string? Name { get; set; }
        public string? Color { get; set; }
    }
}
