/*
 * Renders the reservations scheduler partial: a Kendo scheduler and context menu set up on the
 * server, plus the script, event template and styles that they call by name. During the render,
 * the page loads the issue types once and writes the reservation type's id and code, and the
 * user's permission checks, as literal text into the script. In the browser, both scheduler data
 * sources read through filterDate, and dataBound paints the events and hands reservable data to an
 * optional _page object. Clicking an empty slot starts a new reservation through IssuesCommon. The
 * context menu's open handler stores the clicked occurrence in selectedSchedulerEvent and the
 * select handler acts on it, so open must run before select.
 */
#pragma warning disable 1591

#line hidden
namespace AspNetCoreGeneratedDocument
{
    #line default
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Mvc.Diagnostics;
    using Microsoft.AspNetCore.Mvc.Localization;
    using Microsoft.AspNetCore.Mvc.NewtonsoftJson;
    using Microsoft.AspNetCore.Mvc.RazorPages;
    using Microsoft.AspNetCore.Mvc.ViewFeatures.Buffers;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Pelbefen.Shared;
    using Pelbefen.Web.Console.Helpers;
    using Pelbefen.Web.Console.Services.Navigation;
    using Microsoft.AspNetCore.Mvc.Razor;
    using Microsoft.AspNetCore.Mvc.TagHelpers;
    using Pelbefen.Web.ApiClient;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.HelpDesk.Reservation;

#line default
#line hidden
#nullable restore
    /// <summary>
    /// Tags the view class with SHA-256 checksums of its view source and of _ViewImports, and with
    /// its view path.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"67b41cf601063a70988cae1bc03a77a7d4483de2bab0ccb76a89363b03c2d7d9", @"/Views/Partial/Reservations/SchedulerView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/Partial/Reservations/SchedulerView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_Partial_Reservations_SchedulerView : Microsoft.AspNetCore.Mvc.Razor.RazorPage<System.Object>
    #nullable disable
    {
        #pragma warning disable 1998
        /// <summary>
        /// Writes all output in one pass, in source order: script, template, scheduler, menu, then
        /// styles. The issue-type lookup is the only await before output. If that call fails, the
        /// render stops after the leading line break.
        /// </summary>
        public override async System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");
#nullable restore
#line 4 "/Views/Partial/Reservations/SchedulerView.cshtml"
  
    // Fetches every issue type on each render and keeps the first one whose SystemTypeCode is
    // Reservation. If there is none, issueType is null and the ?. writes below output nothing, so
    // selectCategory receives '' for both the id and the code.
    var issueTypes = await apiContext.IssueTypes.GetAllAsync();
    var issueType = issueTypes
        .Where(x => x.SystemTypeCode == IssueTypeCode.Reservation)
        .FirstOrDefault();

#line default
#line hidden
#nullable disable
            // Starts the inline script. onSchedulerEdit cancels Kendo's own editor every time, so
            // a slot click never opens the built-in form. It returns for existing events, which
            // carry an Id, and for slots whose dateOnly start is before today's; otherwise it
            // opens category selection for a new issue.
            WriteLiteral(@"
<script>
     function onSchedulerEdit(e) {
        e.preventDefault();

        if(e.event.Id) return;

        if (dateOnly(e.event.start) < dateOnly(new Date())) {
            return;
        }

        if('");
#nullable restore
#line 17 "/Views/Partial/Reservations/SchedulerView.cshtml"
// The permission result is written inside a JS string and compared with 'True'. A C# true renders
// as True, so 'True' === 'True' passes; false renders as False and the branch is skipped.
Write(User.HasPermission(PermissionCode.PossibilityToAddReservation));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"' === 'True') {
            var data = {
                startDate: toLocalIso(e.event.start),
                endDate: toLocalIso(e.event.end)
            };
            new IssuesCommon().selectCategory('");
#nullable restore
#line 22 "/Views/Partial/Reservations/SchedulerView.cshtml"
// The id and the code go into quoted JS arguments. A null issueType writes nothing here, which
// leaves '' in the call.
Write(issueType?.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\', \'");
#nullable restore
#line 22 "/Views/Partial/Reservations/SchedulerView.cshtml"
Write(issueType?.SystemTypeCode);

#line default
#line hidden
#nullable disable
            // This literal and the next join into eventElement. filterDate is the Data handler of
            // both read requests, so each read sends the current view's start and end as
            // toDateString text. Before a view exists, it sends no extra fields.
            // onSchedulerDataBound colours each event that has a Color, finding it by its
            // data-uid.
            WriteLiteral("\', kendo.stringify(data));\r\n        }\r\n    }\r\n\r\n    function filterDate() {\r\n        var scheduler = $(\"#scheduler\").data(\"kendoScheduler\");\r\n\r\n        if (!scheduler.view()) {\r\n            console.log(\'no data\');\r\n            return {};\r\n        }\r\n        console.log(\'view\');\r\n        console.log(scheduler.view());\r\n        console.log(new Date(scheduler.view().startDate()).toDateString());\r\n        console.log(new Date(scheduler.view().endDate()).toDateString()) ;\r\n\r\n        var result = {\r\n            startDate: new Date(scheduler.view().startDate()).toDateString(),\r\n            endDate: new Date(scheduler.view().endDate()).toDateString()\r\n        }\r\n        return result;\r\n    }\r\n\r\n    function onSchedulerDataBound(e){\r\n        var view = this.view();\r\n        var events = this.dataSource.view();\r\n        var eventElement;\r\n        var event;\r\n\r\n        for (var idx = 0, length = events.length; idx < length; idx++) {\r\n            event = events[idx];\r\n            if (event.Color) {\r\n                event");
            // The list holds one record per loaded event, so a reservable booked three times is
            // passed three times. It goes to _page.refreshAssetAndAssetTyp only when a global
            // _page is set.
            WriteLiteral(@"Element = view.element.find(""[data-uid="" + event.uid + ""]"");
                //set the background of the element
                eventElement.css(""background-color"", event.Color);
                eventElement.css(""border-color"", event.Color);
            }
        }

        if (typeof _page !== ""undefined"" && _page) {
            var scheduler = $(""#scheduler"").data(""kendoScheduler"");

            var data = scheduler.dataSource.data().map(item => ({
                reservableId: item.ReservableId,
                reservableName: item.ReservableName,
                reservableTypeId: item.ReservableTypeId,
                reservableTypeName: item.ReservableTypeName,
                reservableKind: item.ReservableKind
            }));

            _page.refreshAssetAndAssetTyp(data);
        }
    }

    var selectedSchedulerEvent = null;

    function onSchedulerMenuOpen(e) {
        var scheduler = $(""#scheduler"").data(""kendoScheduler"");
        var uid = $(e.target).closest("".k-ev");
            // The selector '.k-ev' plus 'ent' joins across the two literals into .k-event.
            // selectedSchedulerEvent is replaced on every open and not cleared afterwards, so
            // select acts on the last opened event. If the click resolves to no occurrence, the
            // menu is kept from opening.
            WriteLiteral(@"ent"").data(""uid"");
        selectedSchedulerEvent = scheduler.occurrenceByUid(uid);

        if (!selectedSchedulerEvent) {
            e.preventDefault();
            return;
        }

        var menu = e.sender;

        var hasEditPermission = '");
#nullable restore
#line 111 "/Views/Partial/Reservations/SchedulerView.cshtml"
Write(User.HasPermission(PermissionCode.FullAccessToReservations));

#line default
#line hidden
#nullable disable
            // Details stays enabled. Edit and cancel need this permission, a dateOnly start no
            // earlier than today, and a status other than the cancelled code. StatusCode + ""
            // turns null into "null", so a missing status never counts as cancelled.
            WriteLiteral(@"' === 'True';

        var isPast = dateOnly(selectedSchedulerEvent.start) < dateOnly(new Date());

        var isCanceled = (selectedSchedulerEvent.StatusCode + """").toUpperCase() == ISSUE_STATUS_CODE_CANCELED;
        console.warn(isCanceled);
        menu.enable(""[data-action='details']"", true);

        var canModify = hasEditPermission && !isPast && !isCanceled;

        menu.enable(""[data-action='edit']"", canModify);
        menu.enable(""[data-action='cancel']"", canModify);
    }

    function prepareSchedulerMenu() {
            debugger;
        var menu = $(""#schedulerContextMenu"").data(""kendoContextMenu"");

        menu.enable("".k-item"", true);

        var canEdit = '");
#nullable restore
#line 136 "/Views/Partial/Reservations/SchedulerView.cshtml"
Write(User.HasPermission(PermissionCode.FullAccessToReservations));

#line default
#line hidden
#nullable disable
            WriteLiteral("\' === \'True\';\r\n\r\n        // jeśli pojawią się osobne uprawnienie do cancel → podmienić\r\n        var canCancel = \'");
#nullable restore
#line 139 "/Views/Partial/Reservations/SchedulerView.cshtml"
Write(User.HasPermission(PermissionCode.FullAccessToReservations));

#line default
#line hidden
#nullable disable
            // openReservationDetails ignores a falsy id and opens the details page in a new tab.
            // editReservation opens the issue edit window for event.Id, with the event title in
            // the translated caption. After a save, it closes that window and sets the scheduler
            // to its current view name again. cancelReservation rereads the events only inside
            // ReservationCommon's callback, and only if the scheduler still exists.
            WriteLiteral(@"' === 'True';

        var isPast = isPastEvent(selectedSchedulerEvent);

        menu.enable(""[data_action='edit']"", canEdit && !isPast);
        menu.enable(""[data_action='cancel']"", canCancel && !isPast);
    }

    function openReservationDetails(id) {
        if (!id) return;

        var url = '/Issues/Details?id=' + id;
        window.open(url, '_blank');
    }

    function editReservation(event) {
        var v = new CRUDView();

        v.windowName = 'WindowIssue';
        v.controllerName = 'Issues';

        v.editWindowTitle =
            translate('Editing reservation - {0}')
                .replace('{0}', event.title);

        v.onSaveSuccess = function () {

            new _Window('WindowIssue').close();

            var scheduler = $(""#scheduler"").data(""kendoScheduler"");

            scheduler.view(scheduler.view().name);
        }

        v.editModal(event.Id, true);
    }

    function cancelReservation(id) {
        var r = new ReservationCommon();
        r.cancelReservation(id, function () {
            var s = $(""#scheduler"").data(""kendoScheduler"");
            if (s) {
                s.dataSource.read();
            }
        });
    }

        $(document).on(""dblclick"", ""#scheduler .k-event"", function (e) {
        e.preventDefault();
        e.stopPropagation();
    });

    function onSchedulerMenuSelect(e) {
        var action = $(e.item).data(""action"");

        if (!selectedSchedulerEvent)
            return;

        switch (action) {

            case ""details"":
                openReservationDetails(selectedSchedulerEvent.Id);
                break;

            case ""edit"":
                editReservation(selectedSchedulerEvent);
                break;

            case ""cancel"":
                cancelReservation(selectedSchedulerEvent.Id);
                break;
        }
    }

    function isPastEvent(event) {
        if (!event || !event.start) return false;
        return new Date(event.start) ");
            // Closes the script. The < completes the comparison at the end of the previous
            // literal, so isPastEvent compares full timestamps rather than dates.
            WriteLiteral("< new Date();\r\n    }\r\n</script>\r\n\r\n");
            // Opens a tag-helper scope for the event template, and the delegate writes its body.
            // In this Kendo template, cancelled events get the crossed class and two diagonal SVG
            // lines. #: writes the title and reporter name HTML-encoded, and #= writes the HH:mm
            // times as they are.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "67b41cf601063a70988cae1bc03a77a7d4483de2bab0ccb76a89363b03c2d7d914335", async() => {
                WriteLiteral("\r\n    #if((data.StatusCode + \"\").toUpperCase() == ISSUE_STATUS_CODE_CANCELED) {#\r\n        <div class=\"template-container crossed\">\r\n            #: data.title  # (#: data.ReporterName #) #= kendo.toString(data.start,\'HH:mm\') # - #= kendo.toString(data.end,\'HH:mm\') #\r\n            <svg>\r\n                <line x1=\"0\" y1=\"100%\" x2=\"100%\" y2=\"0\" />\r\n                <line x1=\"0\" y1=\"0\" x2=\"100%\" y2=\"100%\" />\r\n            </svg>\r\n        </div>\r\n    #}else {#\r\n        <div class=\"template-container\">\r\n            #: data.title  # (#: data.ReporterName #) #= kendo.toString(data.start,\'HH:mm\') # - #= kendo.toString(data.end,\'HH:mm\') #\r\n        </div>\r\n    #}#\r\n");
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
            // Adds the id and type attributes. With type text/x-kendo-template the browser does
            // not run the body, and the id event-template is how EventTemplateId finds it.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_0);
            __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_1.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_1);
            // Runs the helpers. The delegate's body is rendered only when no helper has replaced
            // the content.
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            // Writes the finished element and closes the scope opened by Begin above.
            Write(__tagHelperExecutionContext.Output);
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
            WriteLiteral(@"


");
#nullable restore
#line 163 "/Views/Partial/Reservations/SchedulerView.cshtml"
// The scheduler opens on the server's current date. Create is the only edit enabled, and
// onSchedulerEdit cancels its editor, so new reservations go through the issue dialog instead.
Write(Html.Kendo()
    .Scheduler<ReservationVM>()
    .Name("scheduler")
    .Date(DateTime.Now)
    .Editable(editable =>
    {
        editable.Resize(false);
        editable.Move(false);
        editable.Destroy(false);
        editable.Create(true);
        editable.Update(false);
    })
    .Resources(r =>
    {
        // Maps each event's ReservedAssetId onto the Assets list, using AssetId, Name and Color
        // for value, text and colour. This list also reads through filterDate, so it follows the
        // visible date range.
        r.Add(x => x.ReservedAssetId)
            .Name("Assets")
            .Title("Assets")
            .DataTextField("Name")
            .DataValueField("AssetId")
            .DataColorField("Color")
            .DataSource(dataSource => dataSource
                .Ajax()
                .Read(read => read
                    .Action("AllReservedAssets", "Reservations")
                    .Data("filterDate")
                )
            );
    }
    )
    .Events(e =>
    {
        // DataBound colours the events and updates _page after each read. Edit fires on slot
        // clicks and is where new reservations start.
        e.DataBound("onSchedulerDataBound");
        e.Edit("onSchedulerEdit");
    })
    .EventTemplateId("event-template")
    .Views(views =>
    {
        views.DayView();
        views.WeekView();
        views.MonthView(month =>
        {
            // Month is the view shown first. Events size to their content, slots grow to fit, and
            // up to ten events show per day.
            month.Selected(true)
                .EventHeight("auto")
                .AdaptiveSlotHeight(true)
                .EventSpacing(1)
                .EventsPerDay(10);
        });
        views.AgendaView();
    })
    .HtmlAttributes(new { style = "border-radius:6px; overflow:hidden;" })
    .DataSource(d => d
        .Ajax()
       .Model(m =>
       {
           // The Id drives onSchedulerEdit's test for new versus existing events and is what the
           // menu actions pass on.
           m.Id(f => f.Id);
           // An event with no Title shows No title.
           m.Field(f => f.Title).DefaultValue("No title");
           m.Field(f => f.Color);
           // The Reservable fields are declared with types so that onSchedulerDataBound can read
           // them under these names.
           m.Field("ReservableId", typeof(Guid));
           m.Field("ReservableTypeId", typeof(Guid));
           m.Field("ReservableKind", typeof(int));
       })
       .Read(r => r.Action("All", "Reservations")
       .Data("filterDate"))
       .ServerOperation(true)
    )
); 

#line default
#line hidden
#nullable disable
            WriteLiteral("\r\n\r\n");
#nullable restore
#line 276 "/Views/Partial/Reservations/SchedulerView.cshtml"
// The menu opens on a click on any event inside #scheduler. Encoded(false) lets the icon span
// render as HTML. data_action is written out as data-action, which the open and select handlers
// read.
Write(Html.Kendo().ContextMenu()
        .Name("schedulerContextMenu")
        .Target("#scheduler")
        .Filter(".k-event")
        .ShowOn("click")
        .Items(items =>
        {
            items.Add()
                .Text($"<span class='fad fa-eye'></span> {SharedLocalizer["Details"].Value}")
                .Encoded(false)
                .HtmlAttributes(new { data_action = "details" });

            items.Add()
                .Text($"<span class='fad fa-pen'></span> {SharedLocalizer["Edit"].Value}")
                .Encoded(false)
                .HtmlAttributes(new { data_action = "edit" });

            items.Add()
                .Text($"<span class='fad fa-ban'></span> {SharedLocalizer["Cancel reservation"].Value}")
                .Encoded(false)
                .HtmlAttributes(new { data_action = "cancel" });

        })
        .Events(events =>
        {
            // Open runs first and picks the occurrence; Select then reads it.
            events.Select("onSchedulerMenuSelect");
            events.Open("onSchedulerMenuOpen");
        })); 

#line default
#line hidden
#nullable disable
            // .crossed stretches the SVG over the event so that its two lines form an X. Events
            // brighten on hover. Today is outlined in the primary colour in the month and week
            // views. Menu icons get a fixed width.
            WriteLiteral(@"

<style>
    /*    .k-event {
                        background-color: transparent;
                    }*/

    .crossed {
        position: relative;
    }

        .crossed svg {
            width: 100%;
            height: 100%;
            position: absolute;
            top: 0;
            left: 0;
        }

            .crossed svg line {
                stroke: black;
                stroke-width: 1;
            }

    #scheduler.k-scheduler .k-event {
        transition: filter 0.15s ease-in-out;
    }

        #scheduler.k-scheduler .k-event:hover {
            filter: brightness(1.15);
        }

    .k-scheduler .k-event {
        padding-right: 0px;
        padding: 2px;
    }

    /*    .template-container {
                        margin-top: -8px;
                    }*/

    .k-scheduler-monthview .k-today {
        border: 2px solid var(--kendo-color-primary);
    }

    .k-scheduler-weekview th.k-scheduler-cell.k-today {
        border-top: 2");
            // Continues the week-view rule for today that began in the previous literal.
            WriteLiteral(@"px solid var(--kendo-color-primary);
        color: var(--kendo-color-primary);
    }

    #schedulerContextMenu .k-link {
        display: flex;
        align-items: center;
    }

    #schedulerContextMenu .fad {
        width: 18px;
        margin-right: 10px;
        text-align: center;
        opacity: .8;
        display: inline-flex;
        align-items: center;
        justify-content: center;
    }
</style>");
        }
        #pragma warning restore 1998
        /// <summary>
        /// Supplies the localized labels for the three menu items.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
        /// <summary>
        /// Used only for the issue-type lookup during the render.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.ApiClient.ApiContext apiContext { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        /// <summary>
        /// Entry point for the Kendo scheduler and context menu builders.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<object> Html { get; private set; } = default!;
        /// <summary>
        /// Holds the current tag-helper element between Begin and End.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        /// <summary>
        /// Created on first use with the page's writing-scope callbacks, then reused for the rest
        /// of the page.
        /// </summary>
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
        /// <summary>
        /// Static, so the id and type attributes are shared by every instance of the view.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("id", new global::Microsoft.AspNetCore.Html.HtmlString("event-template"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/x-kendo-template", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
    }
}
#pragma warning restore 1591
