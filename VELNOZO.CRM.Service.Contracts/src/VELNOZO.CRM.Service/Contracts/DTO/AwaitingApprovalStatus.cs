namespace VELNOZO.CRM.Service.Contracts.DTO
{
    /// <summary>
    /// Statuses для Awaiting Approval
    /// </summary>
    public class AwaitingApprovalStatus
    {
        public int ID { get; set; }        
        /// <summary>
        /// There is no ToString override, so showing an instance directly gives the type name, not
        /// Name.
        /// </summary>
        public string Name { get; set; }   
    }
}
