/*
 * Lets users view and edit the single designated-approver configuration, which holds two lists of
 * emails: line managers and approving authorities. On first render the page loads the first stored
 * record, creating an empty one if none exists, copies its two lists into local fields and
 * resolves the selected emails to display details. Typing in a search box and committing the
 * change runs a user query, and its results can be picked. Adding or removing an email edits the
 * local list, rebuilds the joined strings and saves the whole record again in a fresh DI scope.
 * The render tree is built by hand, and the editing controls are wrapped in the ReadWrite policy.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.DefaultApprovers;
using ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges;
using UserODataService.Brinotro.Service.User.Domain.Roles;
using FensaNor.CentralizedDatabaseSystem.Domain.ManagementOfChanges;
using FensaNor.CentralizedDatabaseSystem.Domain.Mediators;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Domain.Users.Queries;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using System.Collections.ObjectModel;
using System.Threading;
using Brinotro.Core.Domain.Extensions;
using Brinotro.Core.Domain.Services;

namespace FensaNor.CentralizedDatabaseSystem.Shared.ManagementOfChange
{
    /// <summary>
    /// Viewing needs only the Read policy. The search box and remove icons are further wrapped in
    /// AuthorizeView with ApproverPolicy, and removals also check a permission at call time.
    /// </summary>
    [Authorize(Policy = "ManagementOfChangeApprover.Read")]
    [Route("/operation/approvalmanagementpage")]
    public class DefaultApproverPage : ComponentBase
    {
        const string ApproverPolicy = "ManagementOfChangeApprover.ReadWrite";
        /// <summary>
        /// Shared attribute text that the three icon constants below join in at compile time, so
        /// every icon uses the same 24x24 stroke style.
        /// </summary>
        const string SvgAttributes = "xmlns=\"http://www.w3.org/2000/svg\" width=\"24\" height=\"24\" viewBox=\"0 0 24 24\" fill=\"none\" stroke=\"currentColor\" stroke-width=\"1.5\" stroke-linecap=\"round\" stroke-linejoin=\"round\"";
        const string HeaderMarkup = "<div class=\"flex flex-col md:flex-row md:items-center md:justify-between md:px-8 pt-5 px-5 gap-x-3 gap-y-3\"><div><div class=\"inline-flex items-center gap-2\"><span class=\"inline-flex items-center justify-center h-7 w-7 rounded-lg bg-primary/10 border border-primary/40 text-primary\"><svg " + SvgAttributes + " class=\"h-3.5 w-3.5\"><rect width=\"8\" height=\"8\" x=\"3\" y=\"3\" rx=\"2\"></rect><path d=\"M7 11v4a2 2 0 0 0 2 2h4\"></path><rect width=\"8\" height=\"8\" x=\"13\" y=\"13\" rx=\"2\"></rect></svg></span><span class=\"text-lg font-semibold tracking-tight text-base-content\">Designated Approver</span></div></div></div>";
        const string RemoveIconMarkup = "<svg " + SvgAttributes + " class=\"h-3 w-3 text-base-content/70\"><path d=\"M18 6 6 18\"></path><path d=\"m6 6 12 12\"></path></svg>";
        const string SearchIconMarkup = "<span class=\"absolute inset-y-0 left-3 flex items-center text-base-content/60\"><svg " + SvgAttributes + " class=\"h-4 w-4\"><path d=\"m21 21-4.34-4.34\"></path><circle cx=\"11\" cy=\"11\" r=\"8\"></circle></svg></span>";

        /// <summary>
        /// Cache of resolved user details. Chips are drawn only for emails that have a matching
        /// entry here, so an email in a list without a cached Approver is stored but not shown.
        /// </summary>
        ICollection<Approver> users = new List<Approver>();
        /// <summary>
        /// The selected emails for each role. These lists, not the cached users, are what gets
        /// saved.
        /// </summary>
        Collection<string> lineManager = new Collection<string>();
        Collection<string> approvingAuthority = new Collection<string>();
        /// <summary>
        /// Newline-joined copies of the two lists. They are rebuilt every time a list changes, so
        /// they stay in step with it.
        /// </summary>
        string lineManagerString = "";
        string approvingAuthorityString = "";
        /// <summary>
        /// The persisted record. After each insert or update it is replaced by the returned entity,
        /// so the Id passed to the next UpdateAsync comes from the store.
        /// </summary>
        DefaultApprover defaultApprover = new DefaultApprover();
        /// <summary>
        /// While true, both sections show a spinner instead of chips. It is set here and cleared in
        /// the finally block of LoadUsersAsync.
        /// </summary>
        bool isLoadingApprovers;

        /// <summary>
        /// Used to create short-lived scopes, so each load or save resolves its own unit-of-work
        /// service, which is disposed when the method ends.
        /// </summary>
        [Inject] IServiceProvider ServiceProvider { get; set; } = null!;
        [Inject] private BrinotroNotificationService BrinotroNotificationService { get; set; } = null!;
        [Inject] private IScopedMediator Mediator { get; set; } = null!;
        [Inject] private IUserService UserService { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            // Raised before any await, so the first render already shows the loading state rather
            // than the "No user selected yet" placeholder.
            isLoadingApprovers = true;
            using var serviceScope = ServiceProvider.CreateScope();

            try
            {
                // Only the first record is read, so the page treats the configuration as a single
                // row. When the store is empty, an empty record is inserted, and the page
                // continues with the returned entity.
                var service = GetDefaultApproverService(serviceScope);
                defaultApprover = await service.Get().FirstOrDefaultAsync();
                if (defaultApprover == null)
                {
                    defaultApprover = await service.InsertAsync(new DefaultApprover());
                }
                // A null list on the stored record is replaced by an empty collection, so the
                // later Contains, Add and Join calls never meet null.
                lineManager = defaultApprover.LineManagers ?? new Collection<string>();
                lineManagerString = string.Join("\n", lineManager);
                approvingAuthority = defaultApprover.ApprovingAuthorities ?? new Collection<string>();
                approvingAuthorityString = string.Join("\n", approvingAuthority);
                // Runs after both lists are filled, because it collects their emails to decide
                // which users to keep.
                await LoadUsersAsync();

                await base.OnInitializedAsync();
            }
            finally
            {
            }
        }

        async Task UpdateDesignatedApproverConfigurationAsync()
        {
            // Both lists are copied into new collections before saving. A null list becomes empty,
            // so the record never carries null lists.
            defaultApprover.LineManagers = new Collection<string>(lineManager ?? new Collection<string>());
            lineManagerString = string.Join("\n", defaultApprover.LineManagers);
            defaultApprover.ApprovingAuthorities = new Collection<string>(approvingAuthority ?? new Collection<string>());
            approvingAuthorityString = string.Join("\n", defaultApprover.ApprovingAuthorities);
            using var serviceScope = ServiceProvider.CreateScope();
            try
            {
                var result = GetDefaultApproverService(serviceScope);
                // The whole record is sent, with both lists, on every change, so one add or remove
                // saves both roles together.
                defaultApprover = await result.UpdateAsync(defaultApprover, defaultApprover.Id);

                BrinotroNotificationService.NotifyItemUpdated();
                // Redraws after the save so the chips match the saved lists.
                StateHasChanged();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Resolves the selected emails to display details. The emails of both roles are merged
        /// into one set, so an email used in both roles is looked up once.
        /// </summary>
        async Task LoadUsersAsync()
        {
            isLoadingApprovers = true;
            try
            {
                var selectedEmails = new HashSet<string>();
                if (lineManager != null)
                {
                    foreach (var email in lineManager)
                        selectedEmails.Add(email);
                }
                if (approvingAuthority != null)
                {
                    foreach (var email in approvingAuthority)
                        selectedEmails.Add(email);
                }
                
                // With no selection, no query is sent and the cache is simply emptied.
                if (selectedEmails.Any())
                {
                    // Only one page of up to 100 users is requested. Afterwards, only users whose
                    // email is in the selected set are kept, so a selected email that is not in
                    // that page gets no cached details.
                    var usersResult = await Mediator.SendAsync(new GetUsersQuery
                    {
                        Skip = 0,
                        Top = 100
                    });
                    if (usersResult != null && usersResult.Data != null)
                    {
                        users = usersResult.Data.Select(x => new Approver()
                        {
                            Email = x.Email,
                            Name = x.Name,
                            Department = x.Department,
                            Designation = x.Position,
                        }).Where(u => selectedEmails.Contains(u.Email)).ToList();
                    }
                    else
                    {
                        users = new List<Approver>();
                    }
                }
                else
                {
                    users = new List<Approver>();
                }
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
            finally
            {
                isLoadingApprovers = false;
                StateHasChanged();
            }
        }

        // Search related properties
        string lineManagerSearchTerm = "";
        string approvingAuthoritySearchTerm = "";
        List<Approver> filteredLineManagerUsers = new List<Approver>();
        List<Approver> filteredApprovingAuthorityUsers = new List<Approver>();

        /// <summary>
        /// The setter is the hook for the input binding. Every committed value is stored and
        /// immediately starts a new query for that box.
        /// </summary>
        string LineManagerSearchTerm
        {
            get => lineManagerSearchTerm;
            set
            {
                lineManagerSearchTerm = value;
                OnLineManagerSearchChanged();
            }
        }

        string ApprovingAuthoritySearchTerm
        {
            get => approvingAuthoritySearchTerm;
            set
            {
                approvingAuthoritySearchTerm = value;
                OnApprovingAuthoritySearchChanged();
            }
        }

        /// <summary>
        /// Starts the query without awaiting it, so the property setter can stay synchronous. The
        /// async method calls StateHasChanged itself when results arrive.
        /// </summary>
        void OnLineManagerSearchChanged()
        {
            // Use async fire-and-forget to avoid blocking the UI
            _ = OnLineManagerSearchChangedAsync();
        }

        /// <summary>
        /// A non-empty term runs a filtered query limited to 50 users and maps each result to an
        /// Approver, with Position shown as Designation. An empty term clears the results without
        /// sending a query.
        /// </summary>
        async Task OnLineManagerSearchChangedAsync()
        {
            if (!string.IsNullOrEmpty(lineManagerSearchTerm))
            {
                var usersResult = await Mediator.SendAsync(new GetUsersQuery
                {
                    Filter = lineManagerSearchTerm,
                    Skip = 0,
                    Top = 50
                }, CancellationToken.None);

                if (usersResult != null && usersResult.Data != null)
                {
                    filteredLineManagerUsers = usersResult.Data.Select(x => new Approver()
                    {
                        Email = x.Email,
                        Name = x.Name,
                        Department = x.Department,
                        Designation = x.Position,
                    }).ToList(); 
                }
                else
                {
                    filteredLineManagerUsers = new List<Approver>();
                }
            }
            else
            {
                filteredLineManagerUsers = new List<Approver>();
            }

            StateHasChanged();
        }

        void OnApprovingAuthoritySearchChanged()
        {
            // Use async fire-and-forget to avoid blocking the UI
            _ = OnApprovingAuthoritySearchChangedAsync();
        }

        /// <summary>
        /// Same flow as the line-manager search, run against the approving-authority term and
        /// result list.
        /// </summary>
        async Task OnApprovingAuthoritySearchChangedAsync()
        {
            if (!string.IsNullOrEmpty(approvingAuthoritySearchTerm))
            {
                var usersResult = await Mediator.SendAsync(new GetUsersQuery
                {
                    Filter = approvingAuthoritySearchTerm,
                    Skip = 0,
                    Top = 50
                });

                if (usersResult != null && usersResult.Data != null)
                {
                    filteredApprovingAuthorityUsers = usersResult.Data.Select(x => new Approver()
                    {
                        Email = x.Email,
                        Name = x.Name,
                        Department = x.Department,
                        Designation = x.Position,
                    }).ToList(); 
                }
                else
                {
                    filteredApprovingAuthorityUsers = new List<Approver>();
                }
            }
            else
            {
                filteredApprovingAuthorityUsers = new List<Approver>();
            }

            StateHasChanged();
        }

        /// <summary>
        /// A duplicate email does nothing and saves nothing. Otherwise the user's details are
        /// cached from the current search results before saving, so the new chip can be drawn
        /// straight after the save's redraw without reloading users.
        /// </summary>
        async Task AddLineManager(string email)
        {
            if (!lineManager.Contains(email))
            {
                lineManager.Add(email);
                RememberUser(email, filteredLineManagerUsers);
                UpdateStrings();
                await UpdateDesignatedApproverConfigurationAsync();
            }
        }

        /// <summary>
        /// The removal happens only when the permission check succeeds; otherwise the list and the
        /// store are left unchanged. An email that is not in the list leaves it as it is, but the
        /// record is still saved.
        /// </summary>
        async Task RemoveLineManager(string email)
        {
            if (await UserService.CheckHasPermissionAsync(user: null, permission: new Permission()
            {
                Name = "ManagementOfChangeApprover",
                HasReadPermissoin = true,
                HasWritePermission = true,
            }))
            {
                // Only the email is removed. Its cached details stay in users, which is harmless
                // because chips are built from the list.
                lineManager.Remove(email);
                UpdateStrings();
                await UpdateDesignatedApproverConfigurationAsync();
            }
        }

        async Task AddApprovingAuthority(string email)
        {
            if (!approvingAuthority.Contains(email))
            {
                approvingAuthority.Add(email);
                RememberUser(email, filteredApprovingAuthorityUsers);
                UpdateStrings();
                await UpdateDesignatedApproverConfigurationAsync();
            }
        }

        /// <summary>
        /// Same permission-gated removal, applied to the approving-authority list.
        /// </summary>
        async Task RemoveApprovingAuthority(string email)
        {
            if (await UserService.CheckHasPermissionAsync(user: null, permission: new Permission()
            {
                Name = "ManagementOfChangeApprover",
                HasReadPermissoin = true,
                HasWritePermission = true,
            }))
            {
                approvingAuthority.Remove(email);
                UpdateStrings();
                await UpdateDesignatedApproverConfigurationAsync();
            }
        }

        /// <summary>
        /// Cached details are never overwritten. A user is added only if the email is not cached
        /// yet and appears among the given candidates.
        /// </summary>
        void RememberUser(string email, IEnumerable<Approver> candidates)
        {
            if (GetUserByEmail(email) != null)
                return;
            var user = candidates.FirstOrDefault(u => u.Email == email);
            if (user != null)
                users.Add(user);
        }

        void UpdateStrings()
        {
            lineManagerString = string.Join("\n", lineManager);
            approvingAuthorityString = string.Join("\n", approvingAuthority);
        }

        Approver? GetUserByEmail(string email)
        {
            return users.FirstOrDefault(u => u.Email == email);
        }

        /// <summary>
        /// Takes the first letter of up to two space-separated words and uppercases the result. For
        /// example, "alpha beta gamma" gives "AB", "alpha" gives "A", and a name of only spaces
        /// splits into no parts and gives "".
        /// </summary>
        string GetInitials(string name)
        {
            if (string.IsNullOrEmpty(name))
                return "";
            var parts = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return string.Join("", parts.Select(p => p[0]).Take(2)).ToUpper();
        }

        /// <summary>
        /// Rebuilt on every read, in list order. Emails with no cached user are dropped by the null
        /// filter, which is why the null-forgiving operator holds.
        /// </summary>
        List<Approver> SelectedLineManagers => lineManager.Select(email => GetUserByEmail(email))
          .Where(u => u != null).ToList()!;
        List<Approver> SelectedApprovingAuthorities => approvingAuthority.Select(email => GetUserByEmail(email))
          .Where(u => u != null).ToList()!;
        /// <summary>
        /// GetRequiredService throws if the unit-of-work service is not registered in the given
        /// scope. The caller owns the scope and disposes it.
        /// </summary>
        IGenericService<DefaultApprover> GetDefaultApproverService(IServiceScope serviceScope)
        {
            var service = serviceScope.ServiceProvider.GetRequiredService<IUnitGenericService<DefaultApprover, IManagementOfChangeUnitOfWork>>();
            return service;
        }

        /// <summary>
        /// Sequence numbers are fixed per call site, as the diffing requires. The two sections are
        /// wrapped in regions 7 and 8 so that both can reuse the same numbers, starting at 0,
        /// inside BuildApproverSection without clashing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "w-full mr-auto ml-auto pt-6 pr-6 pb-6 pl-6");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "border rounded-2xl shadow-xl backdrop-blur bg-base-100 border-base-200 text-base-content");
            builder.AddMarkupContent(4, HeaderMarkup);
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "space-y-5 md:px-8 md:py-8 pt-6 pr-5 pb-6 pl-5");

            builder.OpenRegion(7);
            // The lambda sends input changes through the property setter rather than the field, so
            // each change also starts a search.
            BuildApproverSection(builder, 1, "Line Manager", SelectedLineManagers, RemoveLineManager,
                "Search people, teams, or emails", LineManagerSearchTerm, value => LineManagerSearchTerm = value,
                filteredLineManagerUsers, AddLineManager, "max-h-48", "bg-base-300");
            builder.CloseRegion();

            builder.OpenRegion(8);
            BuildApproverSection(builder, 2, "Approving Authority", SelectedApprovingAuthorities, RemoveApprovingAuthority,
                "Search by name, role or email", ApprovingAuthoritySearchTerm, value => ApprovingAuthoritySearchTerm = value,
                filteredApprovingAuthorityUsers, AddApprovingAuthority, "max-h-40", "bg-base-200");
            builder.CloseRegion();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Draws one numbered role section: a header, the selected chips or a loading or empty
        /// state, and the user search. The delegates passed in decide which list a click changes,
        /// so one builder serves both roles.
        /// </summary>
        void BuildApproverSection(RenderTreeBuilder builder, int step, string title, List<Approver> selectedApprovers,
            Func<string, Task> removeApprover, string searchPlaceholder, string searchTerm, Action<string> setSearchTerm,
            List<Approver> searchResults, Func<string, Task> addApprover, string resultsHeightClass, string initialsBackgroundClass)
        {
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "rounded-xl border p-4 md:p-5 space-y-4 border-base-200 bg-base-100");
            builder.AddMarkupContent(2, "<div class=\"flex items-start justify-between gap-3\"><div class=\"flex items-center gap-2\"><div class=\"inline-flex h-7 w-7 items-center justify-center rounded-full border bg-base-100 border-base-300 text-primary\"><span class=\"text-xs font-semibold tracking-tight\">"
                + step + "</span></div><div><span class=\"text-lg font-semibold tracking-tight text-base-content\">"
                + title + "</span></div></div></div>");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "space-y-3");
            builder.AddMarkupContent(5, "<label class=\"text-xs font-medium uppercase tracking-wide text-base-content/70\">Selected approver</label>");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "flex flex-wrap gap-2 min-h-[2.25rem]");
            // The loading check comes first, so during the initial load the spinner shows even if
            // there are no selected approvers yet.
            if (isLoadingApprovers)
            {
                builder.AddMarkupContent(8, "<div class=\"flex items-center gap-2 text-sm text-base-content/60\"><span class=\"loading loading-spinner loading-sm text-primary\"></span><span>Loading approvers…</span></div>");
            }
            else if (selectedApprovers.Any())
            {
                foreach (var approver in selectedApprovers)
                {
                    // Copied to a local for each chip, so each click handler removes its own
                    // email.
                    var email = approver.Email;
                    builder.OpenElement(9, "button");
                    builder.AddAttribute(10, "type", "button");
                    // The whole chip is the remove button for every viewer. The ReadWrite policy
                    // hides only the icon, and the remove methods do their own permission check.
                    builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => removeApprover(email)));
                    builder.AddAttribute(12, "class", "inline-flex items-center gap-2 rounded-full border px-2.5 py-1.5 text-sm hover:border-primary/70 transition-colors bg-base-100 border-base-300/80 text-base-content hover:bg-base-200");
                    builder.OpenElement(13, "span");
                    builder.AddAttribute(14, "class", "inline-flex h-6 w-6 items-center justify-center rounded-full text-xs font-medium bg-base-300");
                    builder.AddContent(15, GetInitials(approver.Name));
                    builder.CloseElement();
                    builder.OpenElement(16, "span");
                    builder.AddAttribute(17, "class", "text-sm");
                    builder.AddContent(18, approver.Name);
                    builder.CloseElement();
                    builder.OpenElement(19, "span");
                    builder.AddAttribute(20, "class", "text-xs text-base-content/70");
                    builder.AddContent(21, "• ");
                    builder.AddContent(22, approver.Designation);
                    builder.CloseElement();
                    builder.OpenComponent<AuthorizeView>(23);
                    builder.AddComponentParameter(24, "Policy", ApproverPolicy);
                    // The authentication state argument is ignored; the fragment only shows the
                    // remove icon to users who meet the policy.
                    builder.AddAttribute(25, "ChildContent", (RenderFragment<AuthenticationState>)(context => content => content.AddMarkupContent(0, RemoveIconMarkup)));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
            }
            else
            {
                builder.AddMarkupContent(26, "<span class=\"inline-flex items-center rounded-full border border-dashed px-2.5 py-1.5 text-xs text-base-content/60 border-base-300/80 bg-base-200/60\">No user selected yet</span>");
            }
            builder.CloseElement();
            builder.CloseElement();

            // The whole search area, and so any way to add approvers, is rendered only for users
            // who meet ApproverPolicy.
            builder.OpenComponent<AuthorizeView>(27);
            builder.AddComponentParameter(28, "Policy", ApproverPolicy);
            builder.AddAttribute(29, "ChildContent", (RenderFragment<AuthenticationState>)(context => content =>
                BuildUserSearch(content, searchPlaceholder, searchTerm, setSearchTerm, selectedApprovers, searchResults,
                    addApprover, resultsHeightClass, initialsBackgroundClass)));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Draws the search input and, when a term is set, the list of results. Picking a result
        /// calls addApprover with that user's email.
        /// </summary>
        void BuildUserSearch(RenderTreeBuilder builder, string searchPlaceholder, string searchTerm, Action<string> setSearchTerm,
            List<Approver> selectedApprovers, List<Approver> searchResults, Func<string, Task> addApprover,
            string resultsHeightClass, string initialsBackgroundClass)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "space-y-3");
            builder.AddMarkupContent(2, "<label class=\"text-xs font-medium uppercase tracking-wide text-base-content/70\">Choose user</label>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "relative");
            builder.AddMarkupContent(5, SearchIconMarkup);
            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "type", "text");
            builder.AddAttribute(8, "placeholder", searchPlaceholder);
            builder.AddAttribute(9, "class", "w-full rounded-lg border py-2.5 pl-9 pr-3 text-sm placeholder:text-base-content/60 focus:outline-none focus:ring-2 focus:ring-primary/60 focus:border-primary/60 border-base-300/80 bg-base-100 text-base-content");
            // A hand-written version of a bind on the change event: the value is formatted for
            // display, and the binder passes the committed text to setSearchTerm. A query
            // therefore runs when the input commits, not on every keystroke.
            builder.AddAttribute(10, "value", BindConverter.FormatValue(searchTerm));
            builder.AddAttribute(11, "onchange", EventCallback.Factory.CreateBinder(this, setSearchTerm, searchTerm));
            // Tells the renderer that the onchange handler updates "value", so it keeps the value
            // the browser already holds instead of treating it as stale.
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.CloseElement();

            // The results panel appears only while a term is set. This matches the search methods,
            // which clear results for an empty term.
            if (!string.IsNullOrEmpty(searchTerm))
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", resultsHeightClass + " overflow-y-auto rounded-lg border border-base-200/80 bg-base-100");
                if (searchResults.Any())
                {
                    foreach (var user in searchResults)
                    {
                        // The badge is based on the resolved chips, so an email that is stored but
                        // not cached still shows "Select". Clicking it again is a no-op, because
                        // the add methods ignore duplicates.
                        var isSelected = selectedApprovers.Any(selected => selected.Email == user.Email);
                        builder.OpenElement(14, "button");
                        builder.AddAttribute(15, "type", "button");
                        // The handler takes its email from the loop variable, so each result
                        // button adds its own user.
                        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => addApprover(user.Email)));
                        builder.AddAttribute(17, "class", "w-full flex items-center justify-between gap-2 px-3.5 py-2.5 text-sm transition-colors text-base-content hover:bg-base-200/70");
                        builder.OpenElement(18, "div");
                        builder.AddAttribute(19, "class", "flex items-center gap-3");
                        builder.OpenElement(20, "div");
                        builder.AddAttribute(21, "class", "inline-flex h-7 w-7 items-center justify-center rounded-full text-xs font-medium " + initialsBackgroundClass);
                        builder.AddContent(22, GetInitials(user.Name));
                        builder.CloseElement();
                        builder.OpenElement(23, "div");
                        builder.AddAttribute(24, "class", "text-left");
                        builder.OpenElement(25, "div");
                        builder.AddAttribute(26, "class", "font-medium tracking-tight");
                        builder.AddContent(27, user.Name);
                        builder.CloseElement();
                        builder.OpenElement(28, "div");
                        builder.AddAttribute(29, "class", "text-xs text-base-content/70");
                        builder.AddContent(30, user.Email);
                        builder.AddContent(31, " • ");
                        builder.AddContent(32, user.Designation);
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.OpenElement(33, "span");
                        builder.AddAttribute(34, "class", "text-xs rounded-full border px-2 py-0.5 " + (isSelected ? "border-primary/50 bg-primary/10 text-primary" : "border-base-300/80 text-base-content/80 bg-transparent"));
                        builder.AddContent(35, isSelected ? "Selected" : "Select");
                        builder.CloseElement();
                        builder.CloseElement();
                    }
                }
                else
                {
                    // Shown both when the query matched no one and while a new query is still
                    // pending with no earlier results.
                    builder.AddMarkupContent(36, "<div class=\"p-4 text-center text-sm text-base-content/60\">No users found</div>");
                }
                builder.CloseElement();
            }
            builder.CloseElement();
        }
    }
}
