/*
 * Plain data holder for a person in a deputy arrangement; a person can list other persons of the
 * same type as deputies, forming a tree.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Core.Repositories.Models
{
    public class MockDeputyPerson
    {
        public Guid? Id { get; set; }
        public string EmployeeId { get; set; }

        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public bool IsApproved { get; set; } = false;
        public bool IsUpdated { get; set; } = false;
        public bool HasErrors { get; set; } = false;


        public bool IsDeputy { get; set; } = false;
        /// <summary>
        /// Starts empty, not null, so deputies can be added directly.
        /// </summary>
        public List<MockDeputyPerson> Deputies { get; set; } = new List<MockDeputyPerson>();

        public string Email { get; set; }
        public DateTime? ValidUntil { get; set; } = null;

        /// <summary>
        /// Created eagerly so Department and OriginCompany can be set without first assigning
        /// SubType.
        /// </summary>
        public DeputyPersonSubType SubType { get; set; } = new();
        public class DeputyPersonSubType
        {
            public string Department { get; set; }
            public string OriginCompany { get; set; }
        }


    }

}
