/*
 * Shows a card with a button that downloads one template file and, for users who pass an
 * Administration read-and-write permission check, a control that uploads a replacement. Both
 * actions use the file named by TemplateFileName in the "Templates" workspace location. On
 * initialization the permission result is stored in isUserHavePermission, which the render tree
 * reads to decide whether to show the upload control. To download, the component looks up the
 * file's id, fetches its content and hands the stream to the browser through JavaScript interop.
 * To upload, it asks for confirmation, then sends the picked file's stream under TemplateFileName.
 * Exceptions in either handler are caught and shown as notifications rather than propagated.
 */
using System;
using System.IO;
using System.Net.Mime;
using System.Threading.Tasks;
using AntDesign;
using FensaNor.CentralizedDatabaseSystem.Domain.Users;
using FensaNor.CentralizedDatabaseSystem.Domain.WorkspaceAPI;
using FensaNor.CentralizedDatabaseSystem.Domain.Workspaces;
using FensaNor.CentralizedDatabaseSystem.Notifications;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using UserODataService.Brinotro.Service.User.Domain.Roles;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons;

public class ReportTemplate : ComponentBase
{
    /// <summary>
    /// This is the first argument to every workspace call here, so download and upload address the
    /// same location.
    /// </summary>
    private const string Template = "Templates";

    /// <summary>
    /// Gives both the file that is looked up and the name that the upload is stored under, and it
    /// becomes the browser's download file name; the handlers apply the null-forgiving operator to
    /// it without checking.
    /// </summary>
    [Parameter]
    [EditorRequired()]
    public string? TemplateFileName { get; set; }

    [Inject]
    private IUserService UserService { get; set; } = null!;

    [Inject]
    private IWorkspaceService WorkspaceService { get; set; } = null!;

    [Inject]
    private IJSRuntime JSRuntime { get; set; } = null!;

    [Inject]
    private BrinotroNotificationService BrinotroNotificationService { get; set; } = null!;

    [Inject]
    private ConfirmService ConfirmService { get; set; } = null!;

