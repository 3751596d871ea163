/*
 * Links a manager to an optional deputy, held both as an id and as a nested person, and flags
 * whether the link is temporal.
 */
using Pelbefen.Web.DTO.Core.Person;
using System;

namespace Pelbefen.Web.DTO.Core.DeputyManager
{
    public class DeputyManagerDto : DTO.Common.BaseDto
    {
        public Guid Id { get; set; }
        public Guid ManagerId { get; set; }
        public Guid? DeputyId { get; set; }
        public PersonDto? Deputy { get; set; }
        public bool IsTemporal { get; set; }
    }
}
