/*
 * Exports the rows of a query to an Excel file by rendering them into a hidden HTML table and
 * calling a JavaScript function named ExportToExcel with that table's id. ExportToExcelAsync
 * starts the export and shows a loading dialog that is given the running task. The export stores
 * the column list, pages through the query, re-renders so the table is built from the fetched
 * items, calls the script, then clears the items. BuildRenderTree draws nothing while columns is
 * null, so no table exists before the first export.
 */
using System.Collections;
using Brinotro.Core.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Extensions;
using FensaNor.CentralizedDatabaseSystem.Domain.Interfaces;
using FensaNor.CentralizedDatabaseSystem.Shared.Constants;
using FensaNor.CentralizedDatabaseSystem.Shared.Loadings;
using FensaNor.CentralizedDatabaseSystem.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Radzen;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Excels
{
    public class ExportToExcelService : ComponentBase, IExportToExcelService
    {
        [Inject]
        private IStringLocalizer<Resource> StringLocalizer { get; set; }
        [Inject]
        private IJSRuntime JSRuntime { get; set; }
        [Inject]
        private DialogService DialogService { get; set; }
        private const int BatchSize = 100;
        private const int MaxRowCount = 3000;
        /// <summary>
        /// A Guid makes the DOM id unique per instance, so two exporters on one page never point
        /// the script at the same table.
        /// </summary>
        private string tableId = $"tableId{Guid.NewGuid()}";
        private ICollection<string> columns;
        private IEnumerable items;

        public async Task ExportToExcelAsync<TItem>(IQueryable<TItem> queryable, ICollection<string> columns, string fileName, string sheetName) where TItem : class
        {
            var task = ExportToExcelInternalAsync(queryable, columns, fileName, sheetName);
            // The export task is already running when the dialog opens; this method finishes when
            // the dialog closes, and LoadingMessage receives the task through its Task parameter.
            await DialogService.OpenAsync<LoadingMessage>(""
                , new Dictionary<string, object> { { "Message", "Exporting. Please wait..." }, { "Task", task } }
                , Constant.LoadingDialogOptions);
        }

        private async Task ExportToExcelInternalAsync<TItem>(IQueryable<TItem> queryable, ICollection<string> columns, string fileName, string sheetName) where TItem : class
        {
            this.columns = columns;
            await GetAllDataAsync(queryable);
            StateHasChanged();
            await ExportAsync(fileName, sheetName);
            // Drops the fetched rows once the script has been called, so they are not held between
            // exports.
            items = null;
        }

        private async Task GetAllDataAsync<TItem>(IQueryable<TItem> queryable)
        {
            var allItems = new List<object>();
            var skip = 0;

            while (true)
            {
                var data = await queryable.Skip(skip).Take(BatchSize).ToCollectionAsync();

                // The cap is checked before a batch is added. With 10,000 rows, 30 batches fill
                // the list to exactly 3000, and the 31st fetch is made but discarded. With 250
                // rows, batches of 100, 100 and 50 are kept, and the empty fourth fetch ends the
                // loop.
                if (data.Count == 0 || allItems.Count >= MaxRowCount) break;

                skip += BatchSize;
                foreach (var item in data)
                {
                    allItems.Add(item);
                }
            }

            this.items = allItems;
        }

        private async Task ExportAsync(string fileName, string sheetName)
        {
            await JSRuntime.InvokeVoidAsync("ExportToExcel", tableId, fileName, sheetName);
        }

        private object GetValue(object item, string column)
        {
            var value = PropertyAccess.GetValue(item, column);

            switch (value)
            {
                case DateTime dateTimeValue:
                    // Columns whose names end in "Date" show only the short local date in the
                    // current culture. Other columns show a full timestamp without any time-zone
                    // conversion. ToLocalTime treats a DateTime of Unspecified kind as UTC.
                    return column.EndsWith("Date")
                        ? dateTimeValue.ToLocalTime().ToString("d") 
                        : dateTimeValue.ToString("yyyy-MM-dd HH:mm:ss");
                case DateTimeOffset dateTimeOffsetValue:
                    return column.EndsWith("Date")
                   ? dateTimeOffsetValue.ToLocalDateTime().ToString("d")
                   : dateTimeOffsetValue.ToString("yyyy-MM-dd HH:mm:ss");
                default:
                    return value;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (columns == null)
            {
                return;
            }

            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "table w-full");
            builder.AddAttribute(2, "id", tableId);
            // The hidden attribute keeps the table out of view; it exists only as the source that
            // ExportAsync names by id.
            builder.AddAttribute(3, "hidden");

            builder.OpenElement(4, "thead");
            builder.OpenElement(5, "tr");
            builder.AddAttribute(6, "data-height", "26");
            foreach (var column in columns)
            {
                builder.OpenElement(7, "th");
                builder.AddAttribute(8, "class", "w-16 bg-primary text-primary-content");
                builder.AddAttribute(9, "data-fill-color", "00E2E5E9");
                builder.AddContent(10, StringLocalizer[column].Value);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(12, "tbody");
            var fillColor = "FFFFFF";
            DateTimeOffset? previousDate = null;
            // Rows whose item implements IDaily switch the fill between white and light grey each
            // time the calendar day changes from the previous IDaily item. For days 1, 1, 2, 3
            // this gives FFFFFF, FFFFFF, F2F0EF, FFFFFF. Other items keep the current colour.
            foreach (var item in items)
            {
                if (item is IDaily daily)
                {
                    if (previousDate.HasValue && previousDate.Value.Date != daily.Date.Date)
                    {
                        fillColor = fillColor == "F2F0EF" ? "FFFFFF" : "F2F0EF";
                    }
                    previousDate = daily.Date;
                }

                builder.OpenElement(13, "tr");
                builder.AddAttribute(14, "class", "border-b border-gray-200");
                builder.AddAttribute(15, "data-height", "26");
                foreach (var column in columns)
                {
                    builder.OpenElement(16, "td");
                    builder.AddAttribute(17, "class", "py-4 text-center align-top");
                    builder.AddAttribute(18, "data-fill-color", fillColor);
                    builder.AddContent(19, GetValue(item, column));
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
