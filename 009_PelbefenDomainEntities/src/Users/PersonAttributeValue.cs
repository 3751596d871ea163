/*
 * A person-specific attribute value row; everything it holds comes from AttributeValue<Person>.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.UserGroups;
using System.Security;

namespace Pelbefen.Domain.Entities.Users;

public class PersonAttributeValue
    :
    AttributeValue<Person>
{

}
