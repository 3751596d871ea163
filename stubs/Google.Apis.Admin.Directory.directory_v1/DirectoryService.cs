// Stands in for DirectoryService of the Google.Apis.Admin.Directory.directory_v1 package (not served here):
// the Admin SDK Directory API client, with only the users.list and orgunits.list calls the project makes,
// sent through the served Google.Apis client library.
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Admin.Directory.directory_v1;

public class DirectoryService : BaseClientService
{
    public DirectoryService(Initializer initializer) : base(initializer)
    {
        Users = new UsersResource(this);
        Orgunits = new OrgunitsResource(this);
    }

    public override string Name => "admin";
    public override string BaseUri => GetEffectiveUri(BaseUriOverride, "https://admin.googleapis.com/");
    public override string BasePath => "";
    public override IList<string> Features => new string[0];

    public virtual UsersResource Users { get; }
    public virtual OrgunitsResource Orgunits { get; }
}

public class UsersResource
{
    private readonly IClientService service;

    public UsersResource(IClientService service)
    {
        this.service = service;
    }

    public virtual ListRequest List() => new ListRequest(service);

    /// <summary>GET admin/directory/v1/users: one page of the customer's users.</summary>
    public class ListRequest : ClientServiceRequest<Data.Users>
    {
        public ListRequest(IClientService service) : base(service)
        {
            InitParameters();
        }

        [RequestParameter("customer", RequestParameterType.Query)]
        public virtual string Customer { get; set; }

        [RequestParameter("maxResults", RequestParameterType.Query)]
        public virtual int? MaxResults { get; set; }

        [RequestParameter("pageToken", RequestParameterType.Query)]
        public virtual string PageToken { get; set; }

        public override string MethodName => "list";
        public override string HttpMethod => "GET";
        public override string RestPath => "admin/directory/v1/users";

        protected override void InitParameters()
        {
            base.InitParameters();
            RequestParameters.Add("customer", new Parameter { Name = "customer", IsRequired = false, ParameterType = "query" });
            RequestParameters.Add("maxResults", new Parameter { Name = "maxResults", IsRequired = false, ParameterType = "query" });
            RequestParameters.Add("pageToken", new Parameter { Name = "pageToken", IsRequired = false, ParameterType = "query" });
        }
    }
}

public class OrgunitsResource
{
    private readonly IClientService service;

    public OrgunitsResource(IClientService service)
    {
        this.service = service;
    }

    public virtual ListRequest List(string customerId) => new ListRequest(service, customerId);

    /// <summary>GET admin/directory/v1/customer/{customerId}/orgunits: org units under a path.</summary>
    public class ListRequest : ClientServiceRequest<Data.OrgUnits>
    {
        public ListRequest(IClientService service, string customerId) : base(service)
        {
            CustomerId = customerId;
            InitParameters();
        }

        [RequestParameter("customerId", RequestParameterType.Path)]
        public virtual string CustomerId { get; private set; }

        [RequestParameter("orgUnitPath", RequestParameterType.Query)]
        public virtual string OrgUnitPath { get; set; }

        [RequestParameter("type", RequestParameterType.Query)]
        public virtual TypeEnum? Type { get; set; }

        public enum TypeEnum
        {
            [StringValue("all")]
            All = 0,
            [StringValue("children")]
            CHILDREN = 1,
            [StringValue("allIncludingParent")]
            AllIncludingParent = 2,
        }

        public override string MethodName => "list";
        public override string HttpMethod => "GET";
        public override string RestPath => "admin/directory/v1/customer/{customerId}/orgunits";

        protected override void InitParameters()
        {
            base.InitParameters();
            RequestParameters.Add("customerId", new Parameter { Name = "customerId", IsRequired = true, ParameterType = "path" });
            RequestParameters.Add("orgUnitPath", new Parameter { Name = "orgUnitPath", IsRequired = false, ParameterType = "query" });
            RequestParameters.Add("type", new Parameter { Name = "type", IsRequired = false, ParameterType = "query" });
        }
    }
}
