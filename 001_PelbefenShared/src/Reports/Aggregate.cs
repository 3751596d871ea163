/*
 * Lists what report data can be grouped by, from time periods to people and items. None is -1 and
 * is the only member with EnumMember, which maps it to an empty string. The rest count up from 0
 * to 19.
 */
using System.Runtime.Serialization;

namespace Pelbefen.Shared.Reports
{
    public enum Aggregate
    {
        [EnumMember(Value = "")] None = -1,
        Day = 0,
        Week = 1,
        Month = 2,
        Quarter = 3,
        Year = 4,
        Category = 5,
        AssigneePerson = 6,
        AssigneeGroup = 7,
        Priority = 8,
        Impact = 9,
        Type = 10,
        ReporterCompany = 11,
        AccepteePerson = 12,
        ReporterPerson = 13,
        WorkLogType = 14,
        WorkLogPerson = 15,
        ConfigurationItem = 16,
        Asset = 17,
        ReporterOrganization = 18,
        ExpirationDate = 19
    }
}
