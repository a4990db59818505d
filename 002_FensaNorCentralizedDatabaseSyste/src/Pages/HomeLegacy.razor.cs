/*
 * Builds the authorized home page as a hand-written render tree: a welcome card with a search box,
 * then one HomePageCard per entry in the static cards table. Typing in the box stores the text in
 * search and passes it to every card as its Search parameter. It also asks each captured card
 * whether it would still be visible, so an empty-result message can replace the grid. Each card's
 * button navigates to the path in its table row.
 */
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Shared.Description;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace FensaNor.CentralizedDatabaseSystem.Pages
{
    [Authorize]
    public class HomeLegacy : ComponentBase, IDisposable
    {
        /// <summary>
        /// Each row drives one rendered card. SearchKeys, ImageFile, Description and ButtonText
        /// become HomePageCard parameters, and Path is what the button navigates to. Adding a row
        /// adds a card with no other change.
        /// </summary>
        private static readonly (string SearchKeys, ImageFile ImageFile, string Description, string ButtonText, string Path)[] cards =
        [
            ("operation dashboard stat chart table", ImageFile.Stats, "View statistics, chart and more via dashboard.", "Operation Dashboard", "operation/dashboard"),
            ("operation daily combined report cdr", ImageFile.DataExtraction, "Validate, view and export combined daily report.", "Get Started", "operation/combineddailyreport"),
            ("operation management of change moc", ImageFile.Steps, "Create, approve or extend management of change.", "Management Of Change", "operation/managementofchange"),
            ("operation management of change moc summary", ImageFile.Merger, "View management of change summary.", "View Summary", "operation/managementofchangesummary"),
            ("well allocation dashboard", ImageFile.Filter, "View statistics, chart and more via dashboard.", "Well Allocation Dashboard", "wellallocation/dashboard"),
            ("well allocation pe report", ImageFile.Dashboard, "View and export PE report.", "View PE Report", "wellallocation/pereport"),
            ("deferment dashboard", ImageFile.Piechart, "View statistics, chart and more via dashboard.", "Deferment Dashboard", "deferment/dashboard"),
            ("deferment report", ImageFile.FeatureOverview, "View and export deferment report.", "View Deferment Report", "deferment/report"),
            ("file management", ImageFile.FileSearch, "View status and progress of data extraction.", "Manage File", "more/filemanagement"),
            ("user management", ImageFile.People, "View and manage users.", "Manage User", "more/usermanagement"),
            ("template column management", ImageFile.ColumnConfig, "Create your own custom template.", "Manage Template", "more/templatemanagement"),
            ("view designer", ImageFile.Designer, "Design your own dashboard or view.", "Start Design Now", "more/viewdesigner"),
        ];

        private bool isDisposed;
        /// <summary>
        /// Set only by OnSearchChange, so the "try another search" block stays hidden until the
        /// first keystroke.
        /// </summary>
        private bool isSearchEmpty = false;
        private string search;

        private List<HomePageCard> homePageCards = [];
        /// <summary>
        /// Write-only property used as the target of component reference capture. Every assignment
        /// appends the card instance to homePageCards, which OnSearchChange then queries.
        /// </summary>
        private HomePageCard homePageCardRef { set { homePageCards.Add(value); } }

        [Inject] NavigationManager navigationManager { get; set; }

        /// <summary>
        /// Only flips isDisposed; there are no handlers or subscriptions here to release.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;
            }
        }

        protected override async Task OnInitializedAsync()
        {
        }

        /// <summary>
        /// Runs on every input event, not on blur, so filtering follows each keystroke.
        /// </summary>
        private void OnSearchChange(string value)
        {
            search = value;
            // The new text is passed straight to CheckIsVisible because each card's Search
            // parameter still holds the old value until the next render. All returns true on an
            // empty list, so if no cards have been captured the empty message shows.
            isSearchEmpty = homePageCards.All(x => !x.CheckIsVisible(value));
            // Requests a re-render so the cards receive the new Search value and the empty-result
            // block is added or removed.
            StateHasChanged();
        }

        private void Navigate(string path)
        {
            navigationManager.NavigateTo(path);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<PageTitle>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Home")));
            builder.CloseComponent();

            // Nesting is home > container > two rows, the top card row and the card grid. The
            // three CloseElement calls at the end of this method must match these opens.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "home");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "container");

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row pt-4 px-2");
            builder.OpenComponent<Card>(9);
            builder.AddComponentParameter(10, "Class", "top-card");
            builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildTopCardContent);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "row py-2");
            foreach (var card in cards)
            {
                // Each card is wrapped in its own region so the sequence numbers 0 to 7 reused in
                // BuildHomePageCard do not clash across loop iterations or with the numbers in
                // this method.
                builder.OpenRegion(14);
                BuildHomePageCard(builder, card);
                builder.CloseRegion();
            }

            // Placed inside the grid row after the cards, so the message appears where the hidden
            // cards would have been.
            if (isSearchEmpty)
            {
                builder.OpenElement(15, "div");
                builder.AddAttribute(16, "class", "d-flex align-items-center justify-content-center gap-3");
                builder.OpenComponent<GenericDescription>(17);
                builder.AddComponentParameter(18, "Height", "300px");
                builder.AddComponentParameter(19, "ImageFile", ImageFile.Search);
                builder.AddComponentParameter(20, "Description", "Please try another search.");
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildTopCardContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenComponent<AuthorizeView>(2);
            // The user's name is shown only for authenticated users, and context supplies the
            // current AuthenticationState.
            builder.AddAttribute(3, "Authorized", (RenderFragment<AuthenticationState>)(context => welcome =>
            {
                welcome.OpenElement(4, "div");
                welcome.AddAttribute(5, "class", "home-title");
                welcome.AddContent(6, "Welcome to Centralized Database System, ");
                welcome.AddContent(7, context.User.Identity.Name);
                welcome.AddContent(8, "!");
                welcome.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(9, "<div class=\"home-subtitle my-3\">Get started with dashboard, management of change, reports, file management and more!</div>");
            builder.CloseElement();

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row mt-3 mt-md-4 px-1");
            builder.OpenElement(12, "input");
            builder.AddAttribute(13, "type", "text");
            builder.AddAttribute(14, "class", "home-search-bar");
            builder.AddAttribute(15, "placeholder", "Search...");
            // Writing value from search keeps the box's text in step with the field on each
            // re-render.
            builder.AddAttribute(16, "value", search);
            // e.Value is converted with ToString before use, so the handler always receives a
            // string.
            builder.AddAttribute(17, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, e => OnSearchChange(e.Value.ToString())));
            builder.AddAttribute(18, "autocomplete", "off");
            builder.CloseElement();
            builder.CloseElement();
        }

        private void BuildHomePageCard(RenderTreeBuilder builder, (string SearchKeys, ImageFile ImageFile, string Description, string ButtonText, string Path) card)
        {
            builder.OpenComponent<HomePageCard>(0);
            // Every card receives the same current search text and decides for itself, using its
            // SearchKeys, whether to show.
            builder.AddComponentParameter(1, "Search", search);
            builder.AddComponentParameter(2, "SearchKeys", card.SearchKeys);
            builder.AddComponentParameter(3, "ImageFile", card.ImageFile);
            builder.AddComponentParameter(4, "Description", card.Description);
            builder.AddComponentParameter(5, "ButtonText", card.ButtonText);
            // The lambda captures this iteration's card, so each button navigates to its own row's
            // Path.
            builder.AddComponentParameter(6, "OnButtonClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Navigate(card.Path)));
            // Hands the rendered instance to homePageCardRef, which stores it in homePageCards for
            // the visibility check in OnSearchChange.
            builder.AddComponentReferenceCapture(7, value => homePageCardRef = (HomePageCard)value);
            builder.CloseComponent();
        }
    }
}
