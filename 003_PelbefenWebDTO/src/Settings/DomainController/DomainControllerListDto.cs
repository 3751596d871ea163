/*
 * Slim row for domain controller lists: id, name and an optional display text.
 */
using System;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.DomainController
{
    public class DomainControllerListDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string? DisplayValue { get; set; }
    }
}
