namespace FensaNor.CentralizedDatabaseSystem.Shared.Common
{
    /// <summary>
    /// What a record dialog is opened for, passed to it as its MenuAction.
    /// </summary>
    public enum MenuActionIndex
    {
        Add,
        Edit,
        Delete,
        View,
    }
}
