namespace JW_Scheduler.OnlineServiceReference {
    using System.Runtime.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FileTypes", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    public enum FileTypes : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LastTransactionID = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Congregation = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CongregationFieldServiceReport = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Group = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MeetingAttendanceRecord = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NeighborCongregation = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NeighborMember = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Member = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        EmergencyContact = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PublisherRecordCard = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CLMSchedule = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CLMAssignment = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PTAssignment = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WeekendSchedule = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DutiesSchedule = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CongregationEvent = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PublisherReport = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Duty = 17,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Assignment = 18,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CongregationAnnouncement = 19,
    }
}
