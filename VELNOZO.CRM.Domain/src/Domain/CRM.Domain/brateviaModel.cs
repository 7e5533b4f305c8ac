/*
 * Defines entity classes for the brateviaModel conceptual model, each deriving from the Entity
 * Framework EntityObject so a context can track, load and save them. Every scalar property is
 * backed by a private field. Its setter runs a fixed sequence: a partial hook, a change-tracker
 * notification, validation through StructuralObject.SetValidValue, a second notification and a
 * closing hook. Static Create methods build an instance and assign its non-nullable properties
 * through those same setters. Each class also exposes its key through the EntityId property of
 * IEntity<T>, so callers can read it without knowing the key property's name.
 */
using System;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Domain
{
    /// <summary>
    /// There are no comments for active in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="active")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class active : EntityObject, IEntity<String>
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new active object.
        /// </summary>
        /// <param name="itemDescription">Initial value of the itemDescription property.</param>
        /// <param name="itemValue">Initial value of the itemValue property.</param>
        public static active Createactive(global::System.String itemDescription, global::System.String itemValue)
        {
            // The keys are set through their setters, and the field starts as null. Passing null
            // for a key therefore fails the equality check and skips the setter, so
            // Createactive(null, "x") leaves itemDescription null without running the non-null
            // validation.
            active active = new active();
            active.itemDescription = itemDescription;
            active.itemValue = itemValue;
            return active;
        }

        #endregion

        #region Primitive Properties
        
        /// <summary>
        /// There are no comments for itemDescription in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String itemDescription
        {
            get
            {
                return _itemDescription;
            }
            set
            {
                // Key properties compare first, so assigning the value already held raises no
                // notifications; only a different value goes through the change sequence.
                if (_itemDescription != value)
                {
                    // Runs before anything changes and receives the incoming value; with no
                    // implementation elsewhere in the partial class, the call does nothing.
                    OnitemDescriptionChanging(value);
                    // The changing and changed reports bracket the field write, so the change
                    // tracker records the original value before the new one is stored.
                    ReportPropertyChanging("itemDescription");
                    // Passing false marks the value as non-nullable, so SetValidValue throws on
                    // null before the field is written.
                    _itemDescription = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("itemDescription");
                    OnitemDescriptionChanged();
                }
            }
        }
        /// <summary>
        /// Holds the value last accepted by the setter; writing it directly bypasses the
        /// notifications and validation.
        /// </summary>
        private global::System.String _itemDescription;
        partial void OnitemDescriptionChanging(global::System.String value);
        partial void OnitemDescriptionChanged();
    
        /// <summary>
        /// There are no comments for itemValue in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String itemValue
        {
            get
            {
                return _itemValue;
            }
            set
            {
                if (_itemValue != value)
                {
                    OnitemValueChanging(value);
                    ReportPropertyChanging("itemValue");
                    _itemValue = StructuralObject.SetValidValue(value, false);
                    ReportPropertyChanged("itemValue");
                    OnitemValueChanged();
                }
            }
        }
        private global::System.String _itemValue;
        partial void OnitemValueChanging(global::System.String value);
        partial void OnitemValueChanged();

        #endregion

        #region IEntity interface implementation
        /// <summary>
        /// Only itemValue is returned, although the entity key is both itemDescription and
        /// itemValue. Two rows with the same itemValue and different descriptions therefore report
        /// the same EntityId.
        /// </summary>
        public String EntityId
        { 
            get { return itemValue; }
        }
        #endregion
    
    }
    
    /// <summary>
    /// There are no comments for adsize in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="adsize")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class adsize : EntityObject, IEntity<double>
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new adsize object.
        /// </summary>
        /// <param name="adsize1">Initial value of the adsize1 property.</param>
        public static adsize Createadsize(global::System.Double adsize1)
        {
            // adsizedesc is nullable and stays null here; only the key is required.
            adsize adsize = new adsize();
            adsize.adsize1 = adsize1;
            return adsize;
        }

        #endregion

        #region Primitive Properties
        
        /// <summary>
        /// There are no comments for adsize1 in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Double adsize1
        {
            get
            {
                return _adsize1;
            }
            set
            {
                if (_adsize1 != value)
                {
                    Onadsize1Changing(value);
                    ReportPropertyChanging("adsize1");
                    // The double overload of SetValidValue takes no nullability flag because a
                    // double cannot be null.
                    _adsize1 = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("adsize1");
                    Onadsize1Changed();
                }
            }
        }
        private global::System.Double _adsize1;
        partial void Onadsize1Changing(global::System.Double value);
        partial void Onadsize1Changed();
    
        /// <summary>
        /// There are no comments for adsizedesc in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String adsizedesc
        {
            get
            {
                return _adsizedesc;
            }
            set
            {
                // Non-key properties have no equality check, so assigning the same value still
                // reports a change and runs both hooks.
                OnadsizedescChanging(value);
                ReportPropertyChanging("adsizedesc");
                // Passing true allows null, matching IsNullable=true on the attribute.
                _adsizedesc = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("adsizedesc");
                OnadsizedescChanged();
            }
        }
        private global::System.String _adsizedesc;
        partial void OnadsizedescChanging(global::System.String value);
        partial void OnadsizedescChanged();

        #endregion

        #region IEntity interface implementation
        /// <summary>
        /// Exposes the double key unchanged, so callers comparing EntityId values get exact
        /// floating-point equality.
        /// </summary>
        public Double EntityId
        { 
            get { return adsize1; }
        }
        #endregion

        /// <summary>
        /// Converts the double key for decimal arithmetic. Convert.ToDecimal keeps at most 15
        /// significant digits, so 2.25 gives 2.25m. It throws OverflowException for NaN, infinities
        /// or magnitudes beyond decimal's range.
        /// </summary>
        public decimal adsizeDecimal
        {
            get { return Convert.ToDecimal(adsize1); }
        }
    }
    
    /// <summary>
    /// There are no comments for archive in the schema.
    /// </summary>
    [EdmEntityTypeAttribute(NamespaceName="brateviaModel", Name="archive")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class archive : EntityObject, IEntity<Int32>
    {
        #region Factory Method
        
        /// <summary>
        /// Create a new archive object.
        /// </summary>
        /// <param name="archiveid">Initial value of the archiveid property.</param>
        /// <param name="archivename">Initial value of the archivename property.</param>
        /// <param name="archiveactive">Initial value of the archiveactive property.</param>
        public static archive Createarchive(global::System.Int32 archiveid, global::System.String archivename, global::System.String archiveactive)
        {
            // With archiveid 0, the setter finds the field already 0 and raises no notifications.
            // The name and active strings still pass through unguarded setters, so a null for
            // either throws here.
            archive archive = new archive();
            archive.archiveid = archiveid;
            archive.archivename = archivename;
            archive.archiveactive = archiveactive;
            return archive;
        }

        #endregion

        #region Primitive Properties
        
        /// <summary>
        /// There are no comments for archiveid in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 archiveid
        {
            get
            {
                return _archiveid;
            }
            set
            {
                if (_archiveid != value)
                {
                    OnarchiveidChanging(value);
                    ReportPropertyChanging("archiveid");
                    _archiveid = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("archiveid");
                    OnarchiveidChanged();
                }
            }
        }
        private global::System.Int32 _archiveid;
        partial void OnarchiveidChanging(global::System.Int32 value);
        partial void OnarchiveidChanged();
    
        /// <summary>
        /// There are no comments for archivename in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String archivename
        {
            get
            {
                return _archivename;
            }
            set
            {
                OnarchivenameChanging(value);
                ReportPropertyChanging("archivename");
                // Runs on every assignment, so even rewriting the current name marks the property
                // as changed for the next save.
                _archivename = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("archivename");
                OnarchivenameChanged();
            }
        }
        private global::System.String _archivename;
        partial void OnarchivenameChanging(global::System.String value);
        partial void OnarchivenameChanged();
    
        /// <summary>
        /// There are no comments for archiveactive in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String archiveactive
        {
            get
            {
                return _archiveactive;
            }
            set
            {
                OnarchiveactiveChanging(value);
                ReportPropertyChanging("archiveactive");
                _archiveactive = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("archiveactive");
                OnarchiveactiveChanged();
            }
        }
        private global::System.String _archiveactive;
        partial void OnarchiveactiveChanging(global::System.String value);
        partial void OnarchiveactiveChanged();

        #endregion

        #region IEntity interface implementation
        /// <summary>
        /// Returns the single key column, so EntityId and archiveid always agree.
        /// </summary>
        public Int32 EntityId
        { 
            get { return archiveid; }
        }
        #endregion
    
    }
}
