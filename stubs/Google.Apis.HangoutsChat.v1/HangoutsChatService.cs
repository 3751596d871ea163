// Stands in for HangoutsChatService of the Google.Apis.HangoutsChat.v1 package (not served here):
// the Google Chat API client, with only the spaces.setup, spaces.messages.create, spaces.members.get
// and spaces.members.create calls the project makes, sent through the served Google.Apis client library.
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.HangoutsChat.v1.Data;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.HangoutsChat.v1;

public class HangoutsChatService : BaseClientService
{
    /// <summary>
    /// The real service also has a parameterless constructor and builds a Media resource here as
    /// well as Spaces. This stub builds only Spaces.
    /// </summary>
    public HangoutsChatService(Initializer initializer) : base(initializer)
    {
        Spaces = new SpacesResource(this);
    }

    public override string Name => "chat";
    public override string BaseUri => GetEffectiveUri(BaseUriOverride, "https://chat.googleapis.com/");
    public override string BasePath => "";
    public override IList<string> Features => new string[0];

    public virtual SpacesResource Spaces { get; }
}

public class SpacesResource
{
    private readonly IClientService service;

    public SpacesResource(IClientService service)
    {
        this.service = service;
        Messages = new MessagesResource(service);
        Members = new MembersResource(service);
    }

    public virtual MessagesResource Messages { get; }
    public virtual MembersResource Members { get; }

    public virtual SetupRequest Setup(SetUpSpaceRequest body) => new SetupRequest(service, body);

    /// <summary>POST v1/spaces:setup: creates a space with its initial members.</summary>
    public class SetupRequest : ClientServiceRequest<Space>
    {
        private readonly SetUpSpaceRequest body;

        public SetupRequest(IClientService service, SetUpSpaceRequest body) : base(service)
        {
            this.body = body;
            InitParameters();
        }

        public override string MethodName => "setup";
        public override string HttpMethod => "POST";
        public override string RestPath => "v1/spaces:setup";
        protected override object GetBody() => body;
    }

    public class MessagesResource
    {
        private readonly IClientService service;

        public MessagesResource(IClientService service)
        {
            this.service = service;
        }

        public virtual CreateRequest Create(Message body, string parent) => new CreateRequest(service, body, parent);

        /// <summary>POST v1/{parent}/messages: posts a message into a space.</summary>
        public class CreateRequest : ClientServiceRequest<Message>
        {
            private readonly Message body;

            public CreateRequest(IClientService service, Message body, string parent) : base(service)
            {
                this.body = body;
                Parent = parent;
                InitParameters();
            }

            [RequestParameter("parent", RequestParameterType.Path)]
            public virtual string Parent { get; private set; }

            public override string MethodName => "create";
            public override string HttpMethod => "POST";
            public override string RestPath => "v1/{+parent}/messages";
            protected override object GetBody() => body;

            /// <summary>
            /// The real request registers its parent path parameter with a spaces/{space} pattern,
            /// and also registers optional query parameters such as requestId, threadKey and
            /// messageReplyOption. This stub registers only the bare path parameter, so those
            /// options cannot be sent through it.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("parent", new Parameter { Name = "parent", IsRequired = true, ParameterType = "path" });
            }
        }
    }

    public class MembersResource
    {
        private readonly IClientService service;

        public MembersResource(IClientService service)
        {
            this.service = service;
        }

        public virtual GetRequest Get(string name) => new GetRequest(service, name);

        public virtual CreateRequest Create(Membership body, string parent) => new CreateRequest(service, body, parent);

        /// <summary>GET v1/{name}: one membership, name as spaces/{space}/members/{member}.</summary>
        public class GetRequest : ClientServiceRequest<Membership>
        {
            public GetRequest(IClientService service, string name) : base(service)
            {
                Name = name;
                InitParameters();
            }

            [RequestParameter("name", RequestParameterType.Path)]
            public virtual string Name { get; private set; }

            public override string MethodName => "get";
            public override string HttpMethod => "GET";
            public override string RestPath => "v1/{+name}";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("name", new Parameter { Name = "name", IsRequired = true, ParameterType = "path" });
            }
        }

        /// <summary>POST v1/{parent}/members: adds a user or group to a space.</summary>
        public class CreateRequest : ClientServiceRequest<Membership>
        {
            private readonly Membership body;

            public CreateRequest(IClientService service, Membership body, string parent) : base(service)
            {
                this.body = body;
                Parent = parent;
                InitParameters();
            }

            [RequestParameter("parent", RequestParameterType.Path)]
            public virtual string Parent { get; private set; }

            public override string MethodName => "create";
            public override string HttpMethod => "POST";
            public override string RestPath => "v1/{+parent}/members";
            protected override object GetBody() => body;

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("parent", new Parameter { Name = "parent", IsRequired = true, ParameterType = "path" });
            }
        }
    }
}
