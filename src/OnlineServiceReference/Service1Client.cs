#pragma warning disable 1591

namespace JW_Scheduler.OnlineServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class Service1Client : System.ServiceModel.ClientBase<IService1>, IService1 {
        public Service1Client() {
        }
    
        public Service1Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
    
        public Service1Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
    
        public Service1Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
    
        public Service1Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
    
        public CloudStatus AuthenticateCongregation(string congregationID, string user, string key) {
            return base.Channel.AuthenticateCongregation(congregationID, user, key);
        }
        
        public System.Threading.Tasks.Task<CloudStatus> AuthenticateCongregationAsync(string congregationID, string user, string key) {
            return base.Channel.AuthenticateCongregationAsync(congregationID, user, key);
        }
        
        public CloudStatus RemoveCongregation(string congregationID, string key) {
            return base.Channel.RemoveCongregation(congregationID, key);
        }
        
        public System.Threading.Tasks.Task<CloudStatus> RemoveCongregationAsync(string congregationID, string key) {
            return base.Channel.RemoveCongregationAsync(congregationID, key);
        }
        
        public CloudStatus ResetCloudPassword(string congregationID, string user) {
            return base.Channel.ResetCloudPassword(congregationID, user);
        }
        
        public System.Threading.Tasks.Task<CloudStatus> ResetCloudPasswordAsync(string congregationID, string user) {
            return base.Channel.ResetCloudPasswordAsync(congregationID, user);
        }
        
        public CloudStatus UploadFiles(string congregationID, string user, System.Collections.Generic.List<CloudFile> filesToUpload, bool createCongregation, string key) {
            return base.Channel.UploadFiles(congregationID, user, filesToUpload, createCongregation, key);
        }
        
        public System.Threading.Tasks.Task<CloudStatus> UploadFilesAsync(string congregationID, string user, System.Collections.Generic.List<CloudFile> filesToUpload, bool createCongregation, string key) {
            return base.Channel.UploadFilesAsync(congregationID, user, filesToUpload, createCongregation, key);
        }
        
        public CloudStatus DownloadSpecificFiles(string congregationID, string user, string key, System.Collections.Generic.List<CloudFile> filesToDownload) {
            return base.Channel.DownloadSpecificFiles(congregationID, user, key, filesToDownload);
        }
        
        public System.Threading.Tasks.Task<CloudStatus> DownloadSpecificFilesAsync(string congregationID, string user, string key, System.Collections.Generic.List<CloudFile> filesToDownload) {
            return base.Channel.DownloadSpecificFilesAsync(congregationID, user, key, filesToDownload);
        }
        
        public CloudStatus GetAllCloudFiles(string congregationID, string key, bool getContent) {
            return base.Channel.GetAllCloudFiles(congregationID, key, getContent);
        }
        
        public System.Threading.Tasks.Task<CloudStatus> GetAllCloudFilesAsync(string congregationID, string key, bool getContent) {
            return base.Channel.GetAllCloudFilesAsync(congregationID, key, getContent);
        }
        
        public CloudStatus DownloadLog(string congregationID) {
            return base.Channel.DownloadLog(congregationID);
        }
        
        public System.Threading.Tasks.Task<CloudStatus> DownloadLogAsync(string congregationID) {
            return base.Channel.DownloadLogAsync(congregationID);
        }
        
        public EmailResult SendEmail(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, System.Collections.Generic.List<string> attachments) {
            return base.Channel.SendEmail(authCode, toAddress, toName, senderAddress, senderName, scheduleName, congregationName, attachments);
        }
        
        public System.Threading.Tasks.Task<EmailResult> SendEmailAsync(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, System.Collections.Generic.List<string> attachments) {
            return base.Channel.SendEmailAsync(authCode, toAddress, toName, senderAddress, senderName, scheduleName, congregationName, attachments);
        }
        
        public EmailResult SendCustomEmail(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, string message, System.Collections.Generic.List<string> attachments) {
            return base.Channel.SendCustomEmail(authCode, toAddress, toName, senderAddress, senderName, scheduleName, congregationName, message, attachments);
        }
        
        public System.Threading.Tasks.Task<EmailResult> SendCustomEmailAsync(string authCode, string toAddress, string toName, string senderAddress, string senderName, string scheduleName, string congregationName, string message, System.Collections.Generic.List<string> attachments) {
            return base.Channel.SendCustomEmailAsync(authCode, toAddress, toName, senderAddress, senderName, scheduleName, congregationName, message, attachments);
        }
        
        public EmailResult SendPasswordResetEmail(string newPassword, string email) {
            return base.Channel.SendPasswordResetEmail(newPassword, email);
        }
        
        public System.Threading.Tasks.Task<EmailResult> SendPasswordResetEmailAsync(string newPassword, string email) {
            return base.Channel.SendPasswordResetEmailAsync(newPassword, email);
        }
        
