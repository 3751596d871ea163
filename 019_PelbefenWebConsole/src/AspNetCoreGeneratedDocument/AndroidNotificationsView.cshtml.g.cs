#pragma warning disable 1591
#pragma warning disable 0105
#pragma warning disable 0168
namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Html;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.Extensions.Localization;
    using Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;
    using Kendo.Mvc.UI;
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"9d917bbbc3d39f0ad18ee50621d1296d0d15d2438e97a0543ddb0e330d54d5a5", @"/Views/Partial/MobileAgents/AndroidNotificationsView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/MobileAgents/AndroidNotificationsView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_MobileAgents_AndroidNotificationsView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("mobileDeviceNotificationListViewTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        #pragma warning restore 0649
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<script>\r\n    function renderDrawOverlayEnabled() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Displaying over other applications enabled"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderDrawOverlayDisabled() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Displaying over other applications disabled"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderLocationEnabled() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Location enabled"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderLocationDisabled() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Location disabled"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderPermissionsDenied() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Denied application permissions"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderPermissionsGranded() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Granted application permissions"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderDeviceOn() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Device turned on"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderDeviceOff() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["Device turned off"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderNFCEnabled() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["NFC enabled"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderNFCDisabled() {\r\n        return `<div>");
                  Write(Html.Raw(Localizer["NFC disabled"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderWiFiConnected() {\r\n            return `<div>");
                    Write(Html.Raw(Localizer["Wi-Fi connected"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderMobileDataConnected() {\r\n            return `<div>");
                    Write(Html.Raw(Localizer["Mobile data connected"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderBluetoothEnabled() {\r\n            return `<div>");
                    Write(Html.Raw(Localizer["Bluetooth enabled"].Value));

            WriteLiteral("</div>`;\r\n    }\r\n\r\n    function renderBluetoothDisabled() {\r\n        return `");
                  Write(Html.Raw(Localizer["Bluetooth disabled"].Value));

            WriteLiteral("`;\r\n    }\r\n    \r\n    function renderPrivateModeEnabled() {\r\n        return `");
                  Write(Html.Raw(Localizer["Private mode enabled"].Value));

            WriteLiteral("`;\r\n    }\r\n\r\n    function renderPrivateModeDisabled() {\r\n        return `");
                  Write(Html.Raw(Localizer["Private mode disabled"].Value));

            WriteLiteral("`;\r\n    }\r\n</script>\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "9d917bbbc3d39f0ad18ee50621d1296d0d15d2438e97a0543ddb0e330d54d5a512613", async() => {
                WriteLiteral("\r\n    <div class=\"box border-primary-light padding-10 margin-5\">\r\n        <div class=\"flex\">\r\n            <div class=\"icon alert-circle\"></div>\r\n          \r\n                #if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DRAW_OVERLAY_ENABLED) {#\r\n                #= renderDrawOverlayEnabled() #\r\n                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DRAW_OVERLAY_DISABLED) {#\r\n                #= renderDrawOverlayDisabled() #\r\n                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_LOCATION_ENABLED) {#\r\n                #= renderLocationEnabled() #\r\n                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_LOCATION_DISABLED) {#\r\n                #= renderLocationDisabled() #\r\n                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_PERMISSIONS_DENIED) {#\r\n                #= renderPermissionsDenied() #\r\n                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_PERMISSIONS_GRANTED) {#\r\n                #=");
                WriteLiteral(@" renderPermissionsGranded() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DEVICE_ON) {#
                #= renderDeviceOn() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DEVICE_OFF) {#
                #= renderDeviceOff() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_NFC_ENABLED) {#
                #= renderNFCEnabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_NFC_DISABLED) {#
                #= renderNFCDisabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_WIFI_CONNECTED) {#
                #= renderWiFiConnected() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_MOBILE_DATA_CONNECTED) {#
                #= renderMobileDataConnected() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_BLUETOOTH_ENABLED) {#
                #= renderBluetoothEnabled() #
        ");
                WriteLiteral(@"        #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_BLUETOOTH_DISABLED) {#
                #= renderBluetoothDisabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_PRIVATE_MODE_ENABLED) {#
                #= renderPrivateModeEnabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_PRIVATE_MODE_DISABLED) {#
                #= renderPrivateModeDisabled() #
                #}#
            
            </div>
            <small class=""margin-left-10"">#: DateTimeFormat(NotificationDate) #</small>
        </div>
         
    </div>
");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral(@"
    <!--
<script type=""text/x-kendo-tmpl"" id=""mobileDeviceNotificationListViewTemplate"">
    <div class=""k-card k-card-horizontal m-2"">
        <div class=""k-card-header w-30 m-0 p-0"" style=""background-color: rgb(238, 240, 242)"">
            <div class=""k-card-title m-2 p-2"">
");
            WriteLiteral(@"                <div style=""font-size: 14px; font-weight: 500;"">
                    #: DateTimeFormat(NotificationDate) #
                </div>
            </div>
        </div>
        <div class=""k-card-body w-70"" style=""background-color: rgb(248, 249, 250)"">
            <div style=""text-align: center; font-weight: 500; color: gray"" class=""w-100"">
                #if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DRAW_OVERLAY_ENABLED) {#
                #= renderDrawOverlayEnabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DRAW_OVERLAY_DISABLED) {#
                #= renderDrawOverlayDisabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_LOCATION_ENABLED) {#
                #= renderLocationEnabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_LOCATION_DISABLED) {#
                #= renderLocationDisabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFIC");
            WriteLiteral(@"ATION_TYPE_PERMISSIONS_DENIED) {#
                #= renderPermissionsDenied() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_PERMISSIONS_GRANTED) {#
                #= renderPermissionsGranded() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DEVICE_ON) {#
                #= renderDeviceOn() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_DEVICE_OFF) {#
                #= renderDeviceOff() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_NFC_ENABLED) {#
                #= renderNFCEnabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_NFC_DISABLED) {#
                #= renderNFCDisabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_WIFI_CONNECTED) {#
                #= renderWiFiConnected() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_MOBILE_DATA_CONNECTED) {#
  ");
            WriteLiteral(@"              #= renderMobileDataConnected() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_BLUETOOTH_ENABLED) {#
                #= renderBluetoothEnabled() #
                #}else if(NotificationType == MOBILE_DEVICE_NOTIFICATION_TYPE_BLUETOOTH_DISABLED) {#
                #= renderBluetoothDisabled() #
                #}#
            </div>
        </div>
    </div>
</script>

-->

<div class=""k-card box"" style=""height: 100%;"">
    <div class=""k-card-header"">
        <div class=""float-left"">
            <h5>");
           Write(Localizer["Notifications"].Value);

            WriteLiteral(@"</h5>
        </div>
       
    </div>
    <div class=""k-card-body m-1"">
        ");
   Write(Html.Kendo().ListView<MobileDeviceNotificationVM>()
       .Name("ListViewAndroidNotifications")
       .TagName("div")             
       .ClientTemplateId("mobileDeviceNotificationListViewTemplate")
       .DataSource(dataSource =>
           dataSource.Ajax()
           .Read(read => read.Action("AllNotifications", "MobileAgents", new { Id = Model.Device.Id}))
           .ServerOperation(false)
           .PageSize(10)
        )
        .Pageable(pageable => pageable                    
        .Refresh(true)
        .ButtonCount(5)
        .PageSizes(new[] { 5, 15, 20 })
        )
    );

            WriteLiteral(@"
    </div>
</div>

<style>
    #ListViewAndroidNotifications {
        border: 0px;
    }

    i.fa-enabled {
        /*        color: rgb(49, 161, 211);*/
        /*                color: green;*/
        color: cornflowerblue;
    }

    i.fa-disabled {
        color: gray;
    }

    .no-border {
        border: none;
        background: none;
        padding: 0;
        text-decoration: none;
        font-size: inherit;
        font-weight: bold;
        cursor: pointer;
        color: cornflowerblue;
    }
</style>");
        }
        #pragma warning restore 1998
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
