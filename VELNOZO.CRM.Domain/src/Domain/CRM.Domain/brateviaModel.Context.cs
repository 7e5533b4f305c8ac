using System;
using System.Data.Objects;
using System.Data.EntityClient;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Domain
{
    /// <summary>
    /// There are no comments for brateviaEntities in the schema.
    /// </summary>
    public class brateviaEntities : ObjectContext
    {
        /// <summary>
        /// Initializes a new brateviaEntities object using the connection string found in the 'brateviaEntities' section of the application configuration file.
        /// </summary>
        public brateviaEntities() : base("name=brateviaEntities", "brateviaEntities")
        {
    		// With lazy loading on, reading a navigation property that is not loaded yet sends its
    		// own query on first access. That works only while this context is alive and not
    		// disposed. A loop that touches a navigation property on each of n entities can send n
    		// extra queries. The base call looks up the connection string named brateviaEntities
    		// in the application configuration, and the second argument names the default
    		// container used to resolve the bare set names below.
    		this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new brateviaEntities object.
        /// </summary>
        public brateviaEntities(string connectionString) : base(connectionString, "brateviaEntities")
        {
    		// connectionString may be a "name=..." reference to configuration or a full entity
    		// connection string with its metadata, provider and provider connection string parts.
    		// Lazy loading is set here too, so behaviour does not depend on which constructor was
    		// used.
    		this.ContextOptions.LazyLoadingEnabled = true;
        }
    
        /// <summary>
        /// Initialize a new brateviaEntities object.
        /// </summary>
        public brateviaEntities(EntityConnection connection) : base(connection, "brateviaEntities")
        {
    		// A context built on a supplied EntityConnection does not dispose that connection when
    		// it is disposed. The caller keeps ownership and must close and dispose it. Lazy
    		// loading is set as in the other constructors.
    		this.ContextOptions.LazyLoadingEnabled = true;
        }
    	/// <summary>
    	/// Each field caches its ObjectSet for the life of this context. It stays null until the
    	/// matching property is first read, and after that the same instance is returned on every
    	/// read.
    	/// </summary>
    	private ObjectSet<usergroup> _usergroups;
        private ObjectSet<active> _actives;
        private ObjectSet<adsize> _adsizes;
        private ObjectSet<archive> _archives;
        private ObjectSet<area> _areas;
        private ObjectSet<areas_cities> _areas_cities;
        private ObjectSet<callinsource> _callinsources;
        private ObjectSet<category> _categories;
        private ObjectSet<categorygroup> _categorygroups;
        private ObjectSet<cellprovider> _cellproviders;
        private ObjectSet<city> _cities;
        private ObjectSet<company> _companies;
        private ObjectSet<contactdetail> _contactdetails;
        private ObjectSet<dtproperty> _dtproperties;
        private ObjectSet<exclusive> _exclusives;
        private ObjectSet<filelist> _filelists;
        private ObjectSet<hour> _hours;
        private ObjectSet<leadclientstatu> _leadclientstatus;
        private ObjectSet<leadnote> _leadnotes;
        private ObjectSet<mailinggroup> _mailinggroups;
        private ObjectSet<mailingyear> _mailingyears;
        private ObjectSet<mdiVersion> _mdiVersions;
        private ObjectSet<meeting> _meetings;
        private ObjectSet<message> _messages;
        private ObjectSet<month> _months;
        private ObjectSet<pagerequest> _pagerequests;
        private ObjectSet<paymenttype> _paymenttypes;
        private ObjectSet<paymenttypedetail> _paymenttypedetails;
        private ObjectSet<production> _productions;
        private ObjectSet<productionaudit> _productionaudits;
        private ObjectSet<publication> _publications;
        private ObjectSet<releaseschedule> _releaseschedules;
        private ObjectSet<salenote> _salenotes;
        private ObjectSet<salesdetail> _salesdetails;
        private ObjectSet<salesheader> _salesheaders;
        private ObjectSet<sendmessage> _sendmessages;
        private ObjectSet<source> _sources;
        private ObjectSet<status> _status;
        private ObjectSet<statusgroup> _statusgroups;
        private ObjectSet<user> _users;
        private ObjectSet<clientstatus> _clientstatus1;

        #region ObjectSet Properties

        /// <summary>
        /// There are no comments for usergroups in the schema.
        /// </summary>
        public ObjectSet<usergroup> usergroups
        {
            get
            {
                // The check and the assignment take no lock. A context instance should be used
                // from one thread at a time, like the ObjectContext it derives from.
                if ((_usergroups == null))
                {
                    // The string is the entity set name in the container and is checked only at
                    // run time. If a set is renamed in the model but not here, the property fails
                    // the first time it is read, not at compile time.
                    _usergroups = base.CreateObjectSet<usergroup>("usergroups");
                }
                return _usergroups;
            }
        }

        /// <summary>
        /// There are no comments for actives in the schema.
        /// </summary>
        public ObjectSet<active> actives
        {
            get
            {
                if ((_actives == null))
                {
                    _actives = base.CreateObjectSet<active>("actives");
                }
                return _actives;
            }
        }

        /// <summary>
        /// There are no comments for adsizes in the schema.
        /// </summary>
        public ObjectSet<adsize> adsizes
        {
            get
            {
                if ((_adsizes == null))
                {
                    _adsizes = base.CreateObjectSet<adsize>("adsizes");
                }
                return _adsizes;
            }
        }

        /// <summary>
        /// There are no comments for archives in the schema.
        /// </summary>
        public ObjectSet<archive> archives
        {
            get
            {
                if ((_archives == null))
                {
                    _archives = base.CreateObjectSet<archive>("archives");
                }
                return _archives;
            }
        }

        /// <summary>
        /// There are no comments for areas in the schema.
        /// </summary>
        public ObjectSet<area> areas
        {
            get
            {
                if ((_areas == null))
                {
                    _areas = base.CreateObjectSet<area>("areas");
                }
                return _areas;
            }
        }

        /// <summary>
        /// There are no comments for areas_cities in the schema.
        /// </summary>
        public ObjectSet<areas_cities> areas_cities
        {
            get
            {
                if ((_areas_cities == null))
                {
                    _areas_cities = base.CreateObjectSet<areas_cities>("areas_cities");
                }
                return _areas_cities;
            }
        }

        /// <summary>
        /// There are no comments for callinsources in the schema.
        /// </summary>
        public ObjectSet<callinsource> callinsources
        {
            get
            {
                if ((_callinsources == null))
                {
                    _callinsources = base.CreateObjectSet<callinsource>("callinsources");
                }
                return _callinsources;
            }
        }

        /// <summary>
        /// There are no comments for categories in the schema.
        /// </summary>
        public ObjectSet<category> categories
        {
            get
            {
                if ((_categories == null))
                {
                    _categories = base.CreateObjectSet<category>("categories");
                }
                return _categories;
            }
        }

        /// <summary>
        /// There are no comments for categorygroups in the schema.
        /// </summary>
        public ObjectSet<categorygroup> categorygroups
        {
            get
            {
                if ((_categorygroups == null))
                {
                    _categorygroups = base.CreateObjectSet<categorygroup>("categorygroups");
                }
                return _categorygroups;
            }
        }

        /// <summary>
        /// There are no comments for cellproviders in the schema.
        /// </summary>
        public ObjectSet<cellprovider> cellproviders
        {
            get
            {
                if ((_cellproviders == null))
                {
                    _cellproviders = base.CreateObjectSet<cellprovider>("cellproviders");
                }
                return _cellproviders;
            }
        }

        /// <summary>
        /// There are no comments for cities in the schema.
        /// </summary>
        public ObjectSet<city> cities
        {
            get
            {
                if ((_cities == null))
                {
                    _cities = base.CreateObjectSet<city>("cities");
                }
                return _cities;
            }
        }

        /// <summary>
        /// There are no comments for companies in the schema.
        /// </summary>
        public ObjectSet<company> companies
        {
            get
            {
                if ((_companies == null))
                {
                    _companies = base.CreateObjectSet<company>("companies");
                }
                return _companies;
            }
        }

        /// <summary>
        /// There are no comments for contactdetails in the schema.
        /// </summary>
        public ObjectSet<contactdetail> contactdetails
        {
            get
            {
                if ((_contactdetails == null))
                {
                    _contactdetails = base.CreateObjectSet<contactdetail>("contactdetails");
                }
                return _contactdetails;
            }
        }

        /// <summary>
        /// There are no comments for dtproperties in the schema.
        /// </summary>
        public ObjectSet<dtproperty> dtproperties
        {
            get
            {
                if ((_dtproperties == null))
                {
                    _dtproperties = base.CreateObjectSet<dtproperty>("dtproperties");
                }
                return _dtproperties;
            }
        }

        /// <summary>
        /// There are no comments for exclusives in the schema.
        /// </summary>
        public ObjectSet<exclusive> exclusives
        {
            get
            {
                if ((_exclusives == null))
                {
                    _exclusives = base.CreateObjectSet<exclusive>("exclusives");
                }
                return _exclusives;
            }
        }

        /// <summary>
        /// There are no comments for filelists in the schema.
        /// </summary>
        public ObjectSet<filelist> filelists
        {
            get
            {
                if ((_filelists == null))
                {
                    _filelists = base.CreateObjectSet<filelist>("filelists");
                }
                return _filelists;
            }
        }

        /// <summary>
        /// There are no comments for hours in the schema.
        /// </summary>
        public ObjectSet<hour> hours
        {
            get
            {
                if ((_hours == null))
                {
                    _hours = base.CreateObjectSet<hour>("hours");
                }
                return _hours;
            }
        }

        /// <summary>
        /// There are no comments for leadclientstatus in the schema.
        /// </summary>
        public ObjectSet<leadclientstatu> leadclientstatus
        {
            get
            {
                if ((_leadclientstatus == null))
                {
                    // The set name and the element type name differ here. The string must follow
                    // the set name, leadclientstatus, not the type name leadclientstatu.
                    _leadclientstatus = base.CreateObjectSet<leadclientstatu>("leadclientstatus");
                }
                return _leadclientstatus;
            }
        }

        /// <summary>
        /// There are no comments for leadnotes in the schema.
        /// </summary>
        public ObjectSet<leadnote> leadnotes
        {
            get
            {
                if ((_leadnotes == null))
                {
                    _leadnotes = base.CreateObjectSet<leadnote>("leadnotes");
                }
                return _leadnotes;
            }
        }

        /// <summary>
        /// There are no comments for mailinggroups in the schema.
        /// </summary>
        public ObjectSet<mailinggroup> mailinggroups
        {
            get
            {
                if ((_mailinggroups == null))
                {
                    _mailinggroups = base.CreateObjectSet<mailinggroup>("mailinggroups");
                }
                return _mailinggroups;
            }
        }

        /// <summary>
        /// There are no comments for mailingyears in the schema.
        /// </summary>
        public ObjectSet<mailingyear> mailingyears
        {
            get
            {
                if ((_mailingyears == null))
                {
                    _mailingyears = base.CreateObjectSet<mailingyear>("mailingyears");
                }
                return _mailingyears;
            }
        }

        /// <summary>
        /// There are no comments for mdiVersions in the schema.
        /// </summary>
        public ObjectSet<mdiVersion> mdiVersions
        {
            get
            {
                if ((_mdiVersions == null))
                {
                    _mdiVersions = base.CreateObjectSet<mdiVersion>("mdiVersions");
                }
                return _mdiVersions;
            }
        }

        /// <summary>
        /// There are no comments for meetings in the schema.
        /// </summary>
        public ObjectSet<meeting> meetings
        {
            get
            {
                if ((_meetings == null))
                {
                    _meetings = base.CreateObjectSet<meeting>("meetings");
                }
                return _meetings;
            }
        }

        /// <summary>
        /// There are no comments for messages in the schema.
        /// </summary>
        public ObjectSet<message> messages
        {
            get
            {
                if ((_messages == null))
                {
                    _messages = base.CreateObjectSet<message>("messages");
                }
                return _messages;
            }
        }

        /// <summary>
        /// There are no comments for months in the schema.
        /// </summary>
        public ObjectSet<month> months
        {
            get
            {
                if ((_months == null))
                {
                    _months = base.CreateObjectSet<month>("months");
                }
                return _months;
            }
        }

        /// <summary>
        /// There are no comments for pagerequests in the schema.
        /// </summary>
        public ObjectSet<pagerequest> pagerequests
        {
            get
            {
                if ((_pagerequests == null))
                {
                    _pagerequests = base.CreateObjectSet<pagerequest>("pagerequests");
                }
                return _pagerequests;
            }
        }

        /// <summary>
        /// There are no comments for paymenttypes in the schema.
        /// </summary>
        public ObjectSet<paymenttype> paymenttypes
        {
            get
            {
                if ((_paymenttypes == null))
                {
                    _paymenttypes = base.CreateObjectSet<paymenttype>("paymenttypes");
                }
                return _paymenttypes;
            }
        }

        /// <summary>
        /// There are no comments for paymenttypedetails in the schema.
        /// </summary>
        public ObjectSet<paymenttypedetail> paymenttypedetails
        {
            get
            {
                if ((_paymenttypedetails == null))
                {
                    _paymenttypedetails = base.CreateObjectSet<paymenttypedetail>("paymenttypedetails");
                }
                return _paymenttypedetails;
            }
        }

        /// <summary>
        /// There are no comments for productions in the schema.
        /// </summary>
        public ObjectSet<production> productions
        {
            get
            {
                if ((_productions == null))
                {
                    _productions = base.CreateObjectSet<production>("productions");
                }
                return _productions;
            }
        }

        /// <summary>
        /// There are no comments for productionaudits in the schema.
        /// </summary>
        public ObjectSet<productionaudit> productionaudits
        {
            get
            {
                if ((_productionaudits == null))
                {
                    _productionaudits = base.CreateObjectSet<productionaudit>("productionaudits");
                }
                return _productionaudits;
            }
        }

        /// <summary>
        /// There are no comments for publications in the schema.
        /// </summary>
        public ObjectSet<publication> publications
        {
            get
            {
                if ((_publications == null))
                {
                    _publications = base.CreateObjectSet<publication>("publications");
                }
                return _publications;
            }
        }

        /// <summary>
        /// There are no comments for releaseschedules in the schema.
        /// </summary>
        public ObjectSet<releaseschedule> releaseschedules
        {
            get
            {
                if ((_releaseschedules == null))
                {
                    _releaseschedules = base.CreateObjectSet<releaseschedule>("releaseschedules");
                }
                return _releaseschedules;
            }
        }

        /// <summary>
        /// There are no comments for salenotes in the schema.
        /// </summary>
        public ObjectSet<salenote> salenotes
        {
            get
            {
                if ((_salenotes == null))
                {
                    _salenotes = base.CreateObjectSet<salenote>("salenotes");
                }
                return _salenotes;
            }
        }

        /// <summary>
        /// There are no comments for salesdetails in the schema.
        /// </summary>
        public ObjectSet<salesdetail> salesdetails
        {
            get
            {
                if ((_salesdetails == null))
                {
                    _salesdetails = base.CreateObjectSet<salesdetail>("salesdetails");
                }
                return _salesdetails;
            }
        }

        /// <summary>
        /// There are no comments for salesheaders in the schema.
        /// </summary>
        public ObjectSet<salesheader> salesheaders
        {
            get
            {
                if ((_salesheaders == null))
                {
                    _salesheaders = base.CreateObjectSet<salesheader>("salesheaders");
                }
                return _salesheaders;
            }
        }

        /// <summary>
        /// There are no comments for sendmessages in the schema.
        /// </summary>
        public ObjectSet<sendmessage> sendmessages
        {
            get
            {
                if ((_sendmessages == null))
                {
                    _sendmessages = base.CreateObjectSet<sendmessage>("sendmessages");
                }
                return _sendmessages;
            }
        }

        /// <summary>
        /// There are no comments for sources in the schema.
        /// </summary>
        public ObjectSet<source> sources
        {
            get
            {
                if ((_sources == null))
                {
                    _sources = base.CreateObjectSet<source>("sources");
                }
                return _sources;
            }
        }

        /// <summary>
        /// There are no comments for status in the schema.
        /// </summary>
        public ObjectSet<status> status
        {
            get
            {
                if ((_status == null))
                {
                    // This set has the same name as its element type, status, so a change to
                    // either name has to be made in this string as well.
                    _status = base.CreateObjectSet<status>("status");
                }
                return _status;
            }
        }

        /// <summary>
        /// There are no comments for statusgroups in the schema.
        /// </summary>
        public ObjectSet<statusgroup> statusgroups
        {
            get
            {
                if ((_statusgroups == null))
                {
                    _statusgroups = base.CreateObjectSet<statusgroup>("statusgroups");
                }
                return _statusgroups;
            }
        }

        /// <summary>
        /// There are no comments for users in the schema.
        /// </summary>
        public ObjectSet<user> users
        {
            get
            {
                if ((_users == null))
                {
                    _users = base.CreateObjectSet<user>("users");
                }
                return _users;
            }
        }

        /// <summary>
        /// There are no comments for clientstatus1 in the schema.
        /// </summary>
        public ObjectSet<clientstatus> clientstatus1
        {
            get
            {
                if ((_clientstatus1 == null))
                {
                    // The set behind this property is named clientstatus1 while its element type
                    // is clientstatus. The string must keep the set name.
                    _clientstatus1 = base.CreateObjectSet<clientstatus>("clientstatus1");
                }
                return _clientstatus1;
            }
        }

        #endregion

        #region AddTo Methods

        /// <summary>
        /// Deprecated Method for adding a new object to the usergroups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTousergroups(usergroup usergroup)
        {
            // AddObject marks the object as Added. Unattached objects reachable through its
            // navigation properties are added with it. Nothing is written until SaveChanges. The
            // set name must match the one used by the usergroups property, as in every AddTo
            // method below.
            base.AddObject("usergroups", usergroup);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the actives EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToactives(active active)
        {
            base.AddObject("actives", active);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the adsizes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToadsizes(adsize adsize)
        {
            base.AddObject("adsizes", adsize);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the archives EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToarchives(archive archive)
        {
            base.AddObject("archives", archive);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the areas EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToareas(area area)
        {
            base.AddObject("areas", area);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the areas_cities EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToareas_cities(areas_cities areas_cities)
        {
            base.AddObject("areas_cities", areas_cities);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the callinsources EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocallinsources(callinsource callinsource)
        {
            base.AddObject("callinsources", callinsource);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the categories EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocategories(category category)
        {
            base.AddObject("categories", category);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the categorygroups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocategorygroups(categorygroup categorygroup)
        {
            base.AddObject("categorygroups", categorygroup);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the cellproviders EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocellproviders(cellprovider cellprovider)
        {
            base.AddObject("cellproviders", cellprovider);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the cities EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocities(city city)
        {
            base.AddObject("cities", city);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the companies EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocompanies(company company)
        {
            base.AddObject("companies", company);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the contactdetails EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTocontactdetails(contactdetail contactdetail)
        {
            base.AddObject("contactdetails", contactdetail);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the dtproperties EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTodtproperties(dtproperty dtproperty)
        {
            base.AddObject("dtproperties", dtproperty);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the exclusives EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToexclusives(exclusive exclusive)
        {
            base.AddObject("exclusives", exclusive);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the filelists EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTofilelists(filelist filelist)
        {
            base.AddObject("filelists", filelist);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the hours EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTohours(hour hour)
        {
            base.AddObject("hours", hour);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the leadclientstatus EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToleadclientstatus(leadclientstatu leadclientstatu)
        {
            // Objects of type leadclientstatu go into the set named leadclientstatus. The string
            // follows the set name, not the type name.
            base.AddObject("leadclientstatus", leadclientstatu);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the leadnotes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToleadnotes(leadnote leadnote)
        {
            base.AddObject("leadnotes", leadnote);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the mailinggroups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTomailinggroups(mailinggroup mailinggroup)
        {
            base.AddObject("mailinggroups", mailinggroup);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the mailingyears EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTomailingyears(mailingyear mailingyear)
        {
            base.AddObject("mailingyears", mailingyear);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the mdiVersions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTomdiVersions(mdiVersion mdiVersion)
        {
            base.AddObject("mdiVersions", mdiVersion);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the meetings EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTomeetings(meeting meeting)
        {
            base.AddObject("meetings", meeting);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the messages EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTomessages(message message)
        {
            base.AddObject("messages", message);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the months EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTomonths(month month)
        {
            base.AddObject("months", month);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the pagerequests EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTopagerequests(pagerequest pagerequest)
        {
            base.AddObject("pagerequests", pagerequest);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the paymenttypes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTopaymenttypes(paymenttype paymenttype)
        {
            base.AddObject("paymenttypes", paymenttype);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the paymenttypedetails EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTopaymenttypedetails(paymenttypedetail paymenttypedetail)
        {
            base.AddObject("paymenttypedetails", paymenttypedetail);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the productions EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToproductions(production production)
        {
            base.AddObject("productions", production);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the productionaudits EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToproductionaudits(productionaudit productionaudit)
        {
            base.AddObject("productionaudits", productionaudit);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the publications EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTopublications(publication publication)
        {
            base.AddObject("publications", publication);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the releaseschedules EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToreleaseschedules(releaseschedule releaseschedule)
        {
            base.AddObject("releaseschedules", releaseschedule);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the salenotes EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosalenotes(salenote salenote)
        {
            base.AddObject("salenotes", salenote);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the salesdetails EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosalesdetails(salesdetail salesdetail)
        {
            base.AddObject("salesdetails", salesdetail);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the salesheaders EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosalesheaders(salesheader salesheader)
        {
            base.AddObject("salesheaders", salesheader);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the sendmessages EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosendmessages(sendmessage sendmessage)
        {
            base.AddObject("sendmessages", sendmessage);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the sources EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTosources(source source)
        {
            base.AddObject("sources", source);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the status EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTostatus(status status)
        {
            base.AddObject("status", status);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the statusgroups EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTostatusgroups(statusgroup statusgroup)
        {
            base.AddObject("statusgroups", statusgroup);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the users EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddTousers(user user)
        {
            base.AddObject("users", user);
        }
    
        /// <summary>
        /// Deprecated Method for adding a new object to the clientstatus1 EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public void AddToclientstatus1(clientstatus clientstatus)
        {
            // The set name is clientstatus1, the same string the clientstatus1 property uses, even
            // though the object's type is clientstatus.
            base.AddObject("clientstatus1", clientstatus);
        }

        #endregion

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ViewProductionData_Result> ViewProductionData(Nullable<int> releaseid)
        {
            ObjectParameter releaseidParameter;
            // HasValue alone picks the branch. Zero is a value, so an id of 0 is sent as 0, not as
            // NULL, and the procedure sees the two differently.
            if (releaseid.HasValue)
            {
                releaseidParameter = new ObjectParameter("releaseid", releaseid);
            }
            else
            {
                // When releaseid is null the parameter is still created, declared as int with no
                // value, so the stored procedure gets a database NULL. A null has no type of its
                // own for the parameter to take, so it has to be given one here. Every function
                // import below handles its nullable arguments the same way.
                releaseidParameter = new ObjectParameter("releaseid", typeof(int));
            }
            // The first argument must match the function import name in the model; a mismatch
            // fails only when this line runs. The ObjectResult reads from an open data reader and
            // can be enumerated only once, so enumerate it before the context is disposed, and
            // copy it to a list if the rows are needed twice.
            return base.ExecuteFunction<ViewProductionData_Result>("ViewProductionData", releaseidParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ViewProductionDetails_Result> ViewProductionDetails(Nullable<int> prodid)
        {
            ObjectParameter prodidParameter;
            if (prodid.HasValue)
            {
                prodidParameter = new ObjectParameter("prodid", prodid);
            }
            else
            {
                prodidParameter = new ObjectParameter("prodid", typeof(int));
            }
            return base.ExecuteFunction<ViewProductionDetails_Result>("ViewProductionDetails", prodidParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ViewProductionDetailsSingle_Result> ViewProductionDetailsSingle(Nullable<int> rsid)
        {
            ObjectParameter rsidParameter;
            if (rsid.HasValue)
            {
                rsidParameter = new ObjectParameter("rsid", rsid);
            }
            else
            {
                rsidParameter = new ObjectParameter("rsid", typeof(int));
            }
            return base.ExecuteFunction<ViewProductionDetailsSingle_Result>("ViewProductionDetailsSingle", rsidParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ViewSale_Result> ViewSale(Nullable<int> lead_id)
        {
            ObjectParameter lead_idParameter;
            if (lead_id.HasValue)
            {
                lead_idParameter = new ObjectParameter("lead_id", lead_id);
            }
            else
            {
                lead_idParameter = new ObjectParameter("lead_id", typeof(int));
            }
            return base.ExecuteFunction<ViewSale_Result>("ViewSale", lead_idParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ViewSaleDetails_Result> ViewSaleDetails(Nullable<int> salesheaderid, Nullable<int> archiveid)
        {
            ObjectParameter salesheaderidParameter;
            if (salesheaderid.HasValue)
            {
                salesheaderidParameter = new ObjectParameter("salesheaderid", salesheaderid);
            }
            else
            {
                salesheaderidParameter = new ObjectParameter("salesheaderid", typeof(int));
            }
    
            // archiveid is mapped separately from salesheaderid, so either one can be NULL while
            // the other carries a value.
            ObjectParameter archiveidParameter;
            if (archiveid.HasValue)
            {
                archiveidParameter = new ObjectParameter("archiveid", archiveid);
            }
            else
            {
                archiveidParameter = new ObjectParameter("archiveid", typeof(int));
            }
            // Both parameters are always passed to the procedure, including any that were NULL.
            // The procedure receives the full parameter list on every call.
            return base.ExecuteFunction<ViewSaleDetails_Result>("ViewSaleDetails", salesheaderidParameter, archiveidParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<mailinggroup> GetMailingGroupByPublicationIDandYear(Nullable<int> releaseid)
        {
            ObjectParameter releaseidParameter;
            if (releaseid.HasValue)
            {
                releaseidParameter = new ObjectParameter("releaseid", releaseid);
            }
            else
            {
                releaseidParameter = new ObjectParameter("releaseid", typeof(int));
            }
            // mailinggroup is an entity type, so these rows are tracked by this context under the
            // default merge option. A row this context already tracks keeps its in-memory values
            // instead of the ones just read, and pending edits on it survive the call.
            return base.ExecuteFunction<mailinggroup>("GetMailingGroupByPublicationIDandYear", releaseidParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<mailinggroup> GetMailingGroupByPublicationIDandYear(Nullable<int> releaseid, MergeOption mergeOption)
        {
            ObjectParameter releaseidParameter;
            if (releaseid.HasValue)
            {
                releaseidParameter = new ObjectParameter("releaseid", releaseid);
            }
            else
            {
                releaseidParameter = new ObjectParameter("releaseid", typeof(int));
            }
            // Same procedure and parameter as the overload above, but the caller picks the merge
            // option. NoTracking returns detached rows that later SaveChanges ignores.
            // OverwriteChanges replaces the values of rows already tracked.
            return base.ExecuteFunction<mailinggroup>("GetMailingGroupByPublicationIDandYear", mergeOption, releaseidParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ClientListData> GetClientListSP(string stage)
        {
            ObjectParameter stageParameter;
            // Only null becomes a database NULL. An empty string is sent as an empty string, so
            // the procedure can tell "" from no value.
            if (stage != null)
            {
                stageParameter = new ObjectParameter("stage", stage);
            }
            else
            {
                // The string type has to be given here because a null has no type for the
                // parameter to take.
                stageParameter = new ObjectParameter("stage", typeof(string));
            }
            return base.ExecuteFunction<ClientListData>("GetClientListSP", stageParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<LeadsToBeAssignedData> GetLeadsToBeAssigned()
        {
            // Takes no parameters. Each call runs the procedure again, with no cached rows, and
            // the result can still be enumerated only once.
            return base.ExecuteFunction<LeadsToBeAssignedData>("GetLeadsToBeAssigned");
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<ClientListDataUser> GetClientListByUser(Nullable<int> id, string stage)
        {
            // id and stage are mapped separately. A null in one becomes a database NULL for that
            // parameter alone.
            ObjectParameter idParameter;
            if (id.HasValue)
            {
                idParameter = new ObjectParameter("id", id);
            }
            else
            {
                idParameter = new ObjectParameter("id", typeof(int));
            }
    
            ObjectParameter stageParameter;
            if (stage != null)
            {
                stageParameter = new ObjectParameter("stage", stage);
            }
            else
            {
                stageParameter = new ObjectParameter("stage", typeof(string));
            }
            return base.ExecuteFunction<ClientListDataUser>("GetClientListByUser", idParameter, stageParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<LeadsData> GetMyLeads(Nullable<int> userid, string submit)
        {
            // userid and submit are mapped separately, so a null userid still sends the given
            // submit string, and the other way round.
            ObjectParameter useridParameter;
            if (userid.HasValue)
            {
                useridParameter = new ObjectParameter("userid", userid);
            }
            else
            {
                useridParameter = new ObjectParameter("userid", typeof(int));
            }
    
            ObjectParameter submitParameter;
            // As with stage, only null becomes NULL here. An empty submit string is sent as an
            // empty string.
            if (submit != null)
            {
                submitParameter = new ObjectParameter("submit", submit);
            }
            else
            {
                submitParameter = new ObjectParameter("submit", typeof(string));
            }
            return base.ExecuteFunction<LeadsData>("GetMyLeads", useridParameter, submitParameter);
        }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        public ObjectResult<SalesDetailData> GetSalesDetailBySalesHeader(Nullable<int> salesheaderid, Nullable<int> mailingyear)
        {
            ObjectParameter salesheaderidParameter;
            if (salesheaderid.HasValue)
            {
                salesheaderidParameter = new ObjectParameter("salesheaderid", salesheaderid);
            }
            else
            {
                salesheaderidParameter = new ObjectParameter("salesheaderid", typeof(int));
            }
    
            // mailingyear is sent as a plain int. A null becomes a database NULL, and 0 is sent as
            // 0.
            ObjectParameter mailingyearParameter;
            if (mailingyear.HasValue)
            {
                mailingyearParameter = new ObjectParameter("mailingyear", mailingyear);
            }
            else
            {
                mailingyearParameter = new ObjectParameter("mailingyear", typeof(int));
            }
            return base.ExecuteFunction<SalesDetailData>("GetSalesDetailBySalesHeader", salesheaderidParameter, mailingyearParameter);
        }
    }
}