        public SharingTransaction CreateCongregationSharing(string congregationID, string key, string jwSchedulerAccount, string memberObject, string congregationObject) {
            return base.Channel.CreateCongregationSharing(congregationID, key, jwSchedulerAccount, memberObject, congregationObject);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> CreateCongregationSharingAsync(string congregationID, string key, string jwSchedulerAccount, string memberObject, string congregationObject) {
            return base.Channel.CreateCongregationSharingAsync(congregationID, key, jwSchedulerAccount, memberObject, congregationObject);
        }
        
        public SharingTransaction CreateCongregationSharing2(string congregationID, string key, string memberObject, System.Collections.Generic.List<Transaction> congregationObjectTransactions) {
            return base.Channel.CreateCongregationSharing2(congregationID, key, memberObject, congregationObjectTransactions);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> CreateCongregationSharing2Async(string congregationID, string key, string memberObject, System.Collections.Generic.List<Transaction> congregationObjectTransactions) {
            return base.Channel.CreateCongregationSharing2Async(congregationID, key, memberObject, congregationObjectTransactions);
        }
        
        public SharingTransaction CreateCongregationSharing3(string congregationID, string key, string version, string memberObject, byte[] congregationObject) {
            return base.Channel.CreateCongregationSharing3(congregationID, key, version, memberObject, congregationObject);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> CreateCongregationSharing3Async(string congregationID, string key, string version, string memberObject, byte[] congregationObject) {
            return base.Channel.CreateCongregationSharing3Async(congregationID, key, version, memberObject, congregationObject);
        }
        
        public SharingTransaction SyncCongregationSharing(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions) {
            return base.Channel.SyncCongregationSharing(congregationID, key, jwSchedulerAccount, clientLatestTransaction, newTransactions);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> SyncCongregationSharingAsync(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions) {
            return base.Channel.SyncCongregationSharingAsync(congregationID, key, jwSchedulerAccount, clientLatestTransaction, newTransactions);
        }
        
        public SharingTransaction SyncCongregationSharing2(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions, int memberID, bool downloadCongregation) {
            return base.Channel.SyncCongregationSharing2(congregationID, key, jwSchedulerAccount, clientLatestTransaction, newTransactions, memberID, downloadCongregation);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> SyncCongregationSharing2Async(string congregationID, string key, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions, int memberID, bool downloadCongregation) {
            return base.Channel.SyncCongregationSharing2Async(congregationID, key, jwSchedulerAccount, clientLatestTransaction, newTransactions, memberID, downloadCongregation);
        }
        
        public SharingTransaction SyncCongregationSharing3(string congregationID, string key, string version, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions, int memberID, bool downloadCongregation) {
            return base.Channel.SyncCongregationSharing3(congregationID, key, version, jwSchedulerAccount, clientLatestTransaction, newTransactions, memberID, downloadCongregation);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> SyncCongregationSharing3Async(string congregationID, string key, string version, string jwSchedulerAccount, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions, int memberID, bool downloadCongregation) {
            return base.Channel.SyncCongregationSharing3Async(congregationID, key, version, jwSchedulerAccount, clientLatestTransaction, newTransactions, memberID, downloadCongregation);
        }
        
        public SharingTransaction SyncCongregationSharing4(string congregationID, string key, string version, string favoriteScripture, int memberID, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions, bool downloadCongregation) {
            return base.Channel.SyncCongregationSharing4(congregationID, key, version, favoriteScripture, memberID, clientLatestTransaction, newTransactions, downloadCongregation);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> SyncCongregationSharing4Async(string congregationID, string key, string version, string favoriteScripture, int memberID, int clientLatestTransaction, System.Collections.Generic.List<Transaction> newTransactions, bool downloadCongregation) {
            return base.Channel.SyncCongregationSharing4Async(congregationID, key, version, favoriteScripture, memberID, clientLatestTransaction, newTransactions, downloadCongregation);
        }
        
        public SharingTransaction AuthenticateCongregationSharing(string congregationID, string key, string jwSchedulerAccount, int memberID, bool downloadCongregation) {
            return base.Channel.AuthenticateCongregationSharing(congregationID, key, jwSchedulerAccount, memberID, downloadCongregation);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> AuthenticateCongregationSharingAsync(string congregationID, string key, string jwSchedulerAccount, int memberID, bool downloadCongregation) {
            return base.Channel.AuthenticateCongregationSharingAsync(congregationID, key, jwSchedulerAccount, memberID, downloadCongregation);
        }
        
        public SharingTransaction GetSharingLog(string congregationID, string key) {
            return base.Channel.GetSharingLog(congregationID, key);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> GetSharingLogAsync(string congregationID, string key) {
            return base.Channel.GetSharingLogAsync(congregationID, key);
        }
        
        public SharingTransaction CheckCongregationObjectExists(string congregationID, string key) {
            return base.Channel.CheckCongregationObjectExists(congregationID, key);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> CheckCongregationObjectExistsAsync(string congregationID, string key) {
            return base.Channel.CheckCongregationObjectExistsAsync(congregationID, key);
        }
        
        public SharingTransaction UpdateSharingMembers4(string congregationID, string key, string version, string favoriteScripture, int memberID, string memberObject, byte[] congObject) {
            return base.Channel.UpdateSharingMembers4(congregationID, key, version, favoriteScripture, memberID, memberObject, congObject);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> UpdateSharingMembers4Async(string congregationID, string key, string version, string favoriteScripture, int memberID, string memberObject, byte[] congObject) {
            return base.Channel.UpdateSharingMembers4Async(congregationID, key, version, favoriteScripture, memberID, memberObject, congObject);
        }
        
        public SharingTransaction UpdateSharingMembers3(string congregationID, string key, string jwSchedulerAccount, string membersObject, byte[] congObject) {
            return base.Channel.UpdateSharingMembers3(congregationID, key, jwSchedulerAccount, membersObject, congObject);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> UpdateSharingMembers3Async(string congregationID, string key, string jwSchedulerAccount, string membersObject, byte[] congObject) {
            return base.Channel.UpdateSharingMembers3Async(congregationID, key, jwSchedulerAccount, membersObject, congObject);
        }
        
        public SharingTransaction UpdateSharingMembers2(string congregationID, string key, string jwSchedulerAccount, string membersObject, System.Collections.Generic.List<Transaction> congregationObjectTransactions) {
            return base.Channel.UpdateSharingMembers2(congregationID, key, jwSchedulerAccount, membersObject, congregationObjectTransactions);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> UpdateSharingMembers2Async(string congregationID, string key, string jwSchedulerAccount, string membersObject, System.Collections.Generic.List<Transaction> congregationObjectTransactions) {
            return base.Channel.UpdateSharingMembers2Async(congregationID, key, jwSchedulerAccount, membersObject, congregationObjectTransactions);
        }
        
        public SharingTransaction UpdateSharingMembers(string congregationID, string key, string jwSchedulerAccount, string membersObject, string congregationObject) {
            return base.Channel.UpdateSharingMembers(congregationID, key, jwSchedulerAccount, membersObject, congregationObject);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> UpdateSharingMembersAsync(string congregationID, string key, string jwSchedulerAccount, string membersObject, string congregationObject) {
            return base.Channel.UpdateSharingMembersAsync(congregationID, key, jwSchedulerAccount, membersObject, congregationObject);
        }
        
        public SharingTransaction RemoveMemberFromSharing1(string congregationID, string key, string version, string favoriteScripture, int memberID, int memberIDToRemove) {
            return base.Channel.RemoveMemberFromSharing1(congregationID, key, version, favoriteScripture, memberID, memberIDToRemove);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> RemoveMemberFromSharing1Async(string congregationID, string key, string version, string favoriteScripture, int memberID, int memberIDToRemove) {
            return base.Channel.RemoveMemberFromSharing1Async(congregationID, key, version, favoriteScripture, memberID, memberIDToRemove);
        }
        
        public SharingTransaction RemoveMemberFromSharing(string congregationID, string key, string jwSchedulerAccount, int memberID) {
            return base.Channel.RemoveMemberFromSharing(congregationID, key, jwSchedulerAccount, memberID);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> RemoveMemberFromSharingAsync(string congregationID, string key, string jwSchedulerAccount, int memberID) {
            return base.Channel.RemoveMemberFromSharingAsync(congregationID, key, jwSchedulerAccount, memberID);
        }
        
        public SharingTransaction RemoveCongregationFromSharing1(string congregationID, string key, string version, string favoriteScripture, int memberID) {
            return base.Channel.RemoveCongregationFromSharing1(congregationID, key, version, favoriteScripture, memberID);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> RemoveCongregationFromSharing1Async(string congregationID, string key, string version, string favoriteScripture, int memberID) {
            return base.Channel.RemoveCongregationFromSharing1Async(congregationID, key, version, favoriteScripture, memberID);
        }
        
        public SharingTransaction RemoveCongregationFromSharing(string congregationID, string key, string jwSchedulerAccount) {
            return base.Channel.RemoveCongregationFromSharing(congregationID, key, jwSchedulerAccount);
        }
        
        public System.Threading.Tasks.Task<SharingTransaction> RemoveCongregationFromSharingAsync(string congregationID, string key, string jwSchedulerAccount) {
            return base.Channel.RemoveCongregationFromSharingAsync(congregationID, key, jwSchedulerAccount);
        }
    }
}
#pragma warning restore 1591
