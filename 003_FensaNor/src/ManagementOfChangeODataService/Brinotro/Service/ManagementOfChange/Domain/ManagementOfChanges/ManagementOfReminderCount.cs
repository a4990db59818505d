namespace ManagementOfChangeODataService.Brinotro.Service.ManagementOfChange.Domain.ManagementOfChanges
{
    /// <summary>
    /// Reminder stages whose values run from None at 0 to FifthReminder at 5.
    /// </summary>
    public enum ManagementOfReminderCount
    {
        None,
        FirstReminder,
        SecondReminder,
        ThirdReminder,
        ForthReminder,
        FifthReminder,
    }
}
