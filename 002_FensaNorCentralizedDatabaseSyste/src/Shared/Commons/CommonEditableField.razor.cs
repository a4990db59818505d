/*
 * Renders one inline input for a single property of an item and saves an edited value back through
 * the database service. The input type, CSS class and step are picked from the reflected type of
 * the named property on Type, and the current Value is read through a typed accessor and written
 * as invariant text. When the browser reports a change, the text is parsed back to that property
 * type, stored in Value and in the same property on Item, and sent as a one-entry dictionary to
 * UpdatePropertyAsync. Errors go to the notification service, and EditEnded is raised after every
 * change event, so the parent can leave edit mode.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.OData.Edm;
using FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemServices;
using FensaNor.CentralizedDatabaseSystem.Notifications;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Commons
{
    public class CommonEditableField : ComponentBase
    {
        private const string NumberInputClass = "focus:input w-full [appearance:textfield] [&::-webkit-outer-spin-button]:appearance-none [&::-webkit-inner-spin-button]:appearance-none text-center";
        private const string InputClass = "focus:input w-full text-center";

        private ElementReference input;
        /// <summary>
        /// Holds Value as it was when the component was first initialized; StopEdit compares the
        /// parsed value against it to decide whether to save, and OnInitialized runs once per
        /// instance, so later parameter updates do not refresh it.
        /// </summary>
        private object originalValue;

        private int? Integer
        {
            get => (int?)Value;
            set => Value = value;
        }
        private float? Float
        {
            get => (float?)Value;
            set => Value = value;
        }
        private double? Double
        {
            get => (double?)Value;
            set => Value = value;
        }
        private decimal? Decimal
        {
            get => (decimal?)Value;
            set => Value = value;
        }
        private DateTime? DateTime
        {
            get => (DateTime?)Value;
            set => Value = value;
        }
        private DateTime? Date
        {
            // Converts between the OData Edm Date kept in Value and a midnight DateTime, so
            // FormatInputValue can write it as yyyy-MM-dd; null stays null in both directions.
            get => (Date?)Value is null ? null : new DateTime(((Date)Value).Year, ((Date)Value).Month, ((Date)Value).Day);
            set => Value = value is null ? null : new Date(((DateTime)value).Year, ((DateTime)value).Month, ((DateTime)value).Day);
        }
        private TimeOnly? TimeSpan
        {
            // Any Value that is not a TimeSpan reads as null, and the TimeOnly constructor only
            // accepts tick counts below one day.
            get => Value is System.TimeSpan ? new TimeOnly(((TimeSpan)Value).Ticks) : null;
            set
            {
                // A null time leaves Value unchanged, and the rebuilt TimeSpan keeps only hours,
                // minutes and whole seconds.
                if (value is not null)
                {
                    Value = new TimeSpan(value.Value.Hour, value.Value.Minute, value.Value.Second);
                }
            }
        }
        private string Text
        {
            // A null Value reads as an empty string, while a non-null Value that is not a string
            // reads as null through the as cast.
            get => (Value is not null ? Value : String.Empty) as string;
            set => Value = value;
        }

        /// <summary>
        /// Property must name a public property of Type; this type drives both the rendered input
        /// here and the parsing in StopEdit.
        /// </summary>
        private Type ValueType => Type.GetProperty(Property).PropertyType;

        [Parameter] public string Property { get; set; }
        [Parameter] public dynamic? Value { get; set; }
        [Parameter] public dynamic? Id { get; set; }
        [Parameter] public string TypeName { get; set; }
        [Parameter] public Type Type { get; set; }
        [Parameter] public dynamic Item { get; set; }
        [Parameter] public EventCallback EditEnded { get; set; }

        [Inject] private BrinotroNotificationService BrinotroNotificationService { get; init; }
        [Inject] private ICentralizedDatabaseSystemService CentralizedDatabaseSystemService { get; init; }

        protected override void OnInitialized()
        {
            originalValue = Value;
            base.OnInitialized();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            Type valueType = ValueType;
            // Nullable and non-nullable forms of each type share one branch, and a property of any
            // other type renders nothing. The fractional types get a 0.01 step so the browser
            // accepts two decimal places, while int keeps the browser's default step.
            if (valueType == typeof(float) || valueType == typeof(float?))
            {
                RenderInput(builder, "number", NumberInputClass, Float, "0.01");
            }
            else if (valueType == typeof(decimal) || valueType == typeof(decimal?))
            {
                RenderInput(builder, "number", NumberInputClass, Decimal, "0.01");
            }
            else if (valueType == typeof(int) || valueType == typeof(int?))
            {
                RenderInput(builder, "number", NumberInputClass, Integer, null);
            }
            else if (valueType == typeof(double) || valueType == typeof(double?))
            {
                RenderInput(builder, "number", NumberInputClass, Double, "0.01");
            }
            else if (valueType == typeof(DateTime) || valueType == typeof(DateTime?))
            {
                RenderInput(builder, "datetime-local", InputClass, DateTime, null);
            }
            else if (valueType == typeof(TimeSpan) || valueType == typeof(TimeSpan?))
            {
                RenderInput(builder, "time", InputClass, TimeSpan, null);
            }
            else if (valueType == typeof(Date) || valueType == typeof(Date?))
            {
                RenderInput(builder, "date", InputClass, Date, null);
            }
            else if (valueType == typeof(string))
            {
                RenderInput(builder, "text", InputClass, Text, null);
            }
        }

        private void RenderInput(RenderTreeBuilder builder, string inputType, string cssClass, object value, string step)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match attributes between
            // renders; leaving out the step attribute does not shift the later numbers.
            builder.OpenElement(0, "input");
            builder.AddAttribute(1, "type", inputType);
            builder.AddAttribute(2, "class", cssClass);
            // The value is written in the invariant text form that the matching input type expects.
            builder.AddAttribute(3, "value", FormatInputValue(inputType, value));
            if (step is not null)
            {
                builder.AddAttribute(4, "step", step);
            }
            // The change event fires only when the browser commits the edit, such as on blur or
            // Enter, not on every keystroke.
            builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, new Func<ChangeEventArgs, Task>(StopEdit)));
            builder.AddElementReferenceCapture(6, reference => input = reference);
            builder.CloseElement();
        }

        private static string FormatInputValue(string inputType, object value)
        {
            // The date-only arm must come before the general DateTime arm, or date inputs would
            // receive a time part. Numbers go through IFormattable with the invariant culture, so
            // 12.5 is written as "12.5" even where the UI culture uses a comma; a null value
            // matches no typed arm and yields null, leaving the input empty.
            return value switch
            {
                System.DateTime d when inputType == "date" => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                System.DateTime d => d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                TimeOnly t => t.ToString("HH:mm:ss", CultureInfo.InvariantCulture),
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => value as string
            };
        }

        private async Task StopEdit(ChangeEventArgs e)
        {
            // The browser sends the input's text, and a failed parse becomes null: for a float
            // property "12.5" becomes 12.5f, and an empty field becomes null.
            string text = e.Value as string;
            object value = e.Value;
            if (ValueType == typeof(float) || ValueType == typeof(float?))
            {
                value = float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float floatValue) ? floatValue : null;
            }
            else if (ValueType == typeof(double) || ValueType == typeof(double?))
            {
                value = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double doubleValue) ? doubleValue : null;
            }
            else if (ValueType == typeof(decimal) || ValueType == typeof(decimal?))
            {
                value = decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal decimalValue) ? decimalValue : null;
            }
            else if (ValueType == typeof(int) || ValueType == typeof(int?))
            {
                value = int.TryParse(text, out int intValue) ? intValue : null;
            }
            else if (ValueType == typeof(DateTime) || ValueType == typeof(DateTime?))
            {
                value = System.DateTime.TryParse(text, out DateTime dateTimeValue) ? dateTimeValue : null;
            }
            else if (ValueType == typeof(Date) || ValueType == typeof(Date?))
            {
                // The date input sends yyyy-MM-dd text, which is parsed as a DateTime and then cut
                // down to year, month and day.
                value = System.DateTime.TryParse(text, out DateTime dateTimeValue) ? new Date(dateTimeValue.Year, dateTimeValue.Month, dateTimeValue.Day) : null;
            }
            else if (ValueType == typeof(TimeSpan) || ValueType == typeof(TimeSpan?))
            {
                // A time input sends text such as "14:30", which parses to 14 hours 30 minutes.
                value = System.TimeSpan.TryParse(text, out TimeSpan timeSpanValue) ? timeSpanValue : null;
            }
            // String properties and any unmatched type pass on the raw event value unchanged.
            await StopEdit(value);
        }

        private async Task StopEdit(object value)
        {
            try
            {
                // Only a value that differs from originalValue is saved, and originalValue is not
                // updated after a save.
                if (value != originalValue)
                {
                    Value = value;
                    string queryName = TypeName;
                    Dictionary<string, dynamic> propertyData = new() { { Property, value } };
                    // Item is changed through reflection on its own runtime type before the
                    // service call, so if the update throws, Item already holds the new value.
                    Item.GetType().GetProperty(Property).SetValue(Item, value);
                    // The service receives the Id, TypeName and a dictionary keyed by the property
                    // name, for example a Price property edited to 12.5 sends { "Price": 12.5 }.
                    await CentralizedDatabaseSystemService.UpdatePropertyAsync(Id, queryName, propertyData);
                    BrinotroNotificationService.NotifyItemUpdated();
                }
            }
            catch (Exception ex)
            {
                BrinotroNotificationService.NotifyException(ex);
            }
            finally
            {
                // Raised in finally, so the parent is told the edit ended whether the value was
                // saved, left unchanged or failed.
                await EditEnded.InvokeAsync();
            }
        }
    }
}
