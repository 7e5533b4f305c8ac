/*
 * Holds the logged user's state that the screens bind to. SetUser replaces the user row, and
 * ResetToDefaultProfile clears the row, the reporting users and the payment type. UserDetails and
 * PaymentType raise PropertyChanged so bindings update; ReportingUsers and SOWEBInProd raise
 * nothing.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using VELNOZO.CRM.Domain;

namespace VELNOZO.CRM.Presentation.ViewModel.Model
{
    /// <summary>
    /// The logged user: the user row, the users reporting to him, the payment type picked in the ribbon.
    /// </summary>
    public class UserProfile : ViewModelBase
    {
        private user userDetails;
        private int paymentType;

        public user UserDetails
        {
            get { return this.userDetails; }
            // The setter is private, so the user row changes only through SetUser or
            // ResetToDefaultProfile.
            private set
            {
                this.userDetails = value;
                this.RaisePropertyChanged("UserDetails");
            }
        }

        public List<user> ReportingUsers { get; set; }

        public bool SOWEBInProd { get; set; }

        public int PaymentType
        {
            get { return this.paymentType; }
            set
            {
                this.paymentType = value;
                this.RaisePropertyChanged("PaymentType");
            }
        }

        public void SetUser(user details)
        {
            this.UserDetails = details;
        }

        /// <summary>
        /// After a reset, ReportingUsers is an empty list rather than null, and PaymentType goes
        /// back to 0.
        /// </summary>
        public void ResetToDefaultProfile()
        {
            this.UserDetails = null;
            this.ReportingUsers = new List<user>();
            this.PaymentType = 0;
        }
    }
}
