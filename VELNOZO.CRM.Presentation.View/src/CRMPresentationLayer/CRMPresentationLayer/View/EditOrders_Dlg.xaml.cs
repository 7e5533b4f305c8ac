/*
 * Holds a docket number with its original and new integer quantities; it only stores values and
 * runs no checks of its own.
 */
using System.Windows;
using System.Windows.Controls;
using VELNOZO.CRM.Service;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;

namespace VELNOZO.CRM.Presentation.View
{
    public class ValidateDocketData
    {
        public int DocketNum { get; set; }
        public int OrigQTY { get; set; }
        public int newQTY { get; set; }
    }
}
