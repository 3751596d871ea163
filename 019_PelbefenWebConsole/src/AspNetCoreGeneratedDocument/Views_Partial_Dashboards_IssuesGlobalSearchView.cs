/*
 * Renders the ticket global-search dashboard widget: the shared editable header partial, an inline
 * script that drives a search combobox, the markup for two filter chip lists, the input, the
 * results popup and its footer, and the widget styles. On the server, the widget data picks which
 * chips start selected, and every visible text is localized. In the browser, triggerSearch sends
 * the input text and two chip-derived booleans to the Issues AllForGlobalSearch action, fills the
 * listbox with the returned rows and opens the popup. The key "text|openOnly|lastYear" is recorded
 * at search time, and any later change to the text or chips closes the popup. Focus can reopen the
 * popup only while the current key still equals that recorded key. The keyboard, mouse and focus
 * handlers all share the items array, activeIndex and the popup's is-open class.
 */
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using Microsoft.AspNetCore.Razor.TagHelpers;
    using Kendo.Mvc;
    using Kendo.Mvc.TagHelpers;
    using Kendo.Mvc.UI;
    using Kendo.Mvc.UI.Fluent;
    using Pelbefen.Web.Console;
    using Pelbefen.Web.Console.Models;
    using Pelbefen.Web.Console.Models.Core;
    using Pelbefen.Web.Console.Services.Navigation;
    using Pelbefen.Shared;
    using Pelbefen.Shared.Dashboards.Widgets;
    using Pelbefen.Web.Console.Models.HelpDesk.Issue;
    using Pelbefen.Web.Console.Models.Core.Dashboards;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum("Sha256", "7b77593b193b5e067746cbf9a4f977744ad9b58ef4a2f66d13b1c834d383ddad", "/Views/Partial/Dashboards/IssuesGlobalSearchView.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksum("Sha256", "db91dd00e5d24ce96e9e59023fc534032f8b40a089f1a76530c5780f49b5e553", "/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadata("Identifier", "/Views/Partial/Dashboards/IssuesGlobalSearchView.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdate]
    internal sealed class Views_Partial_Dashboards_IssuesGlobalSearchView : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<global::Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM>
    {
        /// <summary>
        /// Static attribute naming the header partial that every render of this view includes; its
        /// value feeds PartialTagHelper.Name and is also recorded as an attribute on the execution
        /// context.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("name", "~/Views/Partial/Dashboards/_EditableHeader.cshtml", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Context of the tag helper element being processed, set by Begin and replaced by End on
        /// the scope manager.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs every tag helper added to the current execution context; one runner instance serves
        /// the whole render.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Backing field for the lazily created scope manager; stays null until the first tag
        /// helper element is processed.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                // The manager is created on first use, with the page's writing-scope start and end
                // callbacks, so tag helper content is buffered instead of written straight to the
                // page.
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        /// <summary>
        /// Holds the partial tag helper for the header; a fresh instance is created on each render
        /// before its properties are set.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper;
        #pragma warning disable 1998
        /// <summary>
        /// Writes the whole widget in document order: the header partial, the script, the widget
        /// markup and the style block. The script appears before the elements it looks up, which is
        /// why its init runs on document ready.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral("\r\n");

            // Typed widget settings; ScopeFilter and IntervalFilter decide below which chip of
            // each filter list starts selected.
            var data = Model.GetData<WidgetIssuesGlobalSearchData>();

            WriteLiteral("\r\n");
            // Opens an execution context for a self-closing partial element; the body delegate is
            // empty because the element has no child content.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("partial", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.SelfClosing, "7b77593b193b5e067746cbf9a4f977744ad9b58ef4a2f66d13b1c834d383ddad7081", async() => {
            }
            );
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.PartialTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper);
            // The partial name comes from the static attribute, so the header view path is fixed
            // for this widget.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Name = (string)__tagHelperAttribute_0.Value;
            __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
            // The whole WidgetVM goes to the header partial, not just the search data, and it is
            // also recorded as the model attribute.
            __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model = (object)Model;
            __tagHelperExecutionContext.AddTagHelperAttribute("model", __Microsoft_AspNetCore_Mvc_TagHelpers_PartialTagHelper.Model, global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            // When no tag helper replaced the content, the element's own (empty) child content is
            // rendered into the output.
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Ends the scope so the context of any enclosing element is restored before the
            // literal script text is written.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();

            // Script state shared by all handlers: items holds one entry per rendered row,
            // activeIndex -1 means no highlighted row, and lastSearchedKey stays null until the
            // first search so no filter key can match it. usesTopLayer and usesAnchor record which
            // popup positioning mode init chose. repositionQueued limits JS repositioning to one
            // run per animation frame.
            WriteLiteral("\r\n\r\n<script>\r\n    (function() {\r\n        var wrapper, input, clearBtn, popup, listbox, searchBtn, statusEl, footerLink;\r\n        var items = [];\r\n        var activeIndex = -1;\r\n        var lastSearchedKey = null;\r\n        var usesTopLayer = false;\r\n        var usesAnchor = false;\r\n        var repositionQueued = false;\r\n\r\n        var TXT_SEARCH = ");
            // Each localized text is serialized to JSON and written raw so it lands in the script
            // as a quoted JavaScript string literal rather than HTML-encoded text.
            Write(Html.Raw(Json.Serialize(Localizer["Search"].Value)));
            WriteLiteral(";\r\n        var TXT_SEARCHING = ");
            Write(Html.Raw(Json.Serialize(Localizer["Searching..."].Value)));
            WriteLiteral(";\r\n        var TXT_PLACEHOLDER_DEFAULT = ");
            Write(Html.Raw(Json.Serialize(Localizer["Search in tickets"].Value)));
            WriteLiteral(";\r\n        var TXT_PLACEHOLDER_FOCUS = ");
            Write(Html.Raw(Json.Serialize(Localizer["Type and press Enter or click Search"].Value)));
            WriteLiteral(";\r\n        var TXT_STATUS_SEARCHING = ");
            Write(Html.Raw(Json.Serialize(Localizer["Searching tickets..."].Value)));
            WriteLiteral(";\r\n        var TXT_STATUS_RESULTS = ");
            // The "{0}" placeholder is filled in by triggerSearch with the row count; for 7 rows
            // the status reads as the message with 7 in that place. Only the first occurrence is
            // replaced.
            Write(Html.Raw(Json.Serialize(Localizer["{0} results found. Use arrow keys to browse."].Value)));
            WriteLiteral(";\r\n        var TXT_STATUS_ONE_RESULT = ");
            Write(Html.Raw(Json.Serialize(Localizer["1 result found. Use arrow keys to browse."].Value)));
            WriteLiteral(";\r\n        var TXT_STATUS_NO_RESULTS = ");
            Write(Html.Raw(Json.Serialize(Localizer["No results found."].Value)));
            WriteLiteral(";\r\n        var TXT_STATUS_ERROR = ");
            Write(Html.Raw(Json.Serialize(Localizer["Search failed. Please try again."].Value)));
            WriteLiteral(";\r\n        var ISSUE_DETAILS_URL_TEMPLATE = ");
            // The details URL is built once with the token __ID__ as the id; buildIssueUrl later
            // swaps that token for the URI-encoded issue id, so no server round trip is needed per
            // row.
            Write(Html.Raw(Json.Serialize(Url.Action("Details", "Issues", new { id = "__ID__" }))));
            // The filter getters treat a chip list as "on" when its selected chip has id 1; the
            // loose == matches the string attribute "1". getFilterKey joins the text and both
            // flags, for example "printer|true|false", and is the value compared with
            // lastSearchedKey. init returns early without wrapper or input. Otherwise it tries to
            // promote the popup to the top layer, enables CSS anchoring only together with top
            // layer, wires all listeners and adds resize and capture-phase scroll listeners only
            // when JS positioning is needed. In the top-layer branch of positionPopup, the left
            // edge is clamped 8px inside the viewport. For example, with a viewport of 1200, a
            // popup of 800 and an input at left 600, the left edge is max(8, min(600, 392)) = 392.
            WriteLiteral(@";

        function buildIssueUrl(id) {
            return ISSUE_DETAILS_URL_TEMPLATE.replace(""__ID__"", encodeURIComponent(id));
        }

        function getOnlyOpenIssues() {
            return $('#issueGlobalSearchChipList').data('kendoChipList').select().attr('id') == 1;
        }

        function getLastYear() {
            return $('#issueGlobalSearchChipList2').data('kendoChipList').select().attr('id') == 1;
        }

        function getFilterKey() {
            return input.value + ""|"" + getOnlyOpenIssues() + ""|"" + getLastYear();
        }

        $(document).ready(init);

        function init() {
            wrapper = document.getElementById(""issueGlobalSearchWrapper"");
            input = document.getElementById(""issueGlobalSearchInput"");
            clearBtn = document.getElementById(""issueGlobalSearchClearBtn"");
            popup = document.getElementById(""issueGlobalSearchPopup"");
            listbox = document.getElementById(""issueGlobalSearchListbox"");
            searchBtn = document.getElementById(""issueSearchButton"");
            statusEl = document.getElementById(""issueGlobalSearchStatus"");
            footerLink = document.getElementById(""globalSearchGoToIssueGridBtn"");
            if (!wrapper || !input) return;

            // Popup zostaje w DOM tuż za polem (kolejność DOM = kolejność wizualna, WCAG 2.4.3).
            // Żeby nie ucinał go overflow:hidden kafelków, promujemy go do top-layer (Popover API).
            // Jest ""otwarty"" na stałe - widoczność steruje klasa .is-open.
            try {
                if (typeof popup.showPopover === ""function"") {
                    popup.showPopover();
                    usesTopLayer = true;
                    popup.classList.add(""is-top-layer"");
                }
            } catch (err) {
                usesTopLayer = false;
            }

            // Przy CSS anchor positioning przeglądarka sama trzyma popup przy inpucie
            // (bez opóźnienia przy scrollu). Bez wsparcia - fallback na pozycjonowanie w JS.
            usesAnchor = usesTopLayer
                && window.CSS && typeof CSS.supports === ""function""
                && CSS.supports(""anchor-name"", ""--pelbefen-test"");
            if (usesAnchor) popup.classList.add(""is-anchored"");

            input.addEventListener(""keydown"", onInputKeyDown);
            input.addEventListener(""input"", onInputChanged);
            input.addEventListener(""focus"", onInputFocus);
            input.addEventListener(""blur"", onInputBlur);
            clearBtn.addEventListener(""click"", onClearClick);
            clearBtn.addEventListener(""focus"", maybeReopenOnFocus);
            popup.addEventListener(""keydown"", onPopupKeyDown);
            wrapper.addEventListener(""focusout"", onFocusOut);
            popup.addEventListener(""focusout"", onFocusOut);
            if (searchBtn) {
                searchBtn.addEventListener(""focus"", maybeReopenOnFocus);
                searchBtn.addEventListener(""focusout"", onFocusOut);
            }
            document.addEventListener(""click"", onDocumentClick);

            if (!usesAnchor) {
                window.addEventListener(""resize"", queueReposition);
                window.addEventListener(""scroll"", queueReposition, true);
            }

            var chip1 = $('#issueGlobalSearchChipList').data('kendoChipList');
            var chip2 = $('#issueGlobalSearchChipList2').data('kendoChipList');

            $('#issueGlobalSearchChipList').attr(
                'aria-label',
                ");
            // Localized accessible name for the status chip list, written raw as a JavaScript
            // string literal inside the attr call.
            Write(Html.Raw(Json.Serialize(Localizer["Ticket status"].Value)));
            WriteLiteral(@"
            );

            $('#issueGlobalSearchChipList2').attr(
                'aria-label',
                ");
            // Localized accessible name for the time-range chip list, inserted the same way.
            Write(Html.Raw(Json.Serialize(Localizer["Time range"].Value)));
            WriteLiteral(@"
            );

            // Zmiana chipów unieważnia dotychczasowe wyniki tak samo jak zmiana tekstu.
            if (chip1) {
                enforceChipRadioBehavior(chip1);
                chip1.bind('change', onChipChanged);
            }

            if (chip2) {
                enforceChipRadioBehavior(chip2);
                chip2.bind('change', onChipChanged);
            }

            updateFiltersAria();
        }

        function onChipChanged() {
            updateFiltersAria();
            invalidateIfStale();
        }

        function announce(text) {
            if (statusEl) statusEl.textContent = text;
        }

        function isInsideWidget(node) {
            return !!node && (wrapper.contains(node) || popup.contains(node) || node === searchBtn);
        }

        // Blokujemy utratę fokusu przez pole, ale nie dla ctrl/cmd/środkowego klika
        // (natywne ""otwórz w nowej karcie"").
        function preventFocusLoss(evt) {
            if (!evt.ctrlKey && !evt.metaKey && evt.button !== 1) {
                evt.preventDefault();
            }
        }

        function positionPopup() {
            if (usesAnchor) return;

            var rect = input.getBoundingClientRect();

            popup.style.width = rect.width + ""px"";

            if (usesTopLayer) {
                // min-width may make the popup wider than the input - keep it inside the viewport
                // (clientWidth excludes the scrollbar, unlike innerWidth).
                var viewportWidth = document.documentElement.clientWidth;
                popup.style.left = Math.max(8, Math.min(rect.left, viewportWidth - 8 - popup.offsetWidth)) + ""px"";
                popup.style.top = rect.bottom + ""px"";
            } else {
                var wrapperRect = wrapper.getBoundingClientRect();
                popup.style.left = (rect.left - wrapperRect.left) + ""px"";
                popup.style.top = (rect.bottom - wrapperRect.top) + ""px"";
            }
        }
");
            // queueReposition skips the work when a frame is already pending or the popup is
            // closed, and it checks is-open again inside the frame because the popup may close in
            // between. maybeReopenOnFocus needs three things: rendered rows, a closed popup and a
            // filter key equal to the one searched, so focus never shows results for different
            // inputs. The focus and blur handlers swap the placeholder only while the input is
            // empty.
            WriteLiteral(@"
        function queueReposition() {
            if (repositionQueued || !popup.classList.contains(""is-open"")) return;
            repositionQueued = true;
            window.requestAnimationFrame(function() {
                repositionQueued = false;
                if (popup.classList.contains(""is-open"")) positionPopup();
            });
        }

        // Wejście z powrotem w widget przywraca panel tylko wtedy, gdy wyniki
        // są policzone dla aktualnego tekstu i filtrów.
        function maybeReopenOnFocus() {
            if (items.length > 0 && !popup.classList.contains(""is-open"") && getFilterKey() === lastSearchedKey) {
                openPopup();
            }
        }

        function onInputFocus() {
            if (!input.value) setPlaceholder(TXT_PLACEHOLDER_FOCUS);
            maybeReopenOnFocus();
        }

        function onInputBlur() {
            if (!input.value) setPlaceholder(TXT_PLACEHOLDER_DEFAULT);
        }

        function setPlaceholder(text");
            // setPlaceholder returns early when the text is unchanged. Otherwise it fades the
            // input out for 150ms, swaps the placeholder and fades it back in. Typing shows the
            // clear button only for non-empty text, and the popup is closed as soon as the key no
            // longer matches. Rows are kept, so restoring the same text and chips lets focus
            // reopen them. Clearing closes the popup and returns focus to the input. Enter on a
            // highlighted row opens it, and Enter with no highlight starts a search.
            WriteLiteral(@") {
            if (input.placeholder === text) return;
            input.style.transition = ""opacity 150ms"";
            input.style.opacity = 0;
            setTimeout(function() {
                input.placeholder = text;
                input.style.opacity = 1;
            }, 150);
        }

        function onInputChanged() {
            clearBtn.hidden = !input.value;
            invalidateIfStale();
        }

        function invalidateIfStale() {
            if (getFilterKey() !== lastSearchedKey && popup.classList.contains(""is-open"")) {
                closePopup();
            }
        }

        function onClearClick() {
            input.value = """";
            clearBtn.hidden = true;
            closePopup();
            input.focus();
        }

        function onInputKeyDown(e) {
            if (e.key === ""Enter"") {
                e.preventDefault();
                if (activeIndex > -1 && items[activeIndex]) {
                    if (e.ctrlKey || e.metaKey) ");
            // With Ctrl or Cmd, the highlighted row opens in a new tab with noopener; otherwise
            // its select closes the popup and navigates. When the popup is closed, Alt+ArrowDown
            // reopens the existing rows only if the key still matches, and plain ArrowDown always
            // runs a new search. When it is open, plain ArrowDown moves the highlight and
            // Alt+ArrowDown does nothing. ArrowUp acts only while the popup is open: with Alt it
            // closes the popup, otherwise it moves up.
            WriteLiteral(@"{
                        window.open(items[activeIndex].getUrl(), ""_blank"", ""noopener"");
                    } else {
                        items[activeIndex].select();
                    }
                } else {
                    triggerSearch();
                }
            } else if (e.key === ""ArrowDown"") {
                e.preventDefault();
                if (!popup.classList.contains(""is-open"")) {
                    if (e.altKey && items.length > 0 && getFilterKey() === lastSearchedKey) openPopup();
                    else triggerSearch();
                } else if (!e.altKey) {
                    moveActive(1);
                }
            } else if (e.key === ""ArrowUp"") {
                e.preventDefault();
                if (popup.classList.contains(""is-open"")) {
                    if (e.altKey) closePopup();
                    else moveActive(-1);
                }
            } else if (e.key === ""Escape"" && popup.classList.contains(""is-open"")) {
            ");
            // Escape in the input only closes the popup. onPopupKeyDown also returns focus to the
            // input, because focus may be on the footer link. moveActive wraps at both ends; with
            // 3 rows, -1 → 0 going down, 2 → 0 going down and 0 → 2 going up. It does nothing when
            // there are no rows. setActive first clears the previous row's selected state.
            WriteLiteral(@"    e.preventDefault();
                closePopup();
            }
        }

        // Esc na linku w stopce zamyka panel i wraca do pola.
        function onPopupKeyDown(e) {
            if (e.key === ""Escape"" && popup.classList.contains(""is-open"")) {
                e.preventDefault();
                closePopup();
                input.focus();
            }
        }

        function moveActive(delta) {
            if (!items.length) return;
            var next = activeIndex + delta;
            if (next < 0) next = items.length - 1;
            if (next >= items.length) next = 0;
            setActive(next);
        }

        function setActive(index) {
            if (activeIndex > -1 && items[activeIndex]) {
                items[activeIndex].el.setAttribute(""aria-selected"", ""false"");
                items[activeIndex].el.classList.remove(""active"");
            }
            activeIndex = index;
            if (activeIndex > -1 && items[activeIndex]) {
              ");
            // The highlighted row is exposed through aria-activedescendant while real focus stays
            // in the input, and it is scrolled only as far as needed to be visible. Index -1
            // removes the attribute. Focus leaving to an element outside the widget, or to nothing
            // (a null relatedTarget), closes the popup, and so does a click outside. openPopup
            // positions the popup before showing it so it never appears at a stale spot.
            // closePopup always drops the highlight.
            WriteLiteral(@"  var el = items[activeIndex].el;
                el.setAttribute(""aria-selected"", ""true"");
                el.classList.add(""active"");
                input.setAttribute(""aria-activedescendant"", el.id);
                el.scrollIntoView({ block: ""nearest"" });
            } else {
                input.removeAttribute(""aria-activedescendant"");
            }
        }

        function onFocusOut(e) {
            if (isInsideWidget(e.relatedTarget)) return;
            closePopup();
        }

        function onDocumentClick(e) {
            if (isInsideWidget(e.target)) return;
            closePopup();
        }

        function openPopup() {
            positionPopup();
            popup.classList.add(""is-open"");
            input.setAttribute(""aria-expanded"", ""true"");
        }

        function closePopup() {
            popup.classList.remove(""is-open"");
            input.setAttribute(""aria-expanded"", ""false"");
            setActive(-1);
        }

        function rende");
            // renderItems resets the highlight, the items array and the listbox before building
            // one row per result, with ids issueGlobalSearchOption-0, -1 and so on for
            // aria-activedescendant. A missing CreatedDate gives an empty date cell. Every cell
            // links to the same details URL so native open-in-new-tab works. Mousedown keeps focus
            // in the input unless a modifier or the middle button is used. A plain link click is
            // cancelled and routed through select, which closes the popup and navigates. The popup
            // opens even for zero rows.
            WriteLiteral(@"rItems(dataItems) {
            setActive(-1);
            items = [];
            listbox.innerHTML = """";

            (dataItems || []).forEach(function(issue, idx) {
                var row = document.createElement(""tr"");
                row.id = ""issueGlobalSearchOption-"" + idx;
                row.setAttribute(""role"", ""option"");
                row.setAttribute(""aria-selected"", ""false"");
                row.className = ""pelbefen-combobox-option"";

                var created = issue.CreatedDate
                    ? kendo.toString(new Date(issue.CreatedDate), ""dd/MM/yyyy HH:mm:ss"")
                    : """";
                var issueUrl = buildIssueUrl(issue.Id);

                // tabindex=""-1"": fokus zostaje w polu (aria-activedescendant), Tab nie wchodzi w wiersze.
                row.innerHTML =
                    '<td><a class=""pelbefen-row-link"" tabindex=""-1"" href=""' + issueUrl + '"">' + escapeHtml(issue.StatusName) + '</a></td>' +
                    '<td><a class=""pelbefen-row-link"" tabindex=""-1"" href=""' + issueUrl + '"">' + escapeHtml(issue.Number) + '</a></td>' +
                    '<td><a class=""pelbefen-row-link"" tabindex=""-1"" href=""' + issueUrl + '"">' + escapeHtml(issue.Subject) + '</a></td>' +
                    '<td><a class=""pelbefen-row-link"" tabindex=""-1"" href=""' + issueUrl + '"">' + created + '</a></td>';

                var item = {
                    el: row,
                    getUrl: function() { return issueUrl; },
                    select: function() {
                        closePopup();
                        Navigation.goToIssue(issue.Id);
                    }
                };

                row.addEventListener(""mousedown"", preventFocusLoss);
                row.addEventListener(""mouseenter"", function() { setActive(idx); });

                row.querySelectorAll("".pelbefen-row-link"").forEach(function(link) {
                    link.addEventListener(""click"", function(evt) {
                        if (evt.ctrlKey || evt.metaKey || evt.button === 1) {
                            return;
                        }

                        evt.preventDefault();
                        item.select();
                    });
                });

                listbox.appendChild(row);
                items.push(item);
            });

            openPopup();
        }

        function escapeHtml(str) {
            if (str === null || str === undefined) return """";
            return String(str).replace(/&/g, ""&amp;"").replace(/</g, ""&lt;"").replace(/>/g, ""&gt;"");
        }

        function updateButton(text, loading) {
            var btn = $(searchBtn);
            var buttonText = btn.find("".k-button-text"");

            buttonText.text(text);

            btn.find("".pelbefen-search-loading-icon"").remove();

            if (loading) {
                $('<span class=""pelbefen-search-loading-icon k-icon k-i-loading""></span>')
                    .insertBefore(buttonText);
            }
        }

        function loadIssues(fil");
            // GET request carrying the raw text and both booleans; the returned jQuery promise
            // lets triggerSearch attach done and fail handlers.
            WriteLiteral(@"terValue, onlyOpenIssues, lastYear) {
            return $.ajax({
                url: """);
            // Endpoint address resolved on the server from the Issues controller's
            // AllForGlobalSearch action.
            Write(Url.Action("AllForGlobalSearch", "Issues"));
            // triggerSearch is placed on window because the Kendo button's Click option names it
            // as a string. It sets lastSearchedKey before the request, in the same format as
            // getFilterKey, so the rows from this request are tied to the inputs read at that
            // moment. The footer link is updated at the same time. A response without Data is
            // treated as an empty list.
            WriteLiteral(@""",
                method: ""GET"",
                data: { globalSearch: filterValue, onlyOpenIssues: onlyOpenIssues, lastYear: lastYear }
            });
        }

        window.triggerSearch = function() {
            updateButton(TXT_SEARCHING, ""k-icon k-i-loading"");
            announce(TXT_STATUS_SEARCHING);
            listbox.setAttribute(""aria-busy"", ""true"");

            var filterValue = input.value;
            var onlyOpenIssues = getOnlyOpenIssues();
            var lastYear = getLastYear();
            lastSearchedKey = filterValue + ""|"" + onlyOpenIssues + ""|"" + lastYear;

            updateGlobalSearchIssueGridLink();

            loadIssues(filterValue, onlyOpenIssues, lastYear)
                .done(function(resp) {
                    var list = resp.Data || [];
                    renderItems(list);
                    updateButton(TXT_SEARCH, """");
                    listbox.setAttribute(""aria-busy"", ""false"");
                    if (list.length === 0) announce(TXT");
            // The live-region message depends on the count: 0 gives the no-results text, 1 the
            // singular text, and more fill "{0}". On failure, the button and aria-busy are
            // restored and an error is announced, but the listbox is left as it was. The footer
            // link carries the same three filters to the ticket list, with the text URI-encoded;
            // "a b" becomes globalSearch=a%20b.
            WriteLiteral(@"_STATUS_NO_RESULTS);
                    else if (list.length === 1) announce(TXT_STATUS_ONE_RESULT);
                    else announce(TXT_STATUS_RESULTS.replace(""{0}"", list.length));
                })
                .fail(function() {
                    updateButton(TXT_SEARCH, """");
                    listbox.setAttribute(""aria-busy"", ""false"");
                    announce(TXT_STATUS_ERROR);
                });
        };

        function updateGlobalSearchIssueGridLink() {
            var onlyOpenIssues = getOnlyOpenIssues();
            var lastYear = getLastYear();
            var globalSearch = encodeURIComponent(input.value);

            footerLink.href =
                `/Issues?globalSearch=${globalSearch}&onlyOpenIssues=${onlyOpenIssues}&lastYear=${lastYear}`;
        }

        function updateChipListAriaSelected(chipListId) {
            var chipList = $('#' + chipListId).data('kendoChipList');

            if (!chipList) {
                return;
            }

  ");
            // Each chip's aria-selected is recomputed from the list's current selection, so screen
            // readers see the radio-like state after every change. updateFiltersAria refreshes
            // both lists.
            WriteLiteral(@"          var selected = chipList.select();

            $('#' + chipListId + ' .k-chip').each(function() {
                $(this).attr(
                    'aria-selected',
                    $(this).is(selected) ? 'true' : 'false'
                );
            });
        }

        function updateFiltersAria() {
            updateChipListAriaSelected('issueGlobalSearchChipList');
            updateChipListAriaSelected('issueGlobalSearchChipList2');
        }

        // ChipList w trybie Single pozwalałby odznaczyć wybrany chip - blokujemy to (zachowanie jak radio).
        function enforceChipRadioBehavior(chipList) {
            var element = chipList.element[0];

            function blockDeselect(e) {
                var chip = e.target.closest('.k-chip');

                if (!chip || !element.contains(chip)) {
                    return;
                }

                var selected = chipList.select();

                if (selected && selected.length && selected[0] =");
            // The click and keydown listeners are registered in the capture phase so they run
            // before the chip list's own handlers. A click, Enter or Space on the already selected
            // chip is cancelled, so exactly one chip per list stays selected once one is chosen.
            // The markup that follows gives the heading the id that the input uses as its label.
            WriteLiteral(@"== chip) {
                    e.preventDefault();
                    e.stopPropagation();
                    e.stopImmediatePropagation();

                    updateFiltersAria();
                }
            }

            element.addEventListener('click', blockDeselect, true);

            element.addEventListener('keydown', function(e) {
                if (e.key === 'Enter' || e.key === ' ') {
                    blockDeselect(e);
                }
            }, true);
        }
    })();
</script>

<div class=""m-0 p-0"" style=""height:100%;"">
    <div class=""m-3"">
        <div class=""row"">
            <div class=""col-auto"">
                <h2 id=""issueGlobalSearchHeading"" style=""font-size: 1.8rem; font-weight:500;"">
                    <i class=""far fa-search""></i>
                    ");
            // Translated widget title, HTML-encoded by Write; it also serves as the input's
            // accessible name through aria-labelledby.
            Write(Model.Definition.TitleTranslated);
            WriteLiteral(@"
                </h2>
            </div>
            <div class=""col d-flex justify-content-end"">

                ");
            // Status filter: the chip with id 1 means open tickets only and the chip with id 0
            // means all statuses. If ScopeFilter matches neither, no chip starts selected and
            // getOnlyOpenIssues returns false.
            Write(Html.Kendo().ChipList()
                .Name("issueGlobalSearchChipList")
                .FillMode(ChipFillMode.Outline)
                .Size(ComponentSize.Small)
                .ItemSize(ComponentSize.Small)
                .Selectable(ChipListSelectableMode.Single).HtmlAttributes(new { @class = "mr-1" }).Items(x =>
                {
                    x.Add().Label(Localizer["opened"].Value)
                    .HtmlAttributes(new { id = 1 }).Selected(data.ScopeFilter == WidgetIssueSearchScopeFilter.OpenOnly);
                    x.Add().Label(Localizer["all statuses"].Value)
                    .HtmlAttributes(new { id = 0 }).Selected(data.ScopeFilter == WidgetIssueSearchScopeFilter.AllTime);
                }));
            WriteLiteral("\r\n\r\n                ");
            // Time filter built the same way: id 1 limits results to the last year and id 0 means
            // all time, chosen from IntervalFilter.
            Write(Html.Kendo().ChipList()
                .Name("issueGlobalSearchChipList2")
                .FillMode(ChipFillMode.Outline)
                .Size(ComponentSize.Small)
                .ItemSize(ComponentSize.Small)
                .Selectable(ChipListSelectableMode.Single).HtmlAttributes(new { @class = "ml-1 pl-2  k-border-solid k-border-border k-border k-border-t-0 k-border-b-0 k-border-r-0" }).Items(x =>
                {
                    x.Add().Label(Localizer["last year"].Value)
                    .HtmlAttributes(new { id = 1 }).Selected(data.IntervalFilter == WidgetIssueSearchIntervalFilter.Interval);
                    x.Add().Label(Localizer["all time"].Value)
                    .HtmlAttributes(new { id = 0 }).Selected(data.IntervalFilter == WidgetIssueSearchIntervalFilter.AllTime);
                }));
            // The text input is marked up as an ARIA combobox that controls the results tbody; the
            // browser's own autocomplete is switched off so it cannot cover the popup.
            WriteLiteral(@"
            </div>
        </div>
        <div class=""mt-3"">

            <div class=""row"">
                <div class=""col pr-1"">
                    <div id=""issueGlobalSearchWrapper"" class=""pelbefen-combobox-wrapper"">
                        <div class=""k-input k-input-md k-rounded-md k-input-solid pelbefen-combobox-input-wrap"">
                            <input type=""text""
                                   id=""issueGlobalSearchInput""
                                   class=""k-input-inner""
                                   role=""combobox""
                                   aria-expanded=""false""
                                   aria-haspopup=""listbox""
                                   aria-controls=""issueGlobalSearchListbox""
                                   aria-autocomplete=""list""
                                   aria-labelledby=""issueGlobalSearchHeading""
                                   autocomplete=""off""");
            WriteLiteral("\r\n                                   placeholder=\"");
            // Starts with the same text as TXT_PLACEHOLDER_DEFAULT, so the fade swaps on focus and
            // blur move between two consistent values.
            Write(Localizer["Search in tickets"].Value);
            WriteLiteral("\" />\r\n                            <button type=\"button\"\r\n                                    id=\"issueGlobalSearchClearBtn\"\r\n                                    class=\"pelbefen-combobox-clear\"\r\n                                    aria-label=\"");
            // Accessible name for the icon-only clear button, taken from the shared resources; the
            // button starts hidden until text is typed.
            Write(SharedLocalizer["Clear"].Value);
            // The visually hidden polite status region receives every announce call. The popup
            // uses popover="manual" so showPopover keeps it in the top layer with no light
            // dismiss, and visibility is left to the is-open class. The table has
            // role=presentation so the tbody listbox and its option rows carry the semantics.
            WriteLiteral(@"""
                                    hidden>
                                <i class=""far fa-xmark"" aria-hidden=""true""></i>
                            </button>
                        </div>

                        <div id=""issueGlobalSearchStatus"" class=""pelbefen-visually-hidden"" aria-live=""polite"" role=""status""></div>

                        <div id=""issueGlobalSearchPopup"" class=""pelbefen-combobox-popup"" popover=""manual"">
                            <div class=""pelbefen-combobox-results"" tabindex=""-1"">
                                <table class=""pelbefen-combobox-table"" role=""presentation"">
                                    <thead>
                                        <tr>
                                            <th style=""width:100px;""><strong>");
            // Column headers use the issue grid model's resources; their widths sum to 800px,
            // matching the popup's minimum width.
            Write(ModelLocalizer["Status"].Value);
            WriteLiteral("</strong></th>\r\n                                            <th style=\"width:200px;\"><strong>");
            Write(ModelLocalizer["Number"].Value);
            WriteLiteral("</strong></th>\r\n                                            <th style=\"width:300px;\"><strong>");
            Write(ModelLocalizer["Subject"].Value);
            WriteLiteral("</strong></th>\r\n                                            <th style=\"width:200px;\"><strong>");
            Write(ModelLocalizer["Created date"].Value);
            WriteLiteral("</strong></th>\r\n                                        </tr>\r\n                                    </thead>\r\n                                    <tbody id=\"issueGlobalSearchListbox\" role=\"listbox\"");
            WriteLiteral("\r\n                                           aria-label=\"");
            Write(Localizer["Search results"].Value);
            // The footer link points to "#" until the first search sets its query string.
            WriteLiteral(@"""></tbody>
                                </table>
                            </div>
                            <div class=""pelbefen-combobox-footer d-flex justify-content-between align-items-center"">
                                <div>
                                    <a id=""globalSearchGoToIssueGridBtn""
                                       class=""pelbefen-combobox-footer-link""
                                       href=""#"">
                                        <i class=""far fa-list mr-1"" aria-hidden=""true""></i>
                                        ");
            Write(Localizer["Show as ticket list"].Value);
            WriteLiteral(@"
                                    </a>
                                </div>
                                <div>
                                    <span class=""text-muted"">");
            // Informational note about the result cap; the rendering code itself shows every row
            // the endpoint returns.
            Write(Localizer["The search shows a maximum of 20 results."]);
            WriteLiteral("</span>\r\n                                </div>\r\n                            </div>\r\n                        </div>\r\n                    </div>\r\n                </div>\r\n                <div class=\"col-auto pl-1\">\r\n                    ");
            // The id attribute gives the button the id that the script looks up as searchBtn, and
            // its Click handler is the window-level triggerSearch. updateButton expects the
            // Kendo-rendered .k-button-text span inside it.
            Write(Html.Kendo().Button()
                   .Name("button-send")
                   .Enable(true)
                   .Content(Localizer["Search"].Value)
                   .HtmlAttributes(new { style = "min-width:140px; width:100%;", @class = "", type = "button", id = "issueSearchButton" })
                   .Events(e => { e.Click("triggerSearch"); }));
            // The wrapper is relatively positioned for the fallback mode, in which positionPopup
            // computes offsets from the wrapper's box. The anchor-name on the input is the name
            // that the anchored popup rule refers to.
            WriteLiteral(@"
                </div>
            </div>
        </div>
    </div>
</div>

<style>
    .pelbefen-combobox-wrapper {
        position: relative;
    }

    .pelbefen-combobox-input-wrap {
        display: flex;
        align-items: center;
        width: 100%;
    }

        .pelbefen-combobox-input-wrap .k-input-inner {
            flex: 1;
            border: none;
            outline: none;
            background: transparent;
            anchor-name: --pelbefen-issue-search-input;
        }

    .pelbefen-visually-hidden {
        position: absolute;
        width: 1px;
        height: 1px;
        padding: 0;
        margin: -1px;
        overflow: hidden;
        clip: rect(0, 0, 0, 0);
        white-space: nowrap;
        border: 0;
    }

    .pelbefen-combobox-popup {
        position: absolute;
        z-index: 10000;
        max-height: 400px;
        /* Narrow tiles would squeeze the result columns; keep room for them but never exceed the viewport
           (100vw includ");
            // The popup is hidden with opacity and visibility rather than display, so it can stay
            // a shown popover and still animate in and out. The default popover margin, padding
            // and inset are reset. In top-layer mode it uses fixed positioning, which matches the
            // viewport coordinates computed in positionPopup.
            WriteLiteral(@"es the scrollbar, hence the extra margin). */
        min-width: min(800px, calc(100vw - 48px));
        background: var(--kendo-color-surface, #fafafa);
        border: 1px solid var(--kendo-color-border, #ccc);
        box-shadow: 0 4px 12px rgba(0,0,0,.15);
        font-family: var(--kendo-font-family, inherit);
        font-size: var(--kendo-font-size, 14px);
        color: var(--kendo-color-on-surface-alt, inherit);
        display: flex;
        flex-direction: column;
        opacity: 0;
        transform: translateY(-4px);
        visibility: hidden;
        transition: opacity 160ms ease, transform 120ms ease, visibility 160ms ease;
        /* reset domyślnych stylów [popover] */
        margin: 0;
        padding: 0;
        overflow: visible;
        inset: auto;
    }

        .pelbefen-combobox-popup.is-top-layer {
            position: fixed;
        }

        /* Popup przyklejony do pola przez przeglądarkę - bez skryptu i bez opóźnienia przy scrollu */
        .pelbefen-com");
            // With anchoring, the popup sits right under the input. Its width is at least the
            // input width and at most 800px or the viewport minus 16px. Its left edge is clamped
            // inside 8px margins. With a viewport of 1200 and an input at left 600, the width is
            // 800 and the left edge is clamp(8, 600, 392) = 392.
            WriteLiteral(@"bobox-popup.is-anchored {
            position-anchor: --pelbefen-issue-search-input;
            /* At least as wide as the input, 800px for the result columns, never wider than the viewport.
               Left edge follows the input but is shifted left when the popup would cross the right edge.
               Plain math instead of position-try fallbacks: the browser remembers the last fallback used,
               so the popup stayed centered after the window was resized back. */
            top: anchor(bottom);
            left: clamp(8px, anchor(left), 100% - 8px - min(800px, 100% - 16px));
            width: max(anchor-size(width), min(800px, 100% - 16px));
            min-width: 0;
        }

        .pelbefen-combobox-popup.is-open {
            opacity: 1;
            transform: translateY(0);
            visibility: visible;
        }

    .pelbefen-combobox-results {
        overflow-y: auto;
        min-height: 0;
        flex: 1 1 auto;
    }

    .pelbefen-combobox-table {
        w");
            // The header row is sticky so the column titles stay visible while the results area
            // scrolls under them.
            WriteLiteral(@"idth: 100%;
        border-collapse: collapse;
    }

        .pelbefen-combobox-table thead th {
            text-align: left;
            padding: 4px 8px;
            font-weight: inherit;
        }

        .pelbefen-combobox-table thead tr {
            position: sticky;
            top: 0;
            z-index: 2;
            background: var(--kendo-color-app-surface, #fff);
            box-shadow: 0 1px 0 var(--kendo-color-border, #ccc);
        }

    .pelbefen-combobox-option {
        cursor: pointer;
    }

        .pelbefen-combobox-option td {
            padding: 0;
        }

        .pelbefen-combobox-option:nth-child(even) {
            background: var(--kendo-color-surface-alt, #f7f7f7);
        }

        .pelbefen-combobox-option.active,
        .pelbefen-combobox-option:hover {
            background: var(--kendo-color-base-hover, #f0f0f0);
        }

    .pelbefen-row-link {
        display: block;
        width: 100%;
        height: 100%;
        padding: 4px 8px;
      ");
            // Row links fill the whole cell so any point of a row is clickable and carries the
            // details URL.
            WriteLiteral(@"  color: inherit;
        text-decoration: none;
    }

        .pelbefen-row-link:hover,
        .pelbefen-row-link:focus-visible {
            text-decoration: none;
        }

    .pelbefen-combobox-footer {
        flex: none;
        padding: 6px 8px;
        border-top: 1px solid var(--kendo-color-border, #ccc);
        background: var(--kendo-color-app-surface, #fff);
    }

    .pelbefen-combobox-footer-link {
        display: inline-flex;
        align-items: center;
        text-decoration: none;
        color: inherit;
    }

    .pelbefen-combobox-clear {
        display: inline-flex;
        align-items: center;
        justify-content: center;
        width: 28px;
        height: 28px;
        flex: none;
        border: none;
        background: transparent;
        color: var(--kendo-color-subtle, #666);
        cursor: pointer;
        border-radius: 4px;
        padding: 0;
    }

        .pelbefen-combobox-clear:hover {
            background: var(--kendo-color-base-hov");
            // Visible focus outlines for the input group, the search button, the chips and the
            // clear button; the clear button uses an inset offset so its outline stays inside the
            // input.
            WriteLiteral(@"er, #f0f0f0);
            color: var(--kendo-color-base-on-surface, #333);
        }

    .pelbefen-combobox-input-wrap:focus-within,
    #issueSearchButton:focus-visible,
    .k-chip:focus-visible {
        outline: 2px solid var(--kendo-color-primary, #007bff);
        outline-offset: 1px;
    }

    .pelbefen-combobox-clear:focus-visible {
        outline: 2px solid var(--kendo-color-primary, #007bff);
        outline-offset: -2px;
    }
</style>
");
        }
        #pragma warning restore 1998
        #nullable restore
        /// <summary>
        /// Shared resources, used here only for the clear button's label.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IHtmlLocalizer<global::Pelbefen.Web.Console.Models.SharedResource> SharedLocalizer { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Resources of the issue grid model, used for the four result column headers.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.Extensions.Localization.IStringLocalizer<global::Pelbefen.Web.Console.Models.HelpDesk.Issue.IssueGridInlineVM> ModelLocalizer { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Resources for this view, used for nearly every label, status message and placeholder.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Localization.IViewLocalizer Localizer { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Pelbefen.Web.Console.Services.Navigation.PageNavigationService PageNavigation { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Builds both the details URL template and the search endpoint address.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; } = default!;
        #nullable disable
        #nullable restore
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Serializes the localized strings and the URL template into JavaScript literals.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; } = default!;
        #nullable disable
        #nullable restore
        /// <summary>
        /// Typed to WidgetVM; supplies Raw for script injection and the Kendo ChipList and Button
        /// builders.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<global::Pelbefen.Web.Console.Models.Core.Dashboards.WidgetVM> Html { get; private set; } = default!;
        #nullable disable
    }
}
#pragma warning restore 1591
