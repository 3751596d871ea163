/*
 * Pairs an organization id with a person id in one model.
 */
using System;

namespace Pelbefen.Web.Console.Models.Core.OrganizationPerson;

public class OrganizationPersonChartVM {
    public Guid OrgId { get; set; }
    public Guid PersonId { get; set; }
}
