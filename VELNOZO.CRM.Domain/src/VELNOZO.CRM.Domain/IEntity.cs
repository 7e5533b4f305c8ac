namespace VELNOZO.CRM.Domain
{
    /// <summary>An entity whose key CRMDomainService reads through EntityId.</summary>
    public interface IEntity<TKey>
    {
        /// <summary>
        /// Key value that CRMDomainService reads to identify the entity.
        /// </summary>
        TKey EntityId { get; }
    }
}
