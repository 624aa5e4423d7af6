namespace JW_Scheduler.OnlineServiceReference {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MemberStatusTypes", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    public enum MemberStatusTypes {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connected = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotYetConnected = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Expired = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ReShared = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SharingStatusTypes", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    public enum SharingStatusTypes {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotConnected = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connecting = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Syncing = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CongregationNotExist = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordIncorrect = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MemberNotIdentified = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MemberNoAccess = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MemberAlreadyShared = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MemberExpired = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connected = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConnectionError = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServerError = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VersionMismatch = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MemberScriptureIncorrect = 13,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TransactionTypes", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    public enum TransactionTypes {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AddUpdate = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Delete = 1,
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CloudStatus", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    [System.SerializableAttribute()]
    public partial class CloudStatus : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CloudFile", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    [System.SerializableAttribute()]
    public partial class CloudFile : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EmailResult", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    [System.SerializableAttribute()]
    public partial class EmailResult : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SharingTransaction", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    [System.SerializableAttribute()]
    public partial class SharingTransaction : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Transaction", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    [System.SerializableAttribute()]
    public partial class Transaction : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="OnlineServiceReference.IService1")]
    public interface IService1 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/AuthenticateCongregation", ReplyAction="http://tempuri.org/IService1/AuthenticateCongregationResponse")]
        JW_Scheduler.OnlineServiceReference.CloudStatus AuthenticateCongregation(string congregationID, string user, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/AuthenticateCongregation", ReplyAction="http://tempuri.org/IService1/AuthenticateCongregationResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.CloudStatus> AuthenticateCongregationAsync(string congregationID, string user, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregation", ReplyAction="http://tempuri.org/IService1/RemoveCongregationResponse")]
        JW_Scheduler.OnlineServiceReference.CloudStatus RemoveCongregation(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregation", ReplyAction="http://tempuri.org/IService1/RemoveCongregationResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.CloudStatus> RemoveCongregationAsync(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/ResetCloudPassword", ReplyAction="http://tempuri.org/IService1/ResetCloudPasswordResponse")]
        JW_Scheduler.OnlineServiceReference.CloudStatus ResetCloudPassword(string congregationID, string user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/ResetCloudPassword", ReplyAction="http://tempuri.org/IService1/ResetCloudPasswordResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.CloudStatus> ResetCloudPasswordAsync(string congregationID, string user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UploadFiles", ReplyAction="http://tempuri.org/IService1/UploadFilesResponse")]
        JW_Scheduler.OnlineServiceReference.CloudStatus UploadFiles(string congregationID, string user, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.CloudFile> filesToUpload, bool createCongregation, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UploadFiles", ReplyAction="http://tempuri.org/IService1/UploadFilesResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.CloudStatus> UploadFilesAsync(string congregationID, string user, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.CloudFile> filesToUpload, bool createCongregation, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadSpecificFiles", ReplyAction="http://tempuri.org/IService1/DownloadSpecificFilesResponse")]
        JW_Scheduler.OnlineServiceReference.CloudStatus DownloadSpecificFiles(string congregationID, string user, string key, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.CloudFile> filesToDownload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadSpecificFiles", ReplyAction="http://tempuri.org/IService1/DownloadSpecificFilesResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.CloudStatus> DownloadSpecificFilesAsync(string congregationID, string user, string key, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.CloudFile> filesToDownload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetAllCloudFiles", ReplyAction="http://tempuri.org/IService1/GetAllCloudFilesResponse")]
        JW_Scheduler.OnlineServiceReference.CloudStatus GetAllCloudFiles(string congregationID, string key, bool getContent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetAllCloudFiles", ReplyAction="http://tempuri.org/IService1/GetAllCloudFilesResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.CloudStatus> GetAllCloudFilesAsync(string congregationID, string key, bool getContent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadLog", ReplyAction="http://tempuri.org/IService1/DownloadLogResponse")]
        JW_Scheduler.OnlineServiceReference.CloudStatus DownloadLog(string congregationID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadLog", ReplyAction="http://tempuri.org/IService1/DownloadLogResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.CloudStatus> DownloadLogAsync(string congregationID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SendEmail", ReplyAction="http://tempuri.org/IService1/SendEmailResponse")]
        JW_Scheduler.OnlineServiceReference.EmailResult SendEmail(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, System.Collections.Generic.List<string> attachments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SendEmail", ReplyAction="http://tempuri.org/IService1/SendEmailResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.EmailResult> SendEmailAsync(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, System.Collections.Generic.List<string> attachments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SendCustomEmail", ReplyAction="http://tempuri.org/IService1/SendCustomEmailResponse")]
        JW_Scheduler.OnlineServiceReference.EmailResult SendCustomEmail(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, string message, System.Collections.Generic.List<string> attachments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SendCustomEmail", ReplyAction="http://tempuri.org/IService1/SendCustomEmailResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.EmailResult> SendCustomEmailAsync(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, string message, System.Collections.Generic.List<string> attachments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SendPasswordResetEmail", ReplyAction="http://tempuri.org/IService1/SendPasswordResetEmailResponse")]
        JW_Scheduler.OnlineServiceReference.EmailResult SendPasswordResetEmail(string newPassword, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SendPasswordResetEmail", ReplyAction="http://tempuri.org/IService1/SendPasswordResetEmailResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.EmailResult> SendPasswordResetEmailAsync(string newPassword, string email);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CreateCongregationSharing", ReplyAction="http://tempuri.org/IService1/CreateCongregationSharingResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction CreateCongregationSharing(string congregationID, string key, string jwSchedulerAccount, string memberObject, string congregationObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CreateCongregationSharing", ReplyAction="http://tempuri.org/IService1/CreateCongregationSharingResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> CreateCongregationSharingAsync(string congregationID, string key, string jwSchedulerAccount, string memberObject, string congregationObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CreateCongregationSharing2", ReplyAction="http://tempuri.org/IService1/CreateCongregationSharing2Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction CreateCongregationSharing2(string congregationID, string key, string memberObject, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> congregationObjectTransactions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CreateCongregationSharing2", ReplyAction="http://tempuri.org/IService1/CreateCongregationSharing2Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> CreateCongregationSharing2Async(string congregationID, string key, string memberObject, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> congregationObjectTransactions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CreateCongregationSharing3", ReplyAction="http://tempuri.org/IService1/CreateCongregationSharing3Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction CreateCongregationSharing3(string congregationID, string key, string version, string memberObject, byte[] congregationObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CreateCongregationSharing3", ReplyAction="http://tempuri.org/IService1/CreateCongregationSharing3Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> CreateCongregationSharing3Async(string congregationID, string key, string version, string memberObject, byte[] congregationObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharingResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction SyncCongregationSharing(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharingResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> SyncCongregationSharingAsync(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing2", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharing2Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction SyncCongregationSharing2(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions, int memberID, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing2", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharing2Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> SyncCongregationSharing2Async(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions, int memberID, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing3", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharing3Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction SyncCongregationSharing3(string congregationID, string key, string version, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions, int memberID, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing3", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharing3Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> SyncCongregationSharing3Async(string congregationID, string key, string version, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions, int memberID, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing4", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharing4Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction SyncCongregationSharing4(string congregationID, string key, string version, string favoriteScripture, int memberID, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/SyncCongregationSharing4", ReplyAction="http://tempuri.org/IService1/SyncCongregationSharing4Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> SyncCongregationSharing4Async(string congregationID, string key, string version, string favoriteScripture, int memberID, int clientLatestTransaction, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> newTransactions, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/AuthenticateCongregationSharing", ReplyAction="http://tempuri.org/IService1/AuthenticateCongregationSharingResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction AuthenticateCongregationSharing(string congregationID, string key, string jwSchedulerAccount, int memberID, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/AuthenticateCongregationSharing", ReplyAction="http://tempuri.org/IService1/AuthenticateCongregationSharingResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> AuthenticateCongregationSharingAsync(string congregationID, string key, string jwSchedulerAccount, int memberID, bool downloadCongregation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetSharingLog", ReplyAction="http://tempuri.org/IService1/GetSharingLogResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction GetSharingLog(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetSharingLog", ReplyAction="http://tempuri.org/IService1/GetSharingLogResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> GetSharingLogAsync(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CheckCongregationObjectExists", ReplyAction="http://tempuri.org/IService1/CheckCongregationObjectExistsResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction CheckCongregationObjectExists(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/CheckCongregationObjectExists", ReplyAction="http://tempuri.org/IService1/CheckCongregationObjectExistsResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> CheckCongregationObjectExistsAsync(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers4", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembers4Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction UpdateSharingMembers4(string congregationID, string key, string version, string favoriteScripture, int memberID, string memberObject, byte[] congObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers4", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembers4Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> UpdateSharingMembers4Async(string congregationID, string key, string version, string favoriteScripture, int memberID, string memberObject, byte[] congObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers3", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembers3Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction UpdateSharingMembers3(string congregationID, string key, string jwSchedulerAccount, string membersObject, byte[] congObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers3", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembers3Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> UpdateSharingMembers3Async(string congregationID, string key, string jwSchedulerAccount, string membersObject, byte[] congObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers2", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembers2Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction UpdateSharingMembers2(string congregationID, string key, string jwSchedulerAccount, string membersObject, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> congregationObjectTransactions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers2", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembers2Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> UpdateSharingMembers2Async(string congregationID, string key, string jwSchedulerAccount, string membersObject, System.Collections.Generic.List<JW_Scheduler.OnlineServiceReference.Transaction> congregationObjectTransactions);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembersResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction UpdateSharingMembers(string congregationID, string key, string jwSchedulerAccount, string membersObject, string congregationObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UpdateSharingMembers", ReplyAction="http://tempuri.org/IService1/UpdateSharingMembersResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> UpdateSharingMembersAsync(string congregationID, string key, string jwSchedulerAccount, string membersObject, string congregationObject);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveMemberFromSharing1", ReplyAction="http://tempuri.org/IService1/RemoveMemberFromSharing1Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction RemoveMemberFromSharing1(string congregationID, string key, string version, string favoriteScripture, int memberID, int memberIDToRemove);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveMemberFromSharing1", ReplyAction="http://tempuri.org/IService1/RemoveMemberFromSharing1Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> RemoveMemberFromSharing1Async(string congregationID, string key, string version, string favoriteScripture, int memberID, int memberIDToRemove);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveMemberFromSharing", ReplyAction="http://tempuri.org/IService1/RemoveMemberFromSharingResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction RemoveMemberFromSharing(string congregationID, string key, string jwSchedulerAccount, int memberID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveMemberFromSharing", ReplyAction="http://tempuri.org/IService1/RemoveMemberFromSharingResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> RemoveMemberFromSharingAsync(string congregationID, string key, string jwSchedulerAccount, int memberID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregationFromSharing1", ReplyAction="http://tempuri.org/IService1/RemoveCongregationFromSharing1Response")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction RemoveCongregationFromSharing1(string congregationID, string key, string version, string favoriteScripture, int memberID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregationFromSharing1", ReplyAction="http://tempuri.org/IService1/RemoveCongregationFromSharing1Response")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> RemoveCongregationFromSharing1Async(string congregationID, string key, string version, string favoriteScripture, int memberID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregationFromSharing", ReplyAction="http://tempuri.org/IService1/RemoveCongregationFromSharingResponse")]
        JW_Scheduler.OnlineServiceReference.SharingTransaction RemoveCongregationFromSharing(string congregationID, string key, string jwSchedulerAccount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregationFromSharing", ReplyAction="http://tempuri.org/IService1/RemoveCongregationFromSharingResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.OnlineServiceReference.SharingTransaction> RemoveCongregationFromSharingAsync(string congregationID, string key, string jwSchedulerAccount);
    }
}
