#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::Microsoft.AspNetCore.Mvc;
    using global::Microsoft.AspNetCore.Mvc.Localization;
    using global::Microsoft.AspNetCore.Mvc.Rendering;
    using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
using Pelbefen.Web.ApiClient;
using Kendo.Mvc.UI;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
using Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks;

#line default
#line hidden
#nullable disable

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b401ab7fa44055513dc5f44e0988065ef55d498cc22efcd748d3190eeff0c7dc", @"/Views/Partial/MobileAgents/AndroidTasksView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", @"/Views/Partial/MobileAgents/AndroidTasksView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    #nullable restore
    internal sealed class Views_Partial_MobileAgents_AndroidTasksView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<Pelbefen.Web.Console.Models.AgentInventory.MobileAgent.MobileDeviceDetailsVM>
    #nullable disable
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-tmpl", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("mobileDeviceTaskListViewTemplate"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        #line hidden
        #pragma warning disable 0169
        private string __tagHelperStringValueBuffer;
        #pragma warning restore 0169
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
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
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<Pelbefen.Web.Console.Models.AgentInventory.MobileAgent.MobileDeviceDetailsVM> Html { get; private set; }
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral(@"
<script>
    function renderAssignPolicyTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Assign policy"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var policyName = _paramsObject.PolicyName;
            if (policyName) {
                header = header + ` - ${kendo.htmlEncode(policyName)}`;
            }
        }

        return `${header}`;
    }

    function renderRemovePolicyTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Remove policy"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var policyName = _paramsObject.PolicyName;
            if (policyName) {
                header = header + ` - ${kendo.htmlEncode(policyName)}`;
            }
        }

        return `${header}`;
    }

    function renderAssignProfileTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Assign profile"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var profileName = _paramsObject.ProfileName;
            if (profileName) {
                header = header + ` - ${kendo.htmlEncode(profileName)}`;
            }
        }

        return `${header}`;
    }

    function renderRemoveProfileTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Remove profile"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var profileName = _paramsObject.ProfileName;
            if (profileName) {
                header = header + ` - ${kendo.htmlEncode(profileName)}`;
            }
        }

        return `${header}`;
    }

    function renderSendNotificationTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Send a notification"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var title = _paramsObject.Title;
            if (title) {
                header = header + ` - ${kendo.htmlEncode(title)}`;
            }
        }

        return `${header}`;
    }

    function renderEnableAppTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Enable application"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var appName = _paramsObject.AppName;
            if (appName) {
                header = header + ` - ${kendo.htmlEncode(appName)}`;
            }
        }

        return `${header}`;
    }

    function renderUninstallAppTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Uninstall application"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var appName = _paramsObject.AppName;
            if (appName) {
                header = header + ` - ${kendo.htmlEncode(appName)}`;
            }
        }

        return `${header}`;
    }

    function renderInstallAppTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["App installation"].Value));
            WriteLiteral(@"`;

        var _paramsObject = JSON.parse(_params);
        if (_paramsObject != null) {
            var appName = _paramsObject.AppFileName;
            if (appName) {
                header = header + ` - ${kendo.htmlEncode(appName)}`;
            }
        }

        return `${header}`;
    }

    function renderSetWiFiStateTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Setting WiFi state"].Value));
            WriteLiteral(@"`;
        var _enabled = JSON.parse(_params).Enabled;
        header = appendHeaderWithEnabledDisabled(header, _enabled);

        return `${header}`;
    }

    function renderSetBluetoothStateTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Setting Bluetooth state"].Value));
            WriteLiteral(@"`;
        var _enabled = JSON.parse(_params).Enabled;
        header = appendHeaderWithEnabledDisabled(header, _enabled);

        return `${header}`;
    }

    function renderSetLocationStateTaskHeader(_params) {
        var header = `");
            Write(Html.Raw(Localizer["Setting Location state"].Value));
            WriteLiteral(@"`;
        var _enabled = JSON.parse(_params).Enabled;
        header = appendHeaderWithEnabledDisabled(header, _enabled);

        return `${header}`;
    }

    function appendHeaderWithEnabledDisabled(header, enabled) {
        if (enabled) {
            header = header + ` - ");
            Write(Html.Raw(Localizer["enabled"].Value));
            WriteLiteral("`;\r\n        } else {\r\n            header = header + ` - ");
            Write(Html.Raw(Localizer["disabled"].Value));
            WriteLiteral(@"`;
        }

        return header;
    }

    function renderScreenshots(result) {
        if(result){
        var resultObject = JSON.parse(result);
        var screenshotId = resultObject.ScreenshotId;
        var screenshotName = resultObject.ScreenshotName;

        return `<a href=""/MobileDeviceTasks/DownloadFile?id=${encodeURIComponent(screenshotId)}&name=${encodeURIComponent(screenshotName)}"" class=""k-button k-button-wrap"" target=""_blank"">` +
            `${kendo.htmlEncode(screenshotName)}` +
            `</a >`;
        }
        return '';
    }


    function renderTakeScreenshotTaskResult(result, status) {
       
        if (status == MOBILE_DEVICE_TASK_STATUS_PENDING) {
            return renderPendingTaskStatus();
        }

        if (status == MOBILE_DEVICE_TASK_STATUS_RECEIVED) {
            return renderReceivedTaskStatus();
        }

        if (status == MOBILE_DEVICE_TASK_STATUS_ERROR) {

            return renderErrorTaskStatus(result);
        }

        if (!result || result == '') {
            return");
            WriteLiteral(@" ``;
        }

      /*  var resultObject = JSON.parse(result);
        var screenshotId = resultObject.ScreenshotId;
        var screenshotName = resultObject.ScreenshotName;

        return `<a href=""/MobileDeviceTasks/DownloadFile?id=${screenshotId}&name=${screenshotName}"" class=""k-button k-button-wrap"" target=""_blank"">` +
            `<i class=""fad fa-tablet-android-alt icon-16 mr-2""></i>${screenshotName}` +
            `</a >`;

            */
        return renderDoneTaskStatus(result)
    }

    function renderLogsFiles(status,result){
       if(result){
        var resultObject = JSON.parse(result);
        var logFiles = resultObject.LogFiles;

        var logs = ``;
        for (var i = 0; i < logFiles.length; i++) {
            var logFileId = logFiles[i].FileId;
            var logFileName = logFiles[i].FileName;

                logs = logs + `<a href=""/MobileDeviceTasks/DownloadFile?id=${encodeURIComponent(logFileId)}&name=${encodeURIComponent(logFileName)}"" class=""margin-3 k-chip-outline-base k-chip k-chip-l");
            WriteLiteral(@"g k-rounded-md k-chip-outline"" target=""_blank"">` +
                `${kendo.htmlEncode(logFileName)}</a >`;
           
        }
        

        return `<div class=""flex"" style=""flex-wrap:wrap"" >` + logs + `</div>`;
        }
        return '';
    }

    

    function renderGetAgentLogsTaskResult(result, status) {
      
        if (status == MOBILE_DEVICE_TASK_STATUS_PENDING) {
            return renderPendingTaskStatus();
        }

        if (status == MOBILE_DEVICE_TASK_STATUS_RECEIVED) {
            return renderReceivedTaskStatus();
        }

        if (status == MOBILE_DEVICE_TASK_STATUS_ERROR) {
         
            return renderErrorTaskStatus(result);
        }

        if (!result || result == '') {
            return ``;
        }

        /*var resultObject = JSON.parse(result);
        var logFiles = resultObject.LogFiles;

        var logs = ``;
        for (var i = 0; i < logFiles.length; i++) {
            var logFileId = logFiles[i].FileId;
            var logFil");
            WriteLiteral(@"eName = logFiles[i].FileName;

            logs = logs + `<a href=""/MobileDeviceTasks/DownloadFile?id=${logFileId}&name=${logFileName}"" class=""k-button k-button-wrap"" target=""_blank"">` +
                `<i class=""fad fa-text icon-16 mr-2""></i>${logFileName}` +
                `</a ><br />`;
        } */
       
        return renderDoneTaskStatus(result)
    }

    function renderTaskResult(result, status) {
       
        if (status == MOBILE_DEVICE_TASK_STATUS_PENDING) {
            return renderPendingTaskStatus();
        }
        if (status == MOBILE_DEVICE_TASK_STATUS_RECEIVED) {
            return renderReceivedTaskStatus();
        }

        if (status == MOBILE_DEVICE_TASK_STATUS_DONE) {
            return renderDoneTaskStatus();
        }
        
        if (status == MOBILE_DEVICE_TASK_STATUS_CANCELLED) {
            return renderCancelledTaskStatus();
        }

       if (status == MOBILE_DEVICE_TASK_STATUS_ERROR) {
            return renderErrorTaskStatus(result)");
            WriteLiteral(@";
        }
       
        if (status == MOBILE_DEVICE_TASK_STATUS_ERROR) {

            return renderErrorMessage(result);
        }
    }

    function renderPendingTaskStatus() {
       return `
        <span class=""icon pending""></span>");
            Write(Html.Raw(Localizer["Pending"].Value));
            WriteLiteral(@"
    `;
    }

    function renderReceivedTaskStatus() {
        return `<span class=""icon recieved"" ></span>");
            Write(Html.Raw(Localizer["Received"].Value));
            WriteLiteral(@"`;
    }

    function renderDoneTaskStatus() {
        return `<span class=""icon done"" ></span>");
            Write(Html.Raw(Localizer["Done"].Value));
            WriteLiteral(@"`;
           
    }

    function renderCancelledTaskStatus() {
        return `");
            Write(Html.Raw(Localizer["Cancelled"].Value));
            WriteLiteral(@"`
    }

    function renderErrorMessage (errorMessage){
     
        if (errorMessage !=null){
            return `<small class=""color-negative30"">${kendo.htmlEncode(errorMessage)}</small>`
        }else{
            return '';
        }
    }

    function renderErrorTaskStatus(errorMessage) {
        return  `<span class=""icon error"" ></span>");
            Write(Html.Raw(Localizer["Error"].Value));
            WriteLiteral(@"`;
  
    }

    function renderRequestedBy(fullName) {
        return kendo.htmlEncode(fullName);
    }

    function renderCancelButton(id, status) {
        if (status == MOBILE_DEVICE_TASK_STATUS_PENDING) {
            return `<button onclick=""cancelTask('${id}')"" type=""button"" class=""btn-none border-primary bg-primary-light30 color-primary padding-5 k-button k-button-md k-rounded-md k-button-solid k-button-solid-base"">");
            Write(Html.Raw(Localizer["Cancel"].Value));
            WriteLiteral("</span></button>`\r\n        } else {\r\n            return ``;\r\n        }\r\n    }\r\n</script>\r\n\r\n\r\n");
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "b401ab7fa44055513dc5f44e0988065ef55d498cc22efcd748d3190eeff0c7dc21891", async() => {
                WriteLiteral(@"
    <div class=""ox-list-item "">
        <div class=""flex justify-start padding-10"">
           <div class=""width-20-percent flex-center"">
               #= renderCancelButton(Id, Status) #
           </div>
            <div class=""width-20-percent flex"">
             #= renderRequestedBy(RequestedByFullName) #
           </div>
           <div class=""width-20-percent flex"">
             #= renderTaskResult(Result,Status,Id) #
           </div>
           <div class=""width-40-percent margin-left-20"">
                #if(TaskType == MOBILE_DEVICE_TASK_REMOTELY_WIPE) {#
                   
                    ");
#nullable restore
#line 367 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Remote wipe"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_TAKE_SCREENSHOT) {#
                    
                   ");
#nullable restore
#line 370 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Screenshot"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #= renderScreenshots(Result) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_CHANGE_DEVICE_PASSWORD) {#
                   
                    ");
#nullable restore
#line 373 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Password change"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_GET_AGENT_LOGS) {#
                    
    ");
#nullable restore
#line 375 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Received logs"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #= renderLogsFiles(Status,Result) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_SEND_NOTIFICATION) {#
                    #= renderSendNotificationTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_SCAN_FILES) {#
                   
                  ");
#nullable restore
#line 379 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Scan files"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_MAKE_BACKUP) {#
                   
                   ");
#nullable restore
#line 381 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Backup"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #} else if(TaskType == MOBILE_DEVICE_TASK_RESTORE_BACKUP) { #
                   
                   ");
#nullable restore
#line 383 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Restore backup"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_DEVICE_DEACTIVATION) { #
                    
                  ");
#nullable restore
#line 385 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Deactivation"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_ASSIGN_POLICY) { #
                    #= renderAssignPolicyTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_ASSIGN_PROFILE) { #
                    #= renderAssignProfileTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_REMOVE_POLICY) { #
                    #= renderRemovePolicyTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_REMOVE_PROFILE) { #
                    #= renderRemoveProfileTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_RESET_PASSWORD) { #
                   
                    ");
#nullable restore
#line 393 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Reset password"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_ENABLE_APP) { #
                    #= renderEnableAppTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_UNINSTALL_APP) { #
                    #= renderUninstallAppTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_INSTALL_APP) { #
                    #= renderInstallAppTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_REBOOT_DEVICE) { #
                   
                   ");
#nullable restore
#line 399 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Rebooting"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_BLOCK_DEVICE) { #
                   
                    ");
#nullable restore
#line 401 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Blocking"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_UNLOCK_DEVICE) { #
                    
                   ");
#nullable restore
#line 403 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
              Write(Html.Raw(Localizer["Unlocking"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"</b>
                    #}else if(TaskType == MOBILE_DEVICE_TASK_SET_BLUETOOTH_STATE) { #
                    #= renderSetBluetoothStateTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_SET_WIFI_STATE) { #
                    #= renderSetWiFiStateTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_SET_LOCATION_STATE) { #
                    #= renderSetLocationStateTaskHeader(Parameters) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_CHECK_FOR_AGENT_UPDATE) { #
                    ");
#nullable restore
#line 409 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Checking for agent update"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_START_REVERSE_VNC_CONNECTION) {#
                    ");
#nullable restore
#line 411 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Start VNC connection"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_STOP_VNC_CONNECTION) {#
                    ");
#nullable restore
#line 413 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Stop VNC connection"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}else if(TaskType == MOBILE_DEVICE_TASK_DISABLE_PRIVATE_MODE) {#
                    ");
#nullable restore
#line 415 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
               Write(Html.Raw(Localizer["Disable private mode"].Value));

#line default
#line hidden
#nullable disable
                WriteLiteral(@"
                    #}#
          </div>
           <div>#: DateTimeFormat(CreatedDate) #</div>
          
        </div>
        # if (Status == MOBILE_DEVICE_TASK_STATUS_ERROR) {#
            #= renderErrorMessage(Result) #
        #}#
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
<script type=""text/x-kendo-tmpl"" id=""mobileDeviceTaskListViewTemplate"">
    <div class=""k-card ox-list-item k-card-vertical m-2 p-0"">
        <div class=""k-card-header p-0 m-0"">
            <div class=""k-card-title p-0 m-0"">
                <div class=""k-column k-text-left m-0 p-2"">
                    #if(TaskType == MOBILE_DEVICE_TASK_REMOTELY_WIPE) {#
                    <i class=""fad fa-trash-restore mr-2 fa-1x""></i>
                    <b class=""k-card-subtitle"" style=""font-size: 14px;"">");
#nullable restore
#line 437 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Remote wipe"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_TAKE_SCREENSHOT) {#\r\n                    <i class=\"fad fa-tablet-android-alt mr-2 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 439 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Screenshot"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_CHANGE_DEVICE_PASSWORD) {#\r\n                    <i class=\"fad fa-key mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 441 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Password change"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_GET_AGENT_LOGS) {#\r\n                    <i class=\"fad fa-sticky-note mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 443 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Retrieve logs"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_SEND_NOTIFICATION) {#\r\n                    #= renderSendNotificationTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_SCAN_FILES) {#\r\n                    <i class=\"fad fa-file-search mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 447 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Scan files"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_MAKE_BACKUP) {#\r\n                    <i class=\"fad fa-copy mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 449 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Backup"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #} else if(TaskType == MOBILE_DEVICE_TASK_RESTORE_BACKUP) { #\r\n                    <i class=\"fad fa-trash-undo-alt mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 451 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Restore backup"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_DEVICE_DEACTIVATION) { #\r\n                    <i class=\"fad fa-broom mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 453 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Deactivation"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_ASSIGN_POLICY) { #\r\n                    #= renderAssignPolicyTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_ASSIGN_PROFILE) { #\r\n                    #= renderAssignProfileTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_REMOVE_POLICY) { #\r\n                    #= renderRemovePolicyTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_REMOVE_PROFILE) { #\r\n                    #= renderRemoveProfileTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_RESET_PASSWORD) { #\r\n                    <i class=\"fad fa-key mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 463 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Reset password"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_ENABLE_APP) { #\r\n                    #= renderEnableAppTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_UNINSTALL_APP) { #\r\n                    #= renderUninstallAppTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_INSTALL_APP) { #\r\n                    #= renderInstallAppTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_REBOOT_DEVICE) { #\r\n                    <i class=\"fad fa-power-off mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 471 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Rebooting"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_BLOCK_DEVICE) { #\r\n                    <i class=\"fad fa-lock-alt mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 473 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Blocking"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_UNLOCK_DEVICE) { #\r\n                    <i class=\"fad fa-lock-open-alt mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 475 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Unlocking"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_SET_BLUETOOTH_STATE) { #\r\n                    #= renderSetBluetoothStateTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_SET_WIFI_STATE) { #\r\n                    #= renderSetWiFiStateTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_SET_LOCATION_STATE) { #\r\n                    #= renderSetLocationStateTaskHeader(Parameters) #\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_CHECK_FOR_AGENT_UPDATE) { #\r\n                    <i class=\"fad fa-cloud-download-alt mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 481 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Checking for agent update"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_START_REVERSE_VNC_CONNECTION) {#\r\n                    <i class=\"fad fa-keyboard mr-2 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 483 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Start VNC connection"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral("</b>\r\n                    #}else if(TaskType == MOBILE_DEVICE_TASK_STOP_VNC_CONNECTION) {#\r\n                    <i class=\"fad fa-keyboard mr-1 fa-1x\"></i>\r\n                    <b class=\"k-card-subtitle\" style=\"font-size: 14px;\">");
#nullable restore
#line 485 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
                                                                  Write(Html.Raw(Localizer["Stop VNC connection"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</b>
                    #}#
                </div>
            </div>
        </div>
        <div class=""k-card-body"">
            <div class=""k-hbox"">
                <div class=""k-column k-text-center"">
                    #if(TaskType == MOBILE_DEVICE_TASK_REMOTELY_WIPE) {#
                    #= renderTaskResult(Result, Status) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_TAKE_SCREENSHOT) {#
                    #= renderTakeScreenshotTaskResult(Result, Status) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_CHANGE_DEVICE_PASSWORD) {#
                    #}else if(TaskType == MOBILE_DEVICE_TASK_GET_AGENT_LOGS) {#
                    #= renderGetAgentLogsTaskResult(Result, Status) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_SEND_NOTIFICATION) {#
                    #= renderTaskResult(Result, Status) #
                    #}else if(TaskType == MOBILE_DEVICE_TASK_SCAN_FILES) {#
                    #= renderTaskResult(Result, Status) #
  ");
            WriteLiteral(@"                  #}else if(TaskType == MOBILE_DEVICE_TASK_MAKE_BACKUP) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_RESTORE_BACKUP) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_DEVICE_DEACTIVATION) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_ASSIGN_POLICY) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_ASSIGN_PROFILE) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_REMOVE_POLICY) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_REMOVE_PROFILE) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType ");
            WriteLiteral(@"== MOBILE_DEVICE_TASK_RESET_PASSWORD) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_ENABLE_APP) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_UNINSTALL_APP) {#
                    #= renderTaskResult(Result, Status) #
                    #} else if(TaskType == MOBILE_DEVICE_TASK_INSTALL_APP) {#
                    #= renderTaskResult(Result, Status) #
                    #} else {#
                    #= renderTaskResult(Result, Status) #
                    #}#
                </div>
            </div>
        </div>
        <div class=""k-card-footer"">
            <div class=""k-hbox"">
                <div class=""k-column k-text-right"" style=""font-family: Segoe UI Emoji;"">#: DateTimeFormat(CreatedDate) #</div>
            </div>
        </div>
    </div>
</script>
-->

<div class=""right text-right mr-2"">
   
    ");
#nullable restore
#line 558 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
Write(Html.Kendo().Button()
    .Name("ListViewAndroidTasks_RefreshButton")
    .Icon("arrow-rotate-cw")
    .Content(Localizer["Refresh"].Value)
    .Events(x => x.Click("onListViewAndroidTasksRefresh"))
    .HtmlAttributes(new { submit = "border-primary bg-primary-light30 color-primary padding-5" })
    );

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n</div>\r\n\r\n<div>\r\n    ");
#nullable restore
#line 567 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
Write(Html.Kendo().ListView<MobileAgentTaskVM>()
    .Name("ListViewAndroidTasks")
    .TagName("ul")
    .HtmlAttributes(new { @class = "ox-list" })
    .ClientTemplateId("mobileDeviceTaskListViewTemplate")
    .DataSource(dataSource => dataSource.Ajax().Read(read => read.Action("All", "MobileDeviceTasks", new { mobileDeviceId = Model.Device.Id })).ServerOperation(false).PageSize(10))
    .Pageable(pageable => pageable.Refresh(true).ButtonCount(5).PageSizes(new int[] { 5, 15, 20 }))
    );

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
</div>

<style>
    #ListViewAndroidTasks {
        border: 0px;
    }

    .btn-none {
        background: none;
        border: none;
        cursor: pointer;
        display: flex;
        outline: none;
    }
</style>

<script>
    function onListViewAndroidTasksRefresh() {
        new ListView('ListViewAndroidTasks').reload();
    }

    function cancelTask(taskId) {
        var question = `");
#nullable restore
#line 624 "D:\Projects\Pelbefen\Console\Pelbefen.Web.Console\Views\Partial\MobileAgents\AndroidTasksView.cshtml"
       Write(Html.Raw(Localizer["Are you sure you want to cancel this task?"].Value));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"`;
        showConfirmDialog(question, function () {
            $.ajax({
                type: 'post',
                contentType: 'application/json; charset=utf-8',
                dataType: 'json',
                data: JSON.stringify(taskId),
                url: '/MobileDeviceTasks/CancelTask',
            }).done(function (result) {
                new ListView('ListViewAndroidTasks').reload();
            });
        });
    }

        //var connection = new signalR.HubConnectionBuilder().withUrl(""/itemChangeHub"").build();
        //async function start() {
        //    try {
        //        await connection.start();
        //        //connection.itemChangeHub.server.joinGroup(BUSINESS_OBJECT_TYPE_MOBILEDEVICEAGENT);

        //        //connection.invoke('JoinGroup', BUSINESS_OBJECT_TYPE_MOBILEDEVICEAGENT);
        //        console.log(""SignalR Connected."");
        //    } catch (err) {
        //        console.log(err);
        //        setTimeout(start, 5000);
     ");
            WriteLiteral(@"   //    }
        //};

        //connection.onclose(start);
        //connection.on(""ItemChanged"", function (obj, itemId, changeType) {
        //    console.log('changed item');
        //    new ListView('ListViewAndroidTasks').reload();
        //});


        //connection.start().then(function (e) {
        //    connection.invoke(""JoinGroup"", BUSINESS_OBJECT_TYPE_MOBILEDEVICEAGENT);
        //});


</script>");
        }
    }
}
#pragma warning restore 1591