    /// <summary>
    /// Starts true, so the upload control appears in the render Blazor produces before the
    /// asynchronous permission check in OnInitializedAsync finishes, and it disappears afterwards
    /// if the check fails.
    /// </summary>
    private bool isUserHavePermission = true;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "container py-4");
        __builder.OpenComponent<Card>(2);
        __builder.AddComponentParameter(3, "Title", "Report Template");
        __builder.AddAttribute(4, "TitleTemplate", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<Icon>(5);
            __builder2.AddComponentParameter(6, "Type", "file-pdf");
            __builder2.AddComponentParameter(7, "Theme", "outline");
            __builder2.AddComponentParameter(8, "Class", "top-row-icon");
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(9, "\n            ");
            __builder2.AddMarkupContent(10, "<span class=\"mb-0 title\">Report Template</span>");
        }));
        __builder.AddAttribute(11, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(12, "div");
            __builder2.AddAttribute(13, "class", "flex items-center gap-x-1");
            __builder2.OpenElement(14, "button");
            __builder2.AddAttribute(15, "id", "downloadBtn");
            __builder2.AddAttribute(16, "class", "btn btn-wide bg-gradient-to-r from-green-700 to-green-600 text-white hover:bg-green-400 transition-colors duration-300 shadow-md hover:shadow-lg");
            // The download button is rendered regardless of permission; only the upload block
            // below is gated.
            __builder2.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadAsync));
            __builder2.AddMarkupContent(18, "<svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 24 24\" fill=\"currentColor\" class=\"size-5\"><path fill-rule=\"evenodd\" d=\"M12 2.25a.75.75 0 0 1 .75.75v11.69l3.22-3.22a.75.75 0 1 1 1.06 1.06l-4.5 4.5a.75.75 0 0 1-1.06 0l-4.5-4.5a.75.75 0 1 1 1.06-1.06l3.22 3.22V3a.75.75 0 0 1 .75-.75Zm-9 13.5a.75.75 0 0 1 .75.75v2.25a1.5 1.5 0 0 0 1.5 1.5h13.5a1.5 1.5 0 0 0 1.5-1.5V16.5a.75.75 0 0 1 1.5 0v2.25a3 3 0 0 1-3 3H5.25a3 3 0 0 1-3-3V16.5a.75.75 0 0 1 .75-.75Z\" clip-rule=\"evenodd\"></path></svg>\n                    Download Template\n                ");
            __builder2.CloseElement();
            if (isUserHavePermission)
            {
                __builder2.OpenElement(19, "div");
                __builder2.AddAttribute(20, "class", "btn-wide");
                // The InputFile is hidden; the label with for="fileInput" in the next markup is
                // what the user clicks to open its file picker.
                __builder2.OpenComponent<InputFile>(21);
                __builder2.AddComponentParameter(22, "id", "fileInput");
                __builder2.AddComponentParameter(23, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, UploadAsync));
                __builder2.AddComponentParameter(24, "hidden", true);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(25, "\n                        ");
                __builder2.AddMarkupContent(26, "<label type=\"button\" for=\"fileInput\" class=\"btn btn-wide bg-gradient-to-r from-blue-700 to-blue-600 text-white hover:bg-blue-400 transition-colors duration-300 shadow-md hover:shadow-lg\"><svg xmlns=\"http://www.w3.org/2000/svg\" viewBox=\"0 0 24 24\" fill=\"currentColor\" class=\"size-5\"><path fill-rule=\"evenodd\" d=\"M11.47 2.47a.75.75 0 0 1 1.06 0l4.5 4.5a.75.75 0 0 1-1.06 1.06l-3.22-3.22V16.5a.75.75 0 0 1-1.5 0V4.81L8.03 8.03a.75.75 0 0 1-1.06-1.06l4.5-4.5ZM3 15.75a.75.75 0 0 1 .75.75v2.25a1.5 1.5 0 0 0 1.5 1.5h13.5a1.5 1.5 0 0 0 1.5-1.5V16.5a.75.75 0 0 1 1.5 0v2.25a3 3 0 0 1-3 3H5.25a3 3 0 0 1-3-3V16.5a.75.75 0 0 1 .75-.75Z\" clip-rule=\"evenodd\"></path></svg>\n                            Upload Template\n                        </label>");
                __builder2.CloseElement();
            }
            __builder2.CloseElement();
        }));
        __builder.CloseComponent();
        __builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        var permission = new Permission()
        {
            Name = "Administration",
            HasReadPermissoin = true,
            HasWritePermission = true
        };
        // Passes null as the first argument with a permission that requires both read and write on
        // Administration; the boolean result alone controls the upload control.
        var hasPermission = await UserService.CheckHasPermissionAsync(null, permission);

        isUserHavePermission = hasPermission;
        await base.OnInitializedAsync();

    }

    private async Task DownloadAsync()
    {
        try
        {
            // Two steps are needed: the name is resolved to an id, and the download then uses only
            // that id.
            var id = await WorkspaceService.GetIdAsync(Template, TemplateFileName!);
            var response = await WorkspaceService.DownloadAsync(id);
            // A null response ends the method silently, with no notification and no browser
            // download.
            if (response is not null)
            {
                // DotNetStreamReference lets the JavaScript function read the .NET stream; the
                // using disposes it once the interop call has returned.
                using var streamRef = new DotNetStreamReference(stream: response.Stream);
                await JSRuntime.InvokeVoidAsync("downloadFileFromStream", TemplateFileName!, streamRef);
            }
        }
        catch (Exception exception)
        {
            BrinotroNotificationService.NotifyException(exception);
        }
    }

    private async Task UploadAsync(InputFileChangeEventArgs e)
    {
        try
        {
            // Any result other than OK, such as Cancel, leaves the stored template untouched.
            var confirm = await ConfirmService.Show("Are you sure?", "Replace Report Template.", ConfirmButtons.OKCancel);
            if (confirm == ConfirmResult.OK)
            {
                // InputFile without the multiple attribute supplies a single file, and that file
                // is taken from e.File.
                var file = e.File; //catched only one attachment

                // The limit is 512000 bytes; a larger file causes an exception while reading, and
                // the catch block reports it as a notification.
                using (var stream = file.OpenReadStream(512000))
                {
                    // The picked file's own name is ignored; the content is always sent as
                    // TemplateFileName.
                    await WorkspaceService.UploadAsync(Template, new FileParameter(stream, TemplateFileName));
                    BrinotroNotificationService.NotifySuccess("Template uploaded.");
                }
            }
        }
        catch (Exception ex)
        {
            BrinotroNotificationService.NotifyException(ex);
        }
    }
}
