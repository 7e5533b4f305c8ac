/*
 * Holds the art-status values a production update dialog edits and records which of them the user
 * changed. PrepareDefaultData loads one row's stored values into ArtResult. The bound properties
 * write into that object and set a flag for their field. GetArtResult then copies only the flagged
 * fields, plus OperCode, onto a stored record, so fields the user left alone keep each row's own
 * value when several rows (LIDS) are updated. OK and Cancel record ButtonCode and then ask the
 * controller to close the dialog.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// Art status of one production row (or of the selected rows, LIDS): the values the dialog edits, which of them the
    /// user set, and how it was closed.
    /// </summary>
    public class ProductionUpdateNewViewModel : ScreenViewModelBase
    {
        private readonly IProductionController controller;
        /// <summary>
        /// There is one flag per editable field, and only that property's setter sets it.
        /// PrepareDefaultData replaces ArtResult without going through the setters, so loaded
        /// values never count as user edits.
        /// </summary>
        private bool m_artInSet, m_proofSet, m_signOffSet, m_methodSet, m_fileNameSet;

        public ProductionUpdateNewViewModel(IProductionController controller)
        {
            this.controller = controller;
            this.ArtResult = new ArtProductionData();
            // The art methods list is read once, when the dialog is built.
            this.ArtMethods = controller.FillArtMethodsList();
            this.OkCommand = new RelayCommand(() => this.Close(1));
            this.CancelCommand = new RelayCommand(() => this.Close(0));
        }

        public List<int> LIDS { get; set; }

        /// <summary>1 when the dialog was accepted.</summary>
        public int ButtonCode { get; set; }

        public ArtProductionData ArtResult { get; set; }

        public List<ArtMethods> ArtMethods { get; private set; }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        public void PrepareDefaultData(int prod_id)
        {
            this.ArtResult = this.controller.GetArtProductionData(prod_id);
            // An empty property name tells bindings that every property changed, so all the
            // wrapper properties below re-read the newly loaded ArtResult.
            this.RaisePropertyChanged(string.Empty);
        }

        public DateTime? ArtInDate
        {
            get { return this.ArtResult.ArtInDate; }
            set { this.ArtResult.ArtInDate = value; this.m_artInSet = true; }
        }

        public DateTime? ProofDate
        {
            get { return this.ArtResult.ProofDate; }
            set { this.ArtResult.ProofDate = value; this.m_proofSet = true; }
        }

        public DateTime? SignOffDate
        {
            get { return this.ArtResult.SignOffDate; }
            set { this.ArtResult.SignOffDate = value; this.m_signOffSet = true; }
        }

        public string ArtMethod
        {
            get { return this.ArtResult.ArtMethod; }
            set { this.ArtResult.ArtMethod = value; this.m_methodSet = true; }
        }

        public string FileName
        {
            get { return this.ArtResult.FileName; }
            set { this.ArtResult.FileName = value; this.m_fileNameSet = true; }
        }

        /// <summary>This area only (OperCode 1), else all areas of the client in the mailing.</summary>
        public bool IsThisArea
        {
            get { return this.ArtResult.OperCode == 1; }
            set { this.ArtResult.OperCode = value ? 1 : 0; }
        }

        /// <summary>
        /// This mirrors IsThisArea: both write the same OperCode, so setting either one decides the
        /// other.
        /// </summary>
        public bool IsAllAreas
        {
            get { return !this.IsThisArea; }
            set { this.IsThisArea = !value; }
        }

        /// <summary>
        /// The values to write for a production row: its stored values with what the user set put over them.
        /// </summary>
        public ArtProductionData GetArtResult(ArtProductionData stored)
        {
            // Example: if the user changed only ProofDate, the stored ArtInDate, SignOffDate,
            // ArtMethod and FileName stay as read and only ProofDate is overwritten. The stored
            // object is changed in place and returned.
            if (this.m_artInSet)
                stored.ArtInDate = this.ArtResult.ArtInDate;
            if (this.m_proofSet)
                stored.ProofDate = this.ArtResult.ProofDate;
            if (this.m_signOffSet)
                stored.SignOffDate = this.ArtResult.SignOffDate;
            if (this.m_methodSet)
                stored.ArtMethod = this.ArtResult.ArtMethod;
            if (this.m_fileNameSet)
                stored.FileName = this.ArtResult.FileName;
            // OperCode has no flag, so the dialog's choice, including its default, is always
            // written.
            stored.OperCode = this.ArtResult.OperCode;
            return stored;
        }

        private void Close(int code)
        {
            // ButtonCode is set before the controller closes the view, so it already holds 1 (OK)
            // or 0 (Cancel) when the close runs.
            this.ButtonCode = code;
            this.controller.CloseProductionUpdateViewNew();
        }
    }
}
