using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;



namespace FensaNor.CentralizedDatabaseSystem.Domain.CentralizedDatabaseSystemAPI
{
    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    [System.Flags]
    public enum MemberTypes
    {

        [System.Runtime.Serialization.EnumMember(Value = @"Constructor")]
        Constructor = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Event")]
        Event = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Field")]
        Field = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"Method")]
        Method = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Property")]
        Property = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"TypeInfo")]
        TypeInfo = 32,

        [System.Runtime.Serialization.EnumMember(Value = @"Custom")]
        Custom = 64,

        [System.Runtime.Serialization.EnumMember(Value = @"NestedType")]
        NestedType = 128,

        [System.Runtime.Serialization.EnumMember(Value = @"All")]
        All = 256,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    [System.Flags]
    public enum MethodAttributes
    {

        [System.Runtime.Serialization.EnumMember(Value = @"PrivateScope")]
        PrivateScope = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"PrivateScope")]
        ReuseSlot = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Private")]
        Private = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"FamANDAssem")]
        FamANDAssem = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Assembly")]
        Assembly = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"Family")]
        Family = 32,

        [System.Runtime.Serialization.EnumMember(Value = @"FamORAssem")]
        FamORAssem = 64,

        [System.Runtime.Serialization.EnumMember(Value = @"Public")]
        Public = 128,

        [System.Runtime.Serialization.EnumMember(Value = @"MemberAccessMask")]
        MemberAccessMask = 256,

        [System.Runtime.Serialization.EnumMember(Value = @"UnmanagedExport")]
        UnmanagedExport = 512,

        [System.Runtime.Serialization.EnumMember(Value = @"Static")]
        Static = 1024,

        [System.Runtime.Serialization.EnumMember(Value = @"Final")]
        Final = 2048,

        [System.Runtime.Serialization.EnumMember(Value = @"Virtual")]
        Virtual = 4096,

        [System.Runtime.Serialization.EnumMember(Value = @"HideBySig")]
        HideBySig = 8192,

        [System.Runtime.Serialization.EnumMember(Value = @"NewSlot")]
        NewSlot = 16384,

        [System.Runtime.Serialization.EnumMember(Value = @"NewSlot")]
        VtableLayoutMask = 32768,

        [System.Runtime.Serialization.EnumMember(Value = @"CheckAccessOnOverride")]
        CheckAccessOnOverride = 65536,

        [System.Runtime.Serialization.EnumMember(Value = @"Abstract")]
        Abstract = 131072,

        [System.Runtime.Serialization.EnumMember(Value = @"SpecialName")]
        SpecialName = 262144,

        [System.Runtime.Serialization.EnumMember(Value = @"RTSpecialName")]
        RTSpecialName = 524288,

        [System.Runtime.Serialization.EnumMember(Value = @"PinvokeImpl")]
        PinvokeImpl = 1048576,

        [System.Runtime.Serialization.EnumMember(Value = @"HasSecurity")]
        HasSecurity = 2097152,

        [System.Runtime.Serialization.EnumMember(Value = @"RequireSecObject")]
        RequireSecObject = 4194304,

        [System.Runtime.Serialization.EnumMember(Value = @"ReservedMask")]
        ReservedMask = 8388608,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public enum MethodImplAttributes
    {

        [System.Runtime.Serialization.EnumMember(Value = @"IL")]
        IL = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"IL")]
        Managed = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"Native")]
        Native = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"OPTIL")]
        OPTIL = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"CodeTypeMask")]
        CodeTypeMask = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"CodeTypeMask")]
        Runtime = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"ManagedMask")]
        ManagedMask = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"ManagedMask")]
        Unmanaged = 7,

        [System.Runtime.Serialization.EnumMember(Value = @"NoInlining")]
        NoInlining = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"ForwardRef")]
        ForwardRef = 9,

        [System.Runtime.Serialization.EnumMember(Value = @"Synchronized")]
        Synchronized = 10,

        [System.Runtime.Serialization.EnumMember(Value = @"NoOptimization")]
        NoOptimization = 11,

        [System.Runtime.Serialization.EnumMember(Value = @"PreserveSig")]
        PreserveSig = 12,

        [System.Runtime.Serialization.EnumMember(Value = @"AggressiveInlining")]
        AggressiveInlining = 13,

        [System.Runtime.Serialization.EnumMember(Value = @"AggressiveOptimization")]
        AggressiveOptimization = 14,

        [System.Runtime.Serialization.EnumMember(Value = @"InternalCall")]
        InternalCall = 15,

        [System.Runtime.Serialization.EnumMember(Value = @"MaxMethodImplVal")]
        MaxMethodImplVal = 16,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    [System.Flags]
    public enum ParameterAttributes
    {

        [System.Runtime.Serialization.EnumMember(Value = @"None")]
        None = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"In")]
        In = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Out")]
        Out = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"Lcid")]
        Lcid = 8,

        [System.Runtime.Serialization.EnumMember(Value = @"Retval")]
        Retval = 16,

        [System.Runtime.Serialization.EnumMember(Value = @"Optional")]
        Optional = 32,

        [System.Runtime.Serialization.EnumMember(Value = @"HasDefault")]
        HasDefault = 64,

        [System.Runtime.Serialization.EnumMember(Value = @"HasFieldMarshal")]
        HasFieldMarshal = 128,

        [System.Runtime.Serialization.EnumMember(Value = @"Reserved3")]
        Reserved3 = 256,

        [System.Runtime.Serialization.EnumMember(Value = @"Reserved4")]
        Reserved4 = 512,

        [System.Runtime.Serialization.EnumMember(Value = @"ReservedMask")]
        ReservedMask = 1024,

    }

    [System.CodeDom.Compiler.GeneratedCode("NJsonSchema", "13.19.0.0 (NJsonSchema v10.9.0.0 (Newtonsoft.Json v13.0.3.0))")]
    public enum TaskStatus
    {

        [System.Runtime.Serialization.EnumMember(Value = @"Created")]
        Created = 0,

        [System.Runtime.Serialization.EnumMember(Value = @"WaitingForActivation")]
        WaitingForActivation = 1,

        [System.Runtime.Serialization.EnumMember(Value = @"WaitingToRun")]
        WaitingToRun = 2,

        [System.Runtime.Serialization.EnumMember(Value = @"Running")]
        Running = 3,

        [System.Runtime.Serialization.EnumMember(Value = @"WaitingForChildrenToComplete")]
        WaitingForChildrenToComplete = 4,

        [System.Runtime.Serialization.EnumMember(Value = @"RanToCompletion")]
        RanToCompletion = 5,

        [System.Runtime.Serialization.EnumMember(Value = @"Canceled")]
        Canceled = 6,

        [System.Runtime.Serialization.EnumMember(Value = @"Faulted")]
        Faulted = 7,

    }

}
