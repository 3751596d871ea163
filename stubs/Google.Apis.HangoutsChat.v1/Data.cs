// Stands in for the Data classes of the Google.Apis.HangoutsChat.v1 package (not served here):
// the JSON shapes of Google Chat spaces, memberships and messages, with the fields the project uses.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.HangoutsChat.v1.Data;

/// <summary>
/// The real generated Space implements IDirectResponseSchema and so has an ETag property; the data
/// classes in this stub implement no interface and have no ETag.
/// </summary>
public class Space
{
    [JsonProperty("name")]
    public virtual string Name { get; set; }

    [JsonProperty("displayName")]
    public virtual string DisplayName { get; set; }

    [JsonProperty("spaceType")]
    public virtual string SpaceType { get; set; }

    [JsonProperty("threaded")]
    public virtual bool? Threaded { get; set; }

    [JsonProperty("singleUserBotDm")]
    public virtual bool? SingleUserBotDm { get; set; }

    [JsonProperty("predefinedPermissionSettings")]
    public virtual string PredefinedPermissionSettings { get; set; }
}

public class SetUpSpaceRequest
{
    [JsonProperty("requestId")]
    public virtual string RequestId { get; set; }

    [JsonProperty("space")]
    public virtual Space Space { get; set; }

    [JsonProperty("memberships")]
    public virtual IList<Membership> Memberships { get; set; }
}

public class Membership
{
    [JsonProperty("name")]
    public virtual string Name { get; set; }

    [JsonProperty("state")]
    public virtual string State { get; set; }

    [JsonProperty("member")]
    public virtual User Member { get; set; }

    [JsonProperty("groupMember")]
    public virtual Group GroupMember { get; set; }
}

public class User
{
    [JsonProperty("name")]
    public virtual string Name { get; set; }

    [JsonProperty("type")]
    public virtual string Type { get; set; }
}

public class Group
{
    [JsonProperty("name")]
    public virtual string Name { get; set; }
}

public class Message
{
    [JsonProperty("name")]
    public virtual string Name { get; set; }

    [JsonProperty("text")]
    public virtual string Text { get; set; }
}
