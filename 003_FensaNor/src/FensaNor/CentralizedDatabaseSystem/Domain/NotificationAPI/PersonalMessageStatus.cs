namespace FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI {
    /// <summary>Known values are: Unread, Read.</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.0.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.1.0))")]
    public enum PersonalMessageStatus
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Unread")]
        Unread = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"Read")]
        Read = 1,
    }
}
