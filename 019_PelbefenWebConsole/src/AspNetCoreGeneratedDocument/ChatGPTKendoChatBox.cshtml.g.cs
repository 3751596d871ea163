#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.Encodings.Web;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Kendo.Mvc.UI;
    using Pelbefen.Web.Console.Models.AI.ChatGPT;
    using Pelbefen.Web.Console.Models.AI.AIPromptDefinition;
    #line default
    #line hidden
    #nullable restore
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"ed7de49425e296115bd330af6222c3c8f071516a221fe527f436e71e117a6cf9", @"/Views/Partial/AI/ChatGPT/ChatGPTKendoChatBox.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/AI/ChatGPT/ChatGPTKendoChatBox.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_AI_ChatGPT_ChatGPTKendoChatBox : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n<script>\r\n    let selectedCommandId = \"\";\r\n    let selectedCommandName = \"\";\r\n\r\n    async function onCommandExecute(ev) {\r\n        selectedCommandId = ev.item.id;\r\n        selectedCommandName = ev.item.text;\r\n\r\n        this.activeView(0);\r\n\r\n        var editor = $(\"#msgTxt\").data(\"kendoEditor\");\r\n        let prompt = editor.value();\r\n\r\n        let response = await AIResponse(prompt);\r\n\r\n        const output = {\r\n            id: kendo.guid(),\r\n            output: response,\r\n            prompt: prompt,\r\n            isRetry: false,\r\n            command: selectedCommandName\r\n        };\r\n\r\n        await addPromptOutput(output);\r\n    }\r\n\r\n    async function AIResponse(message) {\r\n        $(\"#loadingSpinner\").css(\"display\", \"flex\");\r\n\r\n        let result = \"loading...\";\r\n\r\n        try {\r\n            const response = await $.ajax({\r\n                type: \'post\',\r\n                contentType: \'application/json; charset=utf-8\',\r\n                url: \"/ChatGPT/SendMessage\",\r\n                data: JSON.stringify({ Mess");
            WriteLiteral(@"age: message, CommandType: """", SelectedPromptId: selectedCommandId }),
                dataType: 'json'
            });

            result = response.Response.replaceAll(""\n"", ""<br>"");

        } catch (error) {
            result = ""An error occurred while processing the request."";
        }

        $(""#loadingSpinner"").css(""display"", ""none"");

        return result;
    }

    function onToolbarButtonClick(e) {
        let popup = $(""#aiPopup"").data(""kendoPopup"");
        popup.close();
    }

    function addPromptOutput(output) {

        $('#AIResponsePlace2').append(new AITools().ChatGPTOutputMessage(output));

        console.log('addPromptOutput called')

        $(`#output-${output.id} .paste-btn`).on('click', function () {
            let outputText = $(this).closest('.k-card-body').find('.output-text').html();
            let editor = $(""#msgTxt"").data(""kendoEditor"");
            editor.value(outputText);
            setSendButtonEnable(outputText);
        });

 ");
            WriteLiteral(@"       $(`#output-${output.id} .copy-btn`).on('click', function () {
            let id = `output-${output.id}`;
            copyAIResponseAsTextToClipboard(id);
        });
    }

    function copyAIResponseAsTextToClipboard(id) {
        var r = document.createRange();
        let outputToCopy = document.querySelector(`[id=""${id}""] .output-text`);
        console.log(outputToCopy);
        r.selectNode(outputToCopy);
        window.getSelection().removeAllRanges();
        window.getSelection().addRange(r);
        try {
            document.execCommand('copy');
            window.getSelection().removeAllRanges();
        } catch (err) {
            console.log('Unable to copy!');
        }
    }
</script>

<div id=""aiPopup"">
    <div id=""aiprompt""></div>
");
#nullable restore
#line (46,5)-(47,34) 289 "/Views/Partial/AI/ChatGPT/ChatGPTKendoChatBox.cshtml"
    
    var model = new ChatGPTCommunicationVM();
    model.Message = "";
    model.CommandType = null;

#line default
#line hidden
#nullable disable
#nullable restore
#line (48,5)-(50,51) 323 "/Views/Partial/AI/ChatGPT/ChatGPTKendoChatBox.cshtml"
    
    var prompts = await ApiContext.AIPromptDefinitionClient.GetAllAsync();
    model.Prompts = Mapper.Map<List<AIPromptDefinitionVM>>(prompts).OrderBy(x => x.ShortcutText).ToList();

                
                        string spinner = @"<div id='loadingSpinner' class='loading-spinner h-100 justify-content-center align-items-center' style='display:none;'>
                        <div class='spinner-border text-primary' role='status'>
                            <span class='sr-only'>Loading...</span>
                        </div>
                    </div>
                    ";

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n    ");
#nullable restore
#line (58,5)-(106,7) 917 "/Views/Partial/AI/ChatGPT/ChatGPTKendoChatBox.cshtml"
    
    Write(Html.Kendo().AIPrompt()
        .Name("aiprompt")
        .ActiveView(1)
        .Events(ev =>
        {
            ev.CommandExecute("onCommandExecute");

        })
        .ToolbarItems(items =>
        {
            items.Add().Type(ItemType.Separator);
            items.Add()
                .Type(ItemType.Button)
                .Icon("x")
                .FillMode(ButtonFillMode.Flat)
                .Rounded(Rounded.Full)
                .ThemeColor(ThemeColor.Primary)
                .Click("onToolbarButtonClick");
        })
        .Views(views =>
        {
            views
                .Add()
                .Type(ViewType.Output)
                .ButtonText(Localizer["AI_Output"].Value)
                .ViewTemplate(spinner + "<div id='AIResponsePlace2'></div>");

            views
                .Add()
                .Type(ViewType.PromptCommands)
                .ButtonText(Localizer["AI_Commands"].Value)
                .PromptCommands(commands =>
                {
                    foreach (var prompt in model.Prompts)
                    {
                        commands.Add()
                            .Id(prompt.Id.ToString())
                            .Text(prompt.ShortcutText)
                            .Icon(prompt.ShortcutIcon);
                    }

                });

        }));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"
 </div>

<style>
    #aiprompt {
        z-index: 10000;
    }

    .k-skeleton {
        background-color: rgba(33, 37, 41, 0.4) !important;
    }

    .demo-wrapper {
        grid-template-columns: 180px 1fr;
    }

    .k-h4 {
        line-height: 26px;
        margin-bottom: 0;
    }

	.kd-nodata-wrapper{
		display: block !important;
		padding-top: 20px !important;
	}

    .kd-m-b {
        margin-bottom: 17px;
    }

    /* Breakpoints for full screen demo: max:599px, min:759px and max: 959 */
    @media (max-width: 678px), (min-width: 821px) and (max-width: 1038px), (min-width: 1241px) and (max-width: 1328px) {
      .demo-wrapper {
        grid-template-columns: 1fr;
      }

      .avatar {
        display: block !important;
      }

      .side-container {
        display: none !important;
      }

      .main-container {
        padding-bottom: 0;
      }

      .content-expanded {
        border-end-end-radius: 0;
        border-end-start-radius: 0;
      }
    }

    /* Breakpoint for full screen demo: max:359px */
    @media (max-width: 476px) {
      .avatar {
        width: 32px;
        height: 32px;
      }
    }

    .k-prompt {
        width: 370px !important;
        max-height: 470px;
        height: 450px;
    }

    .k-popup .k-prompt .k-card-subtitle {
        overflow: hidden;
        white-space: nowrap;
        text-overflow: ellipsis;
    }

    .k-popup .k-prompt .k-card-body {
        white-space: pre-line;
    }

    .demo-wrapper {
        position:relative;
        margin: auto;
        padding: 32px;
        width: 780px;
        height: 490px;
        gap: 32px;
        border-radius: 4px 4px 0 0;
        box-shadow: 0 0 12px 4px rgba(0, 0, 0, 0.08);
    }

    #aiprompt button.k-selected {
        color: #2a37d3 !important;
    }

    .selected-command {
        font-weight: bold;
    }

</style>");
        }
        #pragma warning restore 1998
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::AutoMapper.IMapper Mapper { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Pelbefen.Web.ApiClient.ApiContext ApiContext { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInject]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
