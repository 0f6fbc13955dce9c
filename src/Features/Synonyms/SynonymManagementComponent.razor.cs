/*
 * Renders the synonym admin page from the state and handlers of SynonymManagementComponentBase.
 * The page has a notification area, an add form, and a filtered, paged table with inline editing
 * and sync buttons. Each render rebuilds the whole tree from values such as NewSynonym,
 * EditingSynonym, IsEditing, IsLoading, IsSyncing, CurrentPage and TotalPages. Inputs write back
 * into NewSynonym or EditingSynonym through binders, and buttons call base-class methods such as
 * CreateSynonym, UpdateSynonym, DeleteSynonym and the two sync methods. Every handler is created
 * with this component as receiver, so the component renders again after the handler runs and the
 * markup follows the changed state.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using OptiGraphExtensions.Entities;
using OptiGraphExtensions.Features.Common.Services;

namespace OptiGraphExtensions.Features.Synonyms;

/// <summary>
/// Blazor component for synonym management in the admin interface
/// </summary>
public class SynonymManagementComponent : SynonymManagementComponentBase
{
    /// <summary>
    /// Builds the whole page every time the component renders, and the renderer diffs this tree
    /// against the previous one. The integer passed to each builder call marks that call's fixed
    /// place in the markup, so the diff can match frames across renders. Keep these numbers unique
    /// per place and increasing in source order; inside a loop the same number repeats on purpose.
    /// Every OpenElement needs a matching CloseElement, and attributes must be added before any
    /// child content of the open element.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Root container. It stays open until the last of the three CloseElement calls before the
        // style block, so it encloses the notifications, the add form and the list section.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "epi-contentArea");
        __builder.AddMarkupContent(2, "<div class=\"epi-contentAreaHeader\"><h1 class=\"epi-h1\">Synonym Management</h1></div>");
        
        // The error bar is rendered only when ErrorMessage has text. The success bar below is
        // tested separately, so both can appear at the same time.
        if (!string.IsNullOrEmpty(ErrorMessage))
        {
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "epi-notificationbar epi-notificationbar--danger");
            __builder.OpenElement(5, "div");
            __builder.AddAttribute(6, "class", "epi-notificationbar-text");
            __builder.AddContent(7, ErrorMessage);
            __builder.CloseElement();
            __builder.AddMarkupContent(8, "\r\n            ");
            __builder.OpenElement(9, "button");
            __builder.AddAttribute(10, "type", "button");
            // Both close buttons call ClearMessages from the base class. Because the callback is
            // created with this component as receiver, the component renders again after the
            // handler, so a bar whose message was emptied drops out of the markup.
            __builder.AddAttribute(11, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClearMessages));
            __builder.AddAttribute(12, "class", "epi-notificationbar-close");
            __builder.AddAttribute(13, "aria-label", "Close");
            __builder.AddMarkupContent(14, "×");
            __builder.CloseElement();
            __builder.CloseElement();
        }
        
        if (!string.IsNullOrEmpty(SuccessMessage))
        {
            // Mirrors the error bar with the success styling. It uses its own sequence numbers
            // because two places in the markup cannot share numbers.
            __builder.OpenElement(15, "div");
            __builder.AddAttribute(16, "class", "epi-notificationbar epi-notificationbar--success");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "epi-notificationbar-text");
            __builder.AddContent(19, SuccessMessage);
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\r\n            ");
            __builder.OpenElement(21, "button");
            __builder.AddAttribute(22, "type", "button");
            __builder.AddAttribute(23, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ClearMessages));
            __builder.AddAttribute(24, "class", "epi-notificationbar-close");
            __builder.AddAttribute(25, "aria-label", "Close");
            __builder.AddMarkupContent(26, "×");
            __builder.CloseElement();
            __builder.CloseElement();
        }
        
        // Add form section. It is closed by the last of the four CloseElement calls that follow
        // the Add button.
        __builder.OpenElement(27, "div");
        __builder.AddAttribute(28, "class", "epi-contentGroup");
        __builder.AddMarkupContent(29, "<div class=\"epi-groupHeader\"><h2 class=\"epi-h2\">Add New Synonym</h2></div>\r\n        ");
        __builder.OpenElement(30, "div");
        __builder.AddAttribute(31, "class", "epi-form");
        __builder.OpenElement(32, "div");
        // The language, slot and text fields share one flex row. The 768px media rule in the style
        // block stacks them on narrow screens.
        __builder.AddAttribute(33, "class", "epi-form-row");
        __builder.OpenElement(34, "div");
        __builder.AddAttribute(35, "class", "epi-form-field epi-form-field--language");
        __builder.AddMarkupContent(36, "<label for=\"newSynonymLanguage\" class=\"epi-label\">Language</label>\r\n                    ");
        __builder.OpenElement(37, "select");
        __builder.AddAttribute(38, "id", "newSynonymLanguage");
        __builder.AddAttribute(39, "class", "epi-select");
        // Two-way binding pattern: the value attribute shows NewSynonym.Language, and the onchange
        // binder writes the chosen option's value back into it. SetUpdatesAttributeName tells the
        // renderer that this event changes the value attribute, keeping the DOM and the render
        // tree in step. The same three steps repeat for every bound select and input below.
        __builder.AddAttribute(40, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(NewSynonym.Language, null));
        __builder.AddAttribute(41, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => NewSynonym.Language = __value, NewSynonym.Language));
        __builder.SetUpdatesAttributeName("value");
        // Options come from AvailableLanguages, with the language code as the submitted value and
        // the display name as the visible text.
        foreach (var language in AvailableLanguages)
        {
            __builder.OpenElement(42, "option");
            __builder.AddAttribute(43, "value", language.LanguageCode);
            __builder.AddContent(44, language.DisplayName);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(45, "\r\n                ");
        __builder.OpenElement(46, "div");
        __builder.AddAttribute(47, "class", "epi-form-field epi-form-field--slot");
        __builder.AddMarkupContent(48, "<label for=\"newSynonymSlot\" class=\"epi-label\">Slot</label>\r\n                    ");
        __builder.OpenElement(49, "select");
        __builder.AddAttribute(50, "id", "newSynonymSlot");
        __builder.AddAttribute(51, "class", "epi-select");
        __builder.AddAttribute(52, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(NewSynonym.Slot, null));
        // The generic binder parses the selected option's value back into a SynonymSlot. Each
        // option's value must therefore be text the binder can convert to a slot.
        __builder.AddAttribute(53, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<OptiGraphExtensions.Entities.SynonymSlot>(this, __value => NewSynonym.Slot = __value, NewSynonym.Slot));
        __builder.SetUpdatesAttributeName("value");
        foreach (var slot in AvailableSlots)
        {
            __builder.OpenElement(54, "option");
            __builder.AddAttribute(55, "value", slot);
            // The visible label comes from GetSlotDisplayName, while the option's value stays the
            // slot itself.
            __builder.AddContent(56, GetSlotDisplayName(slot));
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(57, "\r\n                ");
        __builder.OpenElement(58, "div");
        __builder.AddAttribute(59, "class", "epi-form-field epi-form-field--synonym");
        __builder.AddMarkupContent(60, "<label for=\"newSynonym\" class=\"epi-label\">Synonym Text</label>\r\n                    ");
        __builder.OpenElement(61, "input");
        __builder.AddAttribute(62, "id", "newSynonym");
        // Pressing Enter in the text box calls CreateSynonym, the same method as the Add button.
        // Other keys are ignored by this handler. The typed text reaches NewSynonym.Synonym
        // through the oninput binder below on each keystroke, so it is there before Enter's
        // keypress runs CreateSynonym.
        __builder.AddAttribute(63, "onkeypress", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, async (Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e) => {
                if (e.Key == "Enter")
                {
                    await CreateSynonym();
                }
            }));
        __builder.AddAttribute(64, "class", "epi-textbox");
        __builder.AddAttribute(65, "placeholder", "Enter synonym (e.g., car, auto, automobile)...");
        // The browser stops input past 255 characters. The inline edit box uses the same limit.
        __builder.AddAttribute(66, "maxlength", "255");
        __builder.AddAttribute(67, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(NewSynonym.Synonym, null));
        __builder.AddAttribute(68, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => NewSynonym.Synonym = __value, NewSynonym.Synonym));
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(69, "\r\n            ");
        __builder.OpenElement(70, "div");
        __builder.AddAttribute(71, "class", "epi-form-actions");
        __builder.OpenElement(72, "button");
        __builder.AddAttribute(73, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CreateSynonym));
        __builder.AddAttribute(74, "class", "epi-button epi-button--primary");
        // With a bool value, the renderer emits the disabled attribute only when the value is true
        // and omits it otherwise. While IsLoading is true, the Add button is disabled and a small
        // spinner precedes its label.
        __builder.AddAttribute(75, "disabled", IsLoading);
        if (IsLoading)
        {
            __builder.AddMarkupContent(76, "<span class=\"epi-loader-small\"></span>");
        }
        __builder.AddMarkupContent(77, "                    Add Synonym\r\n                ");
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        
        __builder.AddMarkupContent(78, "\r\n\r\n    ");
        // List section. Its header holds the language filter, the count badge and the sync
        // buttons, and its body shows a loader, an empty-state message or the table.
        __builder.OpenElement(79, "div");
        __builder.AddAttribute(80, "class", "epi-contentGroup");
        __builder.OpenElement(81, "div");
        __builder.AddAttribute(82, "class", "epi-groupHeader");
        __builder.AddMarkupContent(83, "<h2 class=\"epi-h2\">Existing Synonyms</h2>\r\n            ");
        __builder.OpenElement(84, "div");
        __builder.AddAttribute(85, "class", "epi-header-actions");
        __builder.OpenElement(86, "div");
        __builder.AddAttribute(87, "class", "epi-filter-group");
        __builder.AddMarkupContent(88, "<label for=\"languageFilter\" class=\"epi-label-inline\">Filter by Language:</label>\r\n                    ");
        __builder.OpenElement(89, "select");
        __builder.AddAttribute(90, "id", "languageFilter");
        // Unlike the form selects, the filter uses a plain change handler that passes
        // ChangeEventArgs to OnLanguageFilterChanged. The active choice is shown by marking one
        // option selected instead of binding the value attribute.
        __builder.AddAttribute(91, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnLanguageFilterChanged));
        __builder.AddAttribute(92, "class", "epi-select epi-select--small");
        __builder.OpenElement(93, "option");
        // The first option, labelled All Languages, has a value attribute with no value of its own
        // and is the unfiltered choice.
        __builder.AddAttribute(94, "value");
        __builder.AddContent(95, "All Languages");
        __builder.CloseElement();
        foreach (var language in AvailableLanguages)
        {
            __builder.OpenElement(96, "option");
            __builder.AddAttribute(97, "value", language.LanguageCode);
            // Only the option whose code equals SelectedLanguageFilter gets the selected
            // attribute, so the dropdown keeps showing the active filter after each render.
            __builder.AddAttribute(98, "selected", (SelectedLanguageFilter == language.LanguageCode));
            __builder.AddContent(99, language.DisplayName);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(100, "\r\n                ");
        __builder.OpenElement(101, "span");
        __builder.AddAttribute(102, "class", "epi-badge");
        // The badge shows TotalItems followed by total when no filter is set and filtered
        // otherwise, for example 42 filtered synonyms.
        __builder.AddContent(103, TotalItems);
        __builder.AddContent(104, " ");
        __builder.AddContent(105, (string.IsNullOrEmpty(SelectedLanguageFilter) ? "total" : "filtered"));
        __builder.AddContent(106, " synonyms");
        __builder.CloseElement();
        __builder.AddMarkupContent(107, "\r\n                ");
        __builder.OpenElement(108, "div");
        __builder.AddAttribute(109, "class", "epi-button-group");
        // The per-language sync button exists only while a filter is chosen, because it acts on
        // SelectedLanguageFilter. Its label ends with that language's display name from
        // GetLanguageDisplayName.
        if (!string.IsNullOrEmpty(SelectedLanguageFilter))
        {
            __builder.OpenElement(110, "button");
            __builder.AddAttribute(111, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, SyncSynonymsForSelectedLanguage));
            __builder.AddAttribute(112, "class", "epi-button epi-button--secondary epi-button--small");
            // Both sync buttons are disabled while IsLoading or IsSyncing is true, so neither can
            // be clicked again while a sync runs. Both show the small spinner while IsSyncing is
            // true.
            __builder.AddAttribute(113, "disabled", IsLoading || IsSyncing);
            __builder.AddAttribute(114, "title", "Sync synonyms for the selected language only");
            if (IsSyncing)
            {
                __builder.AddMarkupContent(115, "<span class=\"epi-loader-small\"></span>");
            }
            __builder.AddContent(116, "                            Sync ");
            __builder.AddContent(117, GetLanguageDisplayName(SelectedLanguageFilter));
            __builder.CloseElement();
        }
        __builder.OpenElement(118, "button");
        // Sync All calls SyncSynonymsToOptimizelyGraph and is rendered whether or not a filter is
        // set.
        __builder.AddAttribute(119, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, SyncSynonymsToOptimizelyGraph));
        __builder.AddAttribute(120, "class", "epi-button epi-button--secondary epi-button--small");
        __builder.AddAttribute(121, "disabled", IsLoading || IsSyncing);
        __builder.AddAttribute(122, "title", "Sync all synonyms to Graph (grouped by language)");
        if (IsSyncing)
        {
            __builder.AddMarkupContent(123, "<span class=\"epi-loader-small\"></span>");
        }
        __builder.AddMarkupContent(124, "                        Sync All to Graph\r\n                    ");
        __builder.CloseElement();
        // Closes the button group, the header actions and the group header, in that order.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(125, "\r\n        ");
        // Body of the list section. The three branches below are exclusive and loading is tested
        // first, so while IsLoading is true neither the table nor the empty message is shown.
        __builder.OpenElement(126, "div");
        __builder.AddAttribute(127, "class", "epi-content");
        if (IsLoading)
        {
            __builder.AddMarkupContent(128, "<div class=\"epi-loading\"><div class=\"epi-loader\"></div>\r\n                    <p>Loading synonyms...</p></div>");
        }
        else if (!FilteredSynonyms.Any())
        {
            // The empty message depends on the filter. With no filter it invites creating a first
            // synonym; with one it suggests another language.
            __builder.OpenElement(129, "div");
            __builder.AddAttribute(130, "class", "epi-empty-state");
            if (string.IsNullOrEmpty(SelectedLanguageFilter))
            {
                __builder.AddMarkupContent(131, "<p>No synonyms found. Create your first synonym above.</p>");
            }
            else
            {
                __builder.AddMarkupContent(132, "<p>No synonyms found for the selected language. Create a synonym or select a different language filter.</p>");
            }
            __builder.CloseElement();
        }
        else
        {
            // Table branch, reached only when not loading and FilteredSynonyms has at least one
            // item.
            __builder.OpenElement(133, "div");
            __builder.AddAttribute(134, "class", "epi-table-container");
            __builder.OpenElement(135, "table");
            __builder.AddAttribute(136, "class", "epi-table");
            __builder.AddMarkupContent(137, "<thead><tr><th>Synonym</th>\r\n                                <th>Language</th>\r\n                                <th>Slot</th>\r\n                                <th>Created By</th>\r\n                                <th>Created Date</th>\r\n                                <th class=\"epi-align-right\">Actions</th></tr></thead>\r\n                        ");
            __builder.OpenElement(138, "tbody");
            // Rows come from Synonyms. Each row renders six cells, and the text, language, slot
            // and action cells each check on their own whether this is the row in edit mode.
            foreach (var synonym in Synonyms)
            {
                __builder.OpenElement(139, "tr");
                __builder.OpenElement(140, "td");
                // A row is in edit mode only when IsEditing is true and EditingSynonym has the
                // same Id, so EditingSynonym must be set whenever IsEditing is true. The edit
                // inputs bind to EditingSynonym.Synonym, while the read-only view shows
                // synonym.SynonymItem from the row itself.
                if (IsEditing && EditingSynonym.Id == synonym.Id)
                {
                    __builder.OpenElement(141, "input");
                    // In the edit box, Enter saves through UpdateSynonym and Escape calls
                    // CancelEdit. Other keys do nothing here.
                    __builder.AddAttribute(142, "onkeydown", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.KeyboardEventArgs>(this, async (Microsoft.AspNetCore.Components.Web.KeyboardEventArgs e) =>
                                    {
                                        if (e.Key == "Enter")
                                        {
                                            await UpdateSynonym();
                                        }
                                        else if (e.Key == "Escape")
                                        {
                                            CancelEdit();
                                        }
                                    }));
                    __builder.AddAttribute(143, "class", "epi-textbox epi-textbox--small");
                    __builder.AddAttribute(144, "maxlength", "255");
                    __builder.AddAttribute(145, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(EditingSynonym.Synonym, null));
                    __builder.AddAttribute(146, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => EditingSynonym.Synonym = __value, EditingSynonym.Synonym));
                    __builder.SetUpdatesAttributeName("value");
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(147, "span");
                    __builder.AddContent(148, synonym.SynonymItem);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(149, "\r\n                                    ");
                __builder.OpenElement(150, "td");
                if (IsEditing && EditingSynonym.Id == synonym.Id)
                {
                    // The language and slot selects in edit mode follow the same binding steps as
                    // the add form, but write into EditingSynonym.
                    __builder.OpenElement(151, "select");
                    __builder.AddAttribute(152, "class", "epi-select epi-select--small");
                    __builder.AddAttribute(153, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(EditingSynonym.Language, null));
                    __builder.AddAttribute(154, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => EditingSynonym.Language = __value, EditingSynonym.Language));
                    __builder.SetUpdatesAttributeName("value");
                    foreach (var language in AvailableLanguages)
                    {
                        __builder.OpenElement(155, "option");
                        __builder.AddAttribute(156, "value", language.LanguageCode);
                        __builder.AddContent(157, language.DisplayName);
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(158, "span");
                    __builder.AddAttribute(159, "class", "epi-language-badge");
                    // The read-only language cell shows GetLanguageDisplayName for the stored
                    // code, not the raw code.
                    __builder.AddContent(160, GetLanguageDisplayName(synonym.Language));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(161, "\r\n                                    ");
                __builder.OpenElement(162, "td");
                if (IsEditing && EditingSynonym.Id == synonym.Id)
                {
                    __builder.OpenElement(163, "select");
                    __builder.AddAttribute(164, "class", "epi-select epi-select--small");
                    __builder.AddAttribute(165, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(EditingSynonym.Slot, null));
                    __builder.AddAttribute(166, "onchange", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder<OptiGraphExtensions.Entities.SynonymSlot>(this, __value => EditingSynonym.Slot = __value, EditingSynonym.Slot));
                    __builder.SetUpdatesAttributeName("value");
                    foreach (var slot in AvailableSlots)
                    {
                        __builder.OpenElement(167, "option");
                        __builder.AddAttribute(168, "value", slot);
                        __builder.AddContent(169, GetSlotDisplayName(slot));
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(170, "span");
                    __builder.AddAttribute(171, "class", "epi-slot-badge");
                    __builder.AddContent(172, GetSlotDisplayName(synonym.Slot));
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(173, "\r\n                                    ");
                __builder.OpenElement(174, "td");
                __builder.OpenElement(175, "small");
                // A missing creator is shown as Unknown.
                __builder.AddContent(176, (synonym.CreatedBy ?? "Unknown"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(177, "\r\n                                    ");
                __builder.OpenElement(178, "td");
                __builder.OpenElement(179, "small");
                // A null CreatedAt is shown as Unknown. Otherwise the time is formatted in the
                // current culture as abbreviated month, two-digit day, four-digit year and 24-hour
                // hours and minutes.
                __builder.AddContent(180, synonym.CreatedAt?.ToString("MMM dd, yyyy HH:mm") ?? "Unknown");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(181, "\r\n                                    ");
                __builder.OpenElement(182, "td");
                __builder.AddAttribute(183, "class", "epi-align-right");
                if (IsEditing && EditingSynonym.Id == synonym.Id)
                {
                    __builder.OpenElement(184, "div");
                    __builder.AddAttribute(185, "class", "epi-button-group");
                    __builder.OpenElement(186, "button");
                    // On the row being edited, Save and Cancel take the place of Edit and Delete.
                    // Save calls UpdateSynonym and Cancel calls CancelEdit.
                    __builder.AddAttribute(187, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, UpdateSynonym));
                    __builder.AddAttribute(188, "class", "epi-button epi-button--success epi-button--small");
                    __builder.AddAttribute(189, "title", "Save");
                    __builder.AddMarkupContent(190, "\r\n                                                    Save\r\n                                                ");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(191, "\r\n                                                ");
                    __builder.OpenElement(192, "button");
                    __builder.AddAttribute(193, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CancelEdit));
                    __builder.AddAttribute(194, "class", "epi-button epi-button--secondary epi-button--small");
                    __builder.AddAttribute(195, "title", "Cancel");
                    __builder.AddMarkupContent(196, "\r\n                                                    Cancel\r\n                                                ");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                else
                {
                    __builder.OpenElement(197, "div");
                    __builder.AddAttribute(198, "class", "epi-button-group");
                    __builder.OpenElement(199, "button");
                    // StartEdit receives this row's synonym. Capturing the foreach variable
                    // directly is correct because C# gives each foreach iteration its own
                    // variable.
                    __builder.AddAttribute(200, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => StartEdit(synonym)));
                    __builder.AddAttribute(201, "class", "epi-button epi-button--secondary epi-button--small");
                    __builder.AddAttribute(202, "title", "Edit");
                    // Edit and Delete are disabled on every other row while one row is being
                    // edited, which limits edit mode to a single row at a time.
                    __builder.AddAttribute(203, "disabled", IsEditing);
                    __builder.AddMarkupContent(204, "\r\n                                                    Edit\r\n                                                ");
                    __builder.CloseElement();
                    __builder.AddMarkupContent(205, "\r\n                                                ");
                    __builder.OpenElement(206, "button");
                    __builder.AddAttribute(207, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, async () =>
                                            {
                                                // Delete first awaits ConfirmDelete and calls
                                                // DeleteSynonym with this row's Id only when it
                                                // returns true, so a declined prompt leaves the data
                                                // unchanged.
                                                if (await ConfirmDelete())
                                                {
                                                    await DeleteSynonym(synonym.Id);
                                                }
                                            }));
                    __builder.AddAttribute(208, "class", "epi-button epi-button--danger epi-button--small");
                    __builder.AddAttribute(209, "title", "Delete");
                    __builder.AddAttribute(210, "disabled", IsEditing);
                    __builder.AddMarkupContent(211, "\r\n                                                    Delete\r\n                                                ");
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Closes the tbody, the table and the table container. The pager follows outside the
            // container.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            // The pager is rendered only when there is more than one page.
            if (TotalPages > 1)
            {
                __builder.OpenElement(212, "div");
                __builder.AddAttribute(213, "class", "epi-pagination");
                __builder.OpenElement(214, "div");
                __builder.AddAttribute(215, "class", "epi-pagination-info");
                __builder.AddMarkupContent(216, "\r\n                            Showing ");
                // Computes the first and last item numbers on the page. With PageSize 10,
                // CurrentPage 3 and TotalItems 27, the start is (3 - 1) * 10 + 1 = 21 and the end
                // is Math.Min(30, 27) = 27, so the text reads Showing 21 to 27 of 27. Math.Min
                // keeps the last page from overshooting the total.
                __builder.AddContent(217, (CurrentPage - 1) * PageSize + 1);
                __builder.AddContent(218, " to ");
                __builder.AddContent(219, Math.Min(CurrentPage * PageSize, TotalItems));
                __builder.AddContent(220, " of ");
                __builder.AddContent(221, TotalItems);
                __builder.AddMarkupContent(222, " synonyms\r\n                        ");
                __builder.CloseElement();
                __builder.AddMarkupContent(223, "\r\n                        ");
                __builder.OpenElement(224, "div");
                __builder.AddAttribute(225, "class", "epi-pagination-controls");
                __builder.OpenElement(226, "button");
                __builder.AddAttribute(227, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, GoToPreviousPage));
                __builder.AddAttribute(228, "class", "epi-button epi-button--secondary epi-button--small");
                // Previous is disabled on page 1 and Next on the last page, so these edge buttons
                // cannot be clicked past the ends.
                __builder.AddAttribute(229, "disabled", CurrentPage == 1);
                __builder.AddMarkupContent(230, "\r\n                                Previous\r\n                            ");
                __builder.CloseElement();
                // Page buttons cover a window of up to five pages around the current one, clipped
                // to 1 through TotalPages. CurrentPage 2 with 8 pages gives buttons 1 to 4;
                // CurrentPage 5 with 6 pages gives 3 to 6.
                for (int i = Math.Max(1, CurrentPage - 2); i <= Math.Min(TotalPages, CurrentPage + 2); i++)
                {
                    // Copies the loop counter because a for loop has one variable for all its
                    // iterations. A lambda capturing i directly would read the value left after
                    // the loop ends, and every button would go to that same page.
                    int pageNumber = i;
                    __builder.OpenElement(231, "button");
                    __builder.AddAttribute(232, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => GoToPage(pageNumber)));
                    // The current page's button gets the primary style, and the others get the
                    // secondary style.
                    __builder.AddAttribute(233, "class", "epi-button epi-button--small " + ((CurrentPage == pageNumber) ? "epi-button--primary" : "epi-button--secondary"));
                    __builder.AddContent(234, pageNumber);
                    __builder.CloseElement();
                }
                __builder.OpenElement(235, "button");
                __builder.AddAttribute(236, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, GoToNextPage));
                __builder.AddAttribute(237, "class", "epi-button epi-button--secondary epi-button--small");
                __builder.AddAttribute(238, "disabled", CurrentPage == TotalPages);
                __builder.AddMarkupContent(239, "\r\n                                Next\r\n                            ");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }
        }
        // Closes the list body, the list section and the root element, in that order.
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(240, "\r\n\r\n");
        // The page's styles are emitted inline with the markup on every render. They include the
        // spin animation used by both loader sizes, and a rule below 768px wide that stacks the
        // form fields, the list header and the pager.
        __builder.AddMarkupContent(241, "<style>\r\n    /* Basic Optimizely admin styles if not available */\r\n    .epi-contentArea {\r\n        padding: 20px;\r\n        max-width: 1200px;\r\n        margin: 0 auto;\r\n    }\r\n\r\n    .epi-contentAreaHeader {\r\n        margin-bottom: 24px;\r\n        padding-bottom: 12px;\r\n    }\r\n\r\n    .epi-h1 {\r\n        font-size: 28px;\r\n        font-weight: 300;\r\n        margin: 0;\r\n        color: #333;\r\n    }\r\n\r\n    .epi-h2 {\r\n        font-size: 20px;\r\n        font-weight: 500;\r\n        margin: 0;\r\n        color: #333;\r\n    }\r\n\r\n    .epi-contentGroup {\r\n        background: #fff;\r\n        border: 1px solid #ddd;\r\n        border-radius: 4px;\r\n        margin-bottom: 20px;\r\n    }\r\n\r\n    .epi-groupHeader {\r\n        background: #f5f5f5;\r\n        border-bottom: 1px solid #ddd;\r\n        padding: 15px 20px;\r\n        display: flex;\r\n        justify-content: space-between;\r\n        align-items: center;\r\n        flex-wrap: wrap;\r\n        gap: 12px;\r\n    }\r\n\r\n    .epi-header-actions {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 12px;\r\n        flex-wrap: wrap;\r\n    }\r\n\r\n    .epi-filter-group {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 8px;\r\n    }\r\n\r\n    .epi-label-inline {\r\n        font-weight: 500;\r\n        color: #333;\r\n        white-space: nowrap;\r\n    }\r\n\r\n    .epi-content, .epi-form {\r\n        padding: 20px;\r\n    }\r\n\r\n    .epi-form-row {\r\n        display: flex;\r\n        gap: 16px;\r\n        flex-wrap: wrap;\r\n    }\r\n\r\n    .epi-form-field {\r\n        margin-bottom: 15px;\r\n    }\r\n\r\n    .epi-form-field--language {\r\n        flex: 0 0 200px;\r\n    }\r\n\r\n    .epi-form-field--slot {\r\n        flex: 0 0 150px;\r\n    }\r\n\r\n    .epi-form-field--synonym {\r\n        flex: 1;\r\n        min-width: 300px;\r\n    }\r\n\r\n    .epi-label {\r\n        display: block;\r\n        margin-bottom: 5px;\r\n        font-weight: 500;\r\n        color: #333;\r\n    }\r\n\r\n    .epi-textbox {\r\n        width: 100%;\r\n        padding: 8px 12px;\r\n        border: 1px solid #ccc;\r\n        border-radius: 4px;\r\n        font-size: 14px;\r\n    }\r\n\r\n    .epi-textbox--small {\r\n        padding: 4px 8px;\r\n        font-size: 13px;\r\n    }\r\n\r\n    .epi-select {\r\n        width: 100%;\r\n        padding: 8px 12px;\r\n        border: 1px solid #ccc;\r\n        border-radius: 4px;\r\n        font-size: 14px;\r\n        background-color: #fff;\r\n        cursor: pointer;\r\n    }\r\n\r\n    .epi-select--small {\r\n        padding: 4px 8px;\r\n        font-size: 13px;\r\n        width: auto;\r\n        min-width: 150px;\r\n    }\r\n\r\n    .epi-button {\r\n        display: inline-block;\r\n        padding: 8px 16px;\r\n        background: #0066cc;\r\n        color: #fff;\r\n        border: none;\r\n        border-radius: 4px;\r\n        cursor: pointer;\r\n        text-decoration: none;\r\n        font-size: 14px;\r\n        transition: background-color 0.2s;\r\n    }\r\n\r\n    .epi-button:hover:not(:disabled) {\r\n        background: #0052a3;\r\n    }\r\n\r\n    .epi-button:disabled {\r\n        background: #ccc;\r\n        cursor: not-allowed;\r\n    }\r\n\r\n    .epi-button--primary {\r\n        background: #0066cc;\r\n    }\r\n\r\n    .epi-button--success {\r\n        background: #5cb85c;\r\n    }\r\n\r\n    .epi-button--success:hover:not(:disabled) {\r\n        background: #449d44;\r\n    }\r\n\r\n    .epi-button--danger {\r\n        background: #d9534f;\r\n    }\r\n\r\n    .epi-button--danger:hover:not(:disabled) {\r\n        background: #c9302c;\r\n    }\r\n\r\n    .epi-button--secondary {\r\n        background: #6c757d;\r\n    }\r\n\r\n    .epi-button--secondary:hover:not(:disabled) {\r\n        background: #5a6268;\r\n    }\r\n\r\n    .epi-button--small {\r\n        padding: 4px 8px;\r\n        font-size: 12px;\r\n    }\r\n\r\n    .epi-button-group {\r\n        display: inline-flex;\r\n        gap: 4px;\r\n    }\r\n\r\n    .epi-form-actions {\r\n        margin-top: 20px;\r\n    }\r\n\r\n    .epi-table-container {\r\n        overflow-x: auto;\r\n    }\r\n\r\n    .epi-table {\r\n        width: 100%;\r\n        border-collapse: collapse;\r\n        margin-top: 0;\r\n    }\r\n\r\n    .epi-table th,\r\n    .epi-table td {\r\n        padding: 12px;\r\n        text-align: left;\r\n        border-bottom: 1px solid #ddd;\r\n    }\r\n\r\n    .epi-table th {\r\n        background: #f5f5f5;\r\n        font-weight: 500;\r\n        color: #333;\r\n    }\r\n\r\n    .epi-table tbody tr:hover {\r\n        background: #f9f9f9;\r\n    }\r\n\r\n    .epi-align-right {\r\n        text-align: right;\r\n    }\r\n\r\n    .epi-badge {\r\n        background: #6c757d;\r\n        color: #fff;\r\n        padding: 2px 8px;\r\n        border-radius: 12px;\r\n        font-size: 12px;\r\n        font-weight: 500;\r\n    }\r\n\r\n    .epi-language-badge {\r\n        background: #17a2b8;\r\n        color: #fff;\r\n        padding: 2px 8px;\r\n        border-radius: 4px;\r\n        font-size: 12px;\r\n        font-weight: 500;\r\n    }\r\n\r\n    .epi-slot-badge {\r\n        background: #6f42c1;\r\n        color: #fff;\r\n        padding: 2px 8px;\r\n        border-radius: 4px;\r\n        font-size: 12px;\r\n        font-weight: 500;\r\n    }\r\n\r\n    .epi-notificationbar {\r\n        padding: 12px 16px;\r\n        margin-bottom: 16px;\r\n        border-radius: 4px;\r\n        display: flex;\r\n        justify-content: space-between;\r\n        align-items: flex-start;\r\n    }\r\n\r\n    .epi-notificationbar--success {\r\n        background: #d4edda;\r\n        border: 1px solid #c3e6cb;\r\n        color: #155724;\r\n    }\r\n\r\n    .epi-notificationbar--danger {\r\n        background: #f8d7da;\r\n        border: 1px solid #f5c6cb;\r\n        color: #721c24;\r\n    }\r\n\r\n    .epi-notificationbar-close {\r\n        background: none;\r\n        border: none;\r\n        font-size: 18px;\r\n        cursor: pointer;\r\n        padding: 0;\r\n        margin-left: 12px;\r\n        opacity: 0.7;\r\n    }\r\n\r\n    .epi-notificationbar-close:hover {\r\n        opacity: 1;\r\n    }\r\n\r\n    .epi-loading {\r\n        text-align: center;\r\n        padding: 40px 20px;\r\n    }\r\n\r\n    .epi-loader {\r\n        border: 3px solid #f3f3f3;\r\n        border-top: 3px solid #0066cc;\r\n        border-radius: 50%;\r\n        width: 32px;\r\n        height: 32px;\r\n        animation: spin 1s linear infinite;\r\n        margin: 0 auto 10px;\r\n    }\r\n\r\n    .epi-loader-small {\r\n        display: inline-block;\r\n        width: 16px;\r\n        height: 16px;\r\n        border: 2px solid #ffffff;\r\n        border-radius: 50%;\r\n        border-top-color: transparent;\r\n        animation: spin 1s ease-in-out infinite;\r\n        margin-right: 8px;\r\n    }\r\n\r\n    @keyframes spin {\r\n        0% { transform: rotate(0deg); }\r\n        100% { transform: rotate(360deg); }\r\n    }\r\n\r\n    .epi-empty-state {\r\n        text-align: center;\r\n        padding: 40px 20px;\r\n        color: #6c757d;\r\n    }\r\n\r\n    .epi-pagination {\r\n        display: flex;\r\n        justify-content: space-between;\r\n        align-items: center;\r\n        padding: 16px 0;\r\n        margin-top: 16px;\r\n        border-top: 1px solid #ddd;\r\n    }\r\n\r\n    .epi-pagination-info {\r\n        color: #6c757d;\r\n        font-size: 14px;\r\n    }\r\n\r\n    .epi-pagination-controls {\r\n        display: flex;\r\n        gap: 4px;\r\n        align-items: center;\r\n    }\r\n\r\n    @media (max-width: 768px) {\r\n        .epi-form-row {\r\n            flex-direction: column;\r\n        }\r\n\r\n        .epi-form-field--language {\r\n            flex: 1;\r\n        }\r\n\r\n        .epi-form-field--slot {\r\n            flex: 1;\r\n        }\r\n\r\n        .epi-groupHeader {\r\n            flex-direction: column;\r\n            align-items: flex-start;\r\n        }\r\n\r\n        .epi-pagination {\r\n            flex-direction: column;\r\n            gap: 12px;\r\n        }\r\n\r\n        .epi-pagination-info {\r\n            order: 2;\r\n        }\r\n\r\n        .epi-pagination-controls {\r\n            order: 1;\r\n        }\r\n    }\r\n</style>");
    }
}
