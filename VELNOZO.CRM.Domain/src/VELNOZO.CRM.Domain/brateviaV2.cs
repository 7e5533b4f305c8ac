/*
 * Acts as the unit of work for CrmV2Model. It owns the object state manager that tracks googleuser
 * and V2contactdetail instances, exposes one object set per entity set for queries, adds new
 * objects for insertion, and wraps two stored functions that return
 * GetClientsBookedForCurrentMailing_Result rows. The three constructors all name the same entity
 * container and turn on lazy loading, and differ only in how the connection is supplied. A context
 * instance caches its object sets, so queries and additions made through one instance share its
 * tracked objects.
 */
namespace VELNOZO.CRM.Domain
{
    using System;
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public class brateviaV2 : ObjectContext
    {
    	#region Constructors
    
    	/// <summary>
    	/// "name=brateviaV2" tells Entity Framework to read the connection string of that name from
    	/// the application configuration.
    	/// </summary>
    	public brateviaV2()
    		: base("name=brateviaV2", "brateviaV2")
    	{
    		this.ContextOptions.LazyLoadingEnabled = true;
    	}
    
    	public brateviaV2(string connectionString)
    		: base(connectionString, "brateviaV2")
    	{
    		this.ContextOptions.LazyLoadingEnabled = true;
    	}
    
    	public brateviaV2(EntityConnection connection)
    		: base(connection, "brateviaV2")
    	{
    		this.ContextOptions.LazyLoadingEnabled = true;
    	}
    
    	#endregion
    
    
        #region ObjectSet Properties
        private ObjectSet<googleuser> _googleusers;
        
        public ObjectSet<googleuser> googleusers
        { 
            // The string passed must match the entity set name in the container, or
            // CreateObjectSet throws.
            get  {  if ((_googleusers == null))  {  _googleusers = base.CreateObjectSet<googleuser>("googleusers"); }  return _googleusers;  } 
        }
    
        private ObjectSet<V2contactdetail> _V2contactdetail;
        
        public ObjectSet<V2contactdetail> V2contactdetail
        { 
            get  {  if ((_V2contactdetail == null))  {  _V2contactdetail = base.CreateObjectSet<V2contactdetail>("V2contactdetail"); }  return _V2contactdetail;  } 
        }
        #endregion
    
    
        #region AddTo Methods
    
        public void AddTogoogleusers(googleuser googleuser)
        {
            // AddObject puts the object in the Added state, and it is inserted only when
            // SaveChanges runs on this context.
            base.AddObject("googleusers", googleuser);
        }
    
        public void AddToV2contactdetail(V2contactdetail v2contactdetail)
        {
            base.AddObject("V2contactdetail", v2contactdetail);
        }

        #endregion

        #region Function Imports

        public ObjectResult<GetClientsBookedForCurrentMailing_Result> GetClientsBookedForCurrentMailing(Nullable<int> mailinggroupids)
        {
            ObjectParameter mailinggroupidsParameter;
            // A null argument still needs a typed parameter so the function receives a database
            // NULL of type int; a null value alone would give no type to infer.
            if (mailinggroupids.HasValue)
            {
                mailinggroupidsParameter = new ObjectParameter("mailinggroupids", mailinggroupids);
            }
            else
            {
                mailinggroupidsParameter = new ObjectParameter("mailinggroupids", typeof(int));
            }
    
            return base.ExecuteFunction<GetClientsBookedForCurrentMailing_Result>("GetClientsBookedForCurrentMailing", mailinggroupidsParameter);
        }

        public ObjectResult<GetClientsBookedForCurrentMailing_Result> GetClientsNotBookedForCurrentMailing(Nullable<int> mailingids)
        {
            ObjectParameter mailingidsParameter;
            if (mailingids.HasValue)
            {
                mailingidsParameter = new ObjectParameter("mailingids", mailingids);
            }
            else
            {
                mailingidsParameter = new ObjectParameter("mailingids", typeof(int));
            }
    
            // This function shares the booked result type, so both calls yield the same columns;
            // an ObjectResult can be enumerated only once.
            return base.ExecuteFunction<GetClientsBookedForCurrentMailing_Result>("GetClientsNotBookedForCurrentMailing", mailingidsParameter);
        }

        #endregion

    }
}
