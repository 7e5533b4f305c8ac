namespace VELNOZO.CRM.Domain
{
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    /// <summary>
    /// Object context for the crmCoreEntities container. ObjectContext is not thread-safe, so an
    /// instance should not be shared across threads.
    /// </summary>
    public class crmCoreEntities : ObjectContext
    {
        /// <summary>
        /// name=crmCoreEntities reads the connection string of that name from the configuration
        /// file. The second argument is the default container name.
        /// </summary>
        public crmCoreEntities()
            : base("name=crmCoreEntities", "crmCoreEntities")
        {
            // Each constructor sets this itself, since none chains to another. It lets navigation
            // properties of attached entities load on first read.
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public crmCoreEntities(string connectionString)
            : base(connectionString, "crmCoreEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public crmCoreEntities(EntityConnection connection)
            : base(connection, "crmCoreEntities")
        {
            this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        public ObjectSet<Note> Notes
        {
            get
            {
                // The set is created on first access and reused for the life of the context. The
                // set name must match the container's entity set exactly.
                if ((_Notes == null))
                {
                    _Notes = base.CreateObjectSet<Note>("Notes");
                }
                return _Notes;
            }
        }
        private ObjectSet<Note> _Notes;

        public ObjectSet<Contactdetail> Contactdetails1
        {
            get
            {
                if ((_Contactdetails1 == null))
                {
                    _Contactdetails1 = base.CreateObjectSet<Contactdetail>("Contactdetails1");
                }
                return _Contactdetails1;
            }
        }
        private ObjectSet<Contactdetail> _Contactdetails1;
    
        public ObjectSet<User> Users
        {
            get
            {
                if ((_Users == null))
                {
                    _Users = base.CreateObjectSet<User>("Users");
                }
                return _Users;
            }
        }
        private ObjectSet<User> _Users;

        #region AddTo Methods
    
        /// <summary>
        /// Deprecated Method for adding a new object to the Notes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToNotes(Note note)
        {
            // The note enters the Added state and is inserted on the next SaveChanges.
            base.AddObject("Notes", note);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Contactdetails1 EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToContactdetails1(Contactdetail contactdetail)
        {
            base.AddObject("Contactdetails1", contactdetail);
        }

        /// <summary>
        /// Deprecated Method for adding a new object to the Users EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToUsers(User user)
        {
            base.AddObject("Users", user);
        }

        #endregion

    }
}
