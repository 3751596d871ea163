/*
 * Holds the protocol data of an issue: name, description, relation and type codes, attribute
 * values and approvals. The AttributeValuesHTML property turns the attribute values into an HTML
 * fragment, encoding each label and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Pelbefen.Web.DTO.CMDB.Protocol
{
    public class AccessPermissionProtocolDto
    {
        public Guid? IssueId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string RelationCode { get; set; }

        public string CITypeId { get; set; }

        public List<AttributeProtocolDto> AttributeValues { get; set; }

        public List<IssueApprovalProtocolDto> Approvals { get; set; }

        public string AttributeValuesHTML
        {
            get
            {
                var result = string.Empty;

                // A null or empty list gives an empty string, so no headings are written.
                if (AttributeValues == null || AttributeValues.Count() == 0)
                {
                    return string.Empty;
                }

                // Entries sharing both Name and Label form one group; their encoded values are
                // sorted by raw value and joined with <br>. For example, Label "Disk" with values
                // "B" and "A" yields "<b>Disk:</b><br>A<br>B<br>".
                foreach (var v in AttributeValues.GroupBy(x => new { x.Name, x.Label }).Select(x => new
                {
                    x.Key.Label,
                    x.Key.Name,
                    Value = string.Join("<br>", x.OrderBy(y => y.Value).Select(y => WebUtility.HtmlEncode(y.Value)))
                }))
                {
                    // Name takes part only in grouping, so two groups with the same label but
                    // different names each print that label.
                    result += $"<b>{WebUtility.HtmlEncode(v.Label)}:</b><br>";
                    result += $"{v.Value}<br>";
                }

                return result;
            }
        }
    }
}
