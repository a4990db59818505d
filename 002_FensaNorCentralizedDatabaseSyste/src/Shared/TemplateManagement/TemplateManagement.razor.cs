/*
 * Renders an Ant Design page with a collapsible side menu of table names and a main area holding a
 * grid of custom columns. The menu items are built from the keys of the view service's type
 * mapping and shown with their localized names. Clicking an item sets the grid's table name and
 * reloads the grid. The Add button is rendered only for users meeting the
 * "Administration.ReadWrite" policy, and it opens the grid's dialog on a new custom column for the
 * table the menu has selected. The handlers reach the menu and the grid through references
 * captured while rendering, so both depend on a completed first render.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Views;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FensaNor.CentralizedDatabaseSystem.Shared.TemplateManagement
{
    public class TemplateManagement : ComponentBase
    {
        /// <summary>
        /// Scoped-CSS attribute put on the raw elements below; the same literal is also written
        /// inside the markup strings, so a change here must be made there too.
        /// </summary>
        private const string ScopeAttribute = "b-oynfts3l46";

        [Inject] IStringLocalizer<Resource> StringLocalizer { get; set; } = default!;
        [Inject] IViewService ViewService { get; set; } = default!;

        private ITable table = default!;
        private Menu menu = default!;
        private TemplateManagementGrid templateManagementGrid = default!;

        /// <summary>
        /// Null until the menu reference has been captured or while the menu has no selected key;
        /// otherwise it is the first selected key.
        /// </summary>
        private string? tableName => menu?.SelectedKeys?.FirstOrDefault();

        /// <summary>
        /// Sequence numbers run 0 to 61 across this method and the two fragment methods, and each
        /// stays unique, so the diffing algorithm can match frames between renders; keep them fixed
        /// per source position when editing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Layout>(0);
            builder.AddComponentParameter(1, "Class", "layout-view");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(layout =>
            {
                layout.OpenComponent<Sider>(3);
                layout.AddComponentParameter(4, "Width", 400);
                layout.AddComponentParameter(5, "Collapsible", true);
                // The method group is cast to RenderFragment, so the menu's tree is built inside
                // the Sider's child content.
                layout.AddAttribute(6, "ChildContent", (RenderFragment)RenderTableMenu);
                layout.CloseComponent();
                layout.AddMarkupContent(27, "\n    ");
                layout.OpenComponent<Layout>(28);
                layout.AddComponentParameter(29, "Style", "height:100%;");
                layout.AddAttribute(30, "ChildContent", (RenderFragment)RenderCustomColumns);
                layout.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderTableMenu(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Layout>(7);
            builder.AddComponentParameter(8, "Style", "height: 100%;");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(siderLayout =>
            {
                siderLayout.OpenComponent<Header>(10);
                siderLayout.AddAttribute(11, "ChildContent", (RenderFragment)(header => header.AddContent(12, "Table")));
                siderLayout.CloseComponent();
                siderLayout.AddMarkupContent(13, "\n            ");
                siderLayout.OpenComponent<Content>(14);
                siderLayout.AddComponentParameter(15, "Style", "overflow-y: auto; max-height: 100%;");
                siderLayout.AddAttribute(16, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<Menu>(17);
                    content.AddComponentParameter(18, "Mode", MenuMode.Inline);
                    // Each click passes the MenuItem to OnSelectAsync, which uses its Key as the
                    // table name.
                    content.AddComponentParameter(19, "OnMenuItemClicked", EventCallback.Factory.Create<MenuItem>(this, OnSelectAsync));
                    // Only the initial highlight; it marks an item only if the mapping contains
                    // this key.
                    content.AddComponentParameter(20, "DefaultSelectedKeys", (IEnumerable<string>)new[] { "DailyAnalysisResult" });
                    content.AddAttribute(21, "ChildContent", (RenderFragment)(menuItems =>
                    {
                        // Runs on every render of the menu content; ToHashSet removes repeated
                        // keys, and the base type key is filtered out so it never appears as a
                        // choice.
                        var types = ViewService.GetExtraTypeMapping()
                            .Select(x => x.Key)
                            .ToHashSet()
                            .Where(x => x != "DailyUtilityBase");

                        foreach (var type in types)
                        {
                            menuItems.OpenComponent<MenuItem>(22);
                            menuItems.AddComponentParameter(23, "Key", type);
                            // Each type key is also the localization key; with the standard
                            // localizer a missing entry shows the raw key.
                            menuItems.AddAttribute(24, "ChildContent", (RenderFragment)(item => item.AddContent(25, StringLocalizer[type].Value)));
                            menuItems.CloseComponent();
                        }
                    }));
                    // The captured menu is what tableName reads, so AddDialogAsync takes its table
                    // from the menu's selection.
                    content.AddComponentReferenceCapture(26, value => menu = (Menu)value);
                    content.CloseComponent();
                }));
                siderLayout.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderCustomColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Header>(31);
            builder.AddComponentParameter(32, "Style", "border-left: 1px solid #dbe0ea");
            builder.AddAttribute(33, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenElement(34, "div");
                header.AddAttribute(35, "class", "row");
                header.AddAttribute(36, ScopeAttribute);
                // Static markup cannot use the ScopeAttribute constant, so the attribute is
                // spelled out inside the string.
                header.AddMarkupContent(37, "<div class=\"col-6\" b-oynfts3l46><span b-oynfts3l46>Custom columns</span></div>    \n                ");
                header.OpenElement(38, "div");
                header.AddAttribute(39, "class", "col-6 float-right align-items-center text-right mt-1");
                header.AddAttribute(40, ScopeAttribute);
                header.OpenComponent<AuthorizeView>(41);
                header.AddComponentParameter(42, "Policy", "Administration.ReadWrite");
                // The authentication state passed in as context is not used; the fragment only
                // decides what authorized users see.
                header.AddAttribute(43, "ChildContent", (RenderFragment<AuthenticationState>)(context => authorized =>
                {
                    authorized.OpenComponent<Button>(44);
                    authorized.AddComponentParameter(45, "Type", "primary");
                    authorized.AddComponentParameter(46, "Size", "large");
                    authorized.AddComponentParameter(47, "Shape", "round");
                    authorized.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddDialogAsync));
                    authorized.AddAttribute(49, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<Icon>(50);
                        button.AddComponentParameter(51, "Type", "plus-circle");
                        button.AddComponentParameter(52, "Theme", "outline");
                        button.AddComponentParameter(53, "Class", "anticon-big");
                        button.CloseComponent();
                        button.AddMarkupContent(54, "<span style=\"font-size: 18px; margin-left: 10px;\" b-oynfts3l46>Add</span>");
                    }));
                    authorized.CloseComponent();
                }));
                header.CloseComponent();
                header.CloseElement();
                header.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(55, "\n        ");
            builder.OpenComponent<Content>(56);
            builder.AddComponentParameter(57, "Style", "height:100%;");
            builder.AddAttribute(58, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenComponent<TemplateManagementGrid>(59);
                content.AddComponentParameter(60, "PagerAlwaysVisible", true);
                // OnSelectAsync and AddDialogAsync both dereference this field, which is set only
                // after the grid has rendered.
                content.AddComponentReferenceCapture(61, value => templateManagementGrid = (TemplateManagementGrid)value);
                content.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private Task OnSelectAsync(MenuItem menuItem)
        {
            // The key is written to the grid before ReloadAsync is called, so the reload runs with
            // the newly chosen table name on the grid.
            templateManagementGrid.TableName = menuItem.Key;

            return templateManagementGrid.ReloadAsync();
        }

        private Task AddDialogAsync()
        {
            // The new column's Table comes from the menu selection, not from the grid, and is null
            // if the menu has no selected key.
            return templateManagementGrid.ShowDialogAsync(new ViewODataService.Brinotro.Service.View.Domain.Templates.CustomColumn
            {
                Table = tableName,
            },
            0,
            "Add");
        }
    }
}
