/*
 * Pairs each image identifier with a PNG file name stored in a DescriptionAttribute, so code can
 * refer to an image by enum member instead of a string. Members have no explicit values, so each
 * number follows declaration order from zero, and inserting or reordering members shifts the
 * numbers of later members. Every file name ends in -32-color.png, and the file name is not always
 * derived mechanically from the member name.
 */
using System.ComponentModel;

namespace FensaNor.CentralizedDatabaseSystem.Shared.Description;

public enum ImageFile
{
    [Description("accept-tasks-32-color.png")]
    AcceptTasks,
    [Description("all-approved-32-color.png")]
    AllApproved,
    [Description("calendar-analysis-32-color.png")]
    CalendarAnalysis,
    [Description("column-config-32-color.png")]
    ColumnConfig,
    [Description("completed-32-color.png")]
    Completed,
    [Description("complete-login-32-color.png")]
    CompleteLogin,
    [Description("dashboard-32-color.png")]
    Dashboard,
    [Description("data-extraction-32-color.png")]
    DataExtraction,
    [Description("date-picker-32-color.png")]
    DatePicker,
    [Description("departing-32-color.png")]
    Departing,
    [Description("designer-32-color.png")]
    Designer,
    [Description("error-forbidden-32-color.png")]
    ErrorForbidden,
    [Description("error-not-found-32-color.png")]
    ErrorNotFound,
    [Description("feature-overview-32-color.png")]
    FeatureOverview,
    [Description("file-search-32-color.png")]
    FileSearch,
    [Description("filter-32-color.png")]
    Filter,
    [Description("gauge-32-color.png")]
    Gauge,
    [Description("low-battery-32-color.png")]
    LowBattery,
    [Description("merger-32-color.png")]
    Merger,
    [Description("message-32-color.png")]
    Message,
    [Description("new-tasks-32-color.png")]
    NewTasks,
    [Description("no-data-32-color.png")]
    NoData,
    [Description("people-32-color.png")]
    People,
    /// <summary>
    /// The file name keeps piechart as one word.
    /// </summary>
    [Description("piechart-32-color.png")]
    Piechart,
    [Description("range-picker-32-color.png")]
    RangePicker,
    [Description("research-32-color.png")]
    Research,
    [Description("search-32-color.png")]
    Search,
    [Description("stats-32-color.png")]
    Stats,
    [Description("steps-32-color.png")]
    Steps,
    [Description("tasks-32-color.png")]
    Tasks,
    [Description("teleport-32-color.png")]
    Teleport,
    [Description("todo-list-32-color.png")]
    TodoList,
    [Description("work-in-progress-32-color.png")]
    WorkInProgress,
}
