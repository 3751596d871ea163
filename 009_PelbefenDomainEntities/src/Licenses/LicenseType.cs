/*
 * A selectable license category with a name and a Disabled flag. Each new instance gets a fresh
 * Guid.
 */
using System;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Licenses
{
    public class LicenseType : BaseModel
    {
        public string Name { get; set; }
        public bool Disabled { get; set; }

        public LicenseType()
        {
            Id = Guid.NewGuid();
        }
    }
}
