/*
 * Declares the dialog window class and two callback delegate types, each passing the dialog
 * instance to its handler.
 */
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Service;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace VELNOZO.CRM.Presentation.View {
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window {
        /// <summary>
        /// Handler gets only the dialog instance.
        /// </summary>
        public delegate void RunMailings(EditEnvOrdersDlgNew eeod);
        /// <summary>
        /// Like RunMailings, plus an int mailing id argument.
        /// </summary>
        public delegate void RunSelectedAreas(EditEnvOrdersDlgNew eeod, int mailing_id);
    }
}
