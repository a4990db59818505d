namespace FensaNor.CentralizedDatabaseSystem.Domain.NotificationAPI {
    /// <summary>Brinotro Error Code. Known values are: NotFound, InvalidToken, InvalidCurrencyCode, InvalidId, InvalidAmount, InvalidDate, DuplicatePrimaryKey, UniqueKeyViolation, Unknown.</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.18.0.0 (NJsonSchema v10.8.0.0 (Newtonsoft.Json v13.0.1.0))")]
    public enum BrinotroErrorCode
    {

        [System.Runtime.Serialization.EnumMember(Value = @"NotFound")]
        NotFound = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidToken")]
        InvalidToken = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidCurrencyCode")]
        InvalidCurrencyCode = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidId")]
        InvalidId = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidAmount")]
        InvalidAmount = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"InvalidDate")]
        InvalidDate = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"DuplicatePrimaryKey")]
        DuplicatePrimaryKey = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"UniqueKeyViolation")]
        UniqueKeyViolation = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"Unknown")]
        Unknown = 8,

    }

}
