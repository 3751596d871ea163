// Stands in for the Data classes of the Google.Apis.Admin.Directory.directory_v1 package (not served here):
// the JSON shapes of Directory API users and org units, with the fields the project reads.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Admin.Directory.directory_v1.Data;

public class Users
{
    [JsonProperty("users")]
    public virtual IList<User> UsersValue { get; set; }

    [JsonProperty("nextPageToken")]
    public virtual string NextPageToken { get; set; }
}

public class User
{
    [JsonProperty("id")]
    public virtual string Id { get; set; }

    [JsonProperty("primaryEmail")]
    public virtual string PrimaryEmail { get; set; }

    [JsonProperty("suspended")]
    public virtual bool? Suspended { get; set; }

    [JsonProperty("name")]
    public virtual UserName Name { get; set; }

    [JsonProperty("orgUnitPath")]
    public virtual string OrgUnitPath { get; set; }

    [JsonProperty("organizations")]
    public virtual IList<UserOrganization> Organizations { get; set; }

    [JsonProperty("relations")]
    public virtual IList<UserRelation> Relations { get; set; }

    [JsonProperty("phones")]
    public virtual IList<UserPhone> Phones { get; set; }

    [JsonProperty("addresses")]
    public virtual IList<UserAddress> Addresses { get; set; }
}

public class UserName
{
    [JsonProperty("givenName")]
    public virtual string GivenName { get; set; }

    [JsonProperty("familyName")]
    public virtual string FamilyName { get; set; }

    [JsonProperty("fullName")]
    public virtual string FullName { get; set; }
}

public class UserOrganization
{
    [JsonProperty("title")]
    public virtual string Title { get; set; }

    [JsonProperty("department")]
    public virtual string Department { get; set; }

    [JsonProperty("costCenter")]
    public virtual string CostCenter { get; set; }

    [JsonProperty("location")]
    public virtual string Location { get; set; }
}

public class UserRelation
{
    [JsonProperty("type")]
    public virtual string Type { get; set; }

    [JsonProperty("value")]
    public virtual string Value { get; set; }
}

public class UserPhone
{
    [JsonProperty("type")]
    public virtual string Type { get; set; }

    [JsonProperty("value")]
    public virtual string Value { get; set; }
}

public class UserAddress
{
    [JsonProperty("primary")]
    public virtual bool? Primary { get; set; }

    [JsonProperty("locality")]
    public virtual string Locality { get; set; }

    [JsonProperty("region")]
    public virtual string Region { get; set; }

    [JsonProperty("country")]
    public virtual string Country { get; set; }

    [JsonProperty("postalCode")]
    public virtual string PostalCode { get; set; }

    [JsonProperty("streetAddress")]
    public virtual string StreetAddress { get; set; }
}

public class OrgUnits
{
    [JsonProperty("organizationUnits")]
    public virtual IList<OrgUnit> OrganizationUnits { get; set; }
}

public class OrgUnit
{
    [JsonProperty("orgUnitId")]
    public virtual string OrgUnitId { get; set; }

    [JsonProperty("orgUnitPath")]
    public virtual string OrgUnitPath { get; set; }

    [JsonProperty("name")]
    public virtual string Name { get; set; }

    [JsonProperty("description")]
    public virtual string Description { get; set; }

    [JsonProperty("parentOrgUnitPath")]
    public virtual string ParentOrgUnitPath { get; set; }
}
