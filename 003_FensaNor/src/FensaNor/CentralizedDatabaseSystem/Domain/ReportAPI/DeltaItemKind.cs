namespace FensaNor.CentralizedDatabaseSystem.Domain.ReportAPI {
    /// <summary>Known values are: Resource, DeletedResource, DeltaDeletedLink, DeltaLink, Unknown.</summary>
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public enum DeltaItemKind
    {
        [System.Runtime.Serialization.EnumMember(Value = @"Resource")]
        Resource = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"DeletedResource")]
        DeletedResource = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"DeltaDeletedLink")]
        DeltaDeletedLink = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"DeltaLink")]
        DeltaLink = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"Unknown")]
        Unknown = 4,

    }

}
