namespace JW_Scheduler.ServiceReference2 {
    using System.Runtime.Serialization;
    using System;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Service1.CloudStatus", Namespace="http://schemas.datacontract.org/2004/07/JWCLMWcfService")]
    public enum Service1CloudStatus {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Disconnected = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connecting = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Syncing = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Connected = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ConnectionFailed = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CongregationDoesntExist = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PasswordError = 6,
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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference2.IService1")]
    public interface IService1 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/AuthenticateCongregation", ReplyAction="http://tempuri.org/IService1/AuthenticateCongregationResponse")]
        JW_Scheduler.ServiceReference2.Service1CloudStatus AuthenticateCongregation(string congregationID, string user, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/AuthenticateCongregation", ReplyAction="http://tempuri.org/IService1/AuthenticateCongregationResponse")]
        System.Threading.Tasks.Task<JW_Scheduler.ServiceReference2.Service1CloudStatus> AuthenticateCongregationAsync(string congregationID, string user, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregation", ReplyAction="http://tempuri.org/IService1/RemoveCongregationResponse")]
        bool RemoveCongregation(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/RemoveCongregation", ReplyAction="http://tempuri.org/IService1/RemoveCongregationResponse")]
        System.Threading.Tasks.Task<bool> RemoveCongregationAsync(string congregationID, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/EditPassword", ReplyAction="http://tempuri.org/IService1/EditPasswordResponse")]
        bool EditPassword(string congregationID, string user, string key, JW_Scheduler.ServiceReference2.CloudFile cloudFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/EditPassword", ReplyAction="http://tempuri.org/IService1/EditPasswordResponse")]
        System.Threading.Tasks.Task<bool> EditPasswordAsync(string congregationID, string user, string key, JW_Scheduler.ServiceReference2.CloudFile cloudFile);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/ResetCloudPassword", ReplyAction="http://tempuri.org/IService1/ResetCloudPasswordResponse")]
        System.Net.HttpStatusCode ResetCloudPassword(string congregationID, string user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/ResetCloudPassword", ReplyAction="http://tempuri.org/IService1/ResetCloudPasswordResponse")]
        System.Threading.Tasks.Task<System.Net.HttpStatusCode> ResetCloudPasswordAsync(string congregationID, string user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UploadFiles", ReplyAction="http://tempuri.org/IService1/UploadFilesResponse")]
        bool UploadFiles(string congregationID, string user, System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile> filesToUpload, bool createCongregation, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/UploadFiles", ReplyAction="http://tempuri.org/IService1/UploadFilesResponse")]
        System.Threading.Tasks.Task<bool> UploadFilesAsync(string congregationID, string user, System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile> filesToUpload, bool createCongregation, string key);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadSpecificFiles", ReplyAction="http://tempuri.org/IService1/DownloadSpecificFilesResponse")]
        System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile> DownloadSpecificFiles(string congregationID, string user, string key, System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile> filesToDownload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadSpecificFiles", ReplyAction="http://tempuri.org/IService1/DownloadSpecificFilesResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile>> DownloadSpecificFilesAsync(string congregationID, string user, string key, System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile> filesToDownload);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetAllCloudFiles", ReplyAction="http://tempuri.org/IService1/GetAllCloudFilesResponse")]
        System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile> GetAllCloudFiles(string congregationID, string key, bool getContent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/GetAllCloudFiles", ReplyAction="http://tempuri.org/IService1/GetAllCloudFilesResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<JW_Scheduler.ServiceReference2.CloudFile>> GetAllCloudFilesAsync(string congregationID, string key, bool getContent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadLog", ReplyAction="http://tempuri.org/IService1/DownloadLogResponse")]
        string DownloadLog(string congregationID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IService1/DownloadLog", ReplyAction="http://tempuri.org/IService1/DownloadLogResponse")]
        System.Threading.Tasks.Task<string> DownloadLogAsync(string congregationID);
    }
}
