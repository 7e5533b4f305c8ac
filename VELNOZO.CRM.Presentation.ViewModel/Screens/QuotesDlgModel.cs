using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// A quote (EditQuotesDlg, AddQuotesDlg): its header fields and product rows; OK saves it, Print prints the saved quote.
    /// </summary>
    public class QuotesDlgModel : ScreenViewModelBase
    {
        private readonly IClientListController controller;
        private int quoteId;
        private QuoutesStages selectedStage;

        public QuotesDlgModel(IClientListController controller, int quote_id, QuoutesHeader header, List<QuotesDetails> details,
            List<QuoutesHeader> headers, List<QuoutesStages> stages)
        {
            this.controller = controller;
            this.quoteId = quote_id;
            this.Header = header;
            this.Details = new ObservableCollection<QuotesDetails>(details);
            this.Headers = headers;
            this.Stages = stages;
            this.selectedStage = stages.FirstOrDefault(p => p.ID.ToString() == header.StageID);
            this.OkCommand = new RelayCommand(this.Ok);
            this.PrintCommand = new RelayCommand(this.Print);
        }

        /// <summary>Raised once the quote is saved (the dialog closes).</summary>
        public event Action Saved;

        public QuoutesHeader Header { get; private set; }

        public ObservableCollection<QuotesDetails> Details { get; private set; }

        /// <summary>The client's sales headers of the rep (a new quote belongs to one of them).</summary>
        public List<QuoutesHeader> Headers { get; private set; }

        public List<QuoutesStages> Stages { get; private set; }

        /// <summary>The stage; it sets the quote's stage and probability.</summary>
        public QuoutesStages SelectedStage
        {
            get { return this.selectedStage; }
            set
            {
                this.selectedStage = value;
                if (value != null)
                {
                    this.Header.StageID = value.ID.ToString();
                    this.Header.Probability = value.Probability.ToString();
                }
                this.RaisePropertyChanged("SelectedStage");
            }
        }

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand PrintCommand { get; private set; }

        // a quote prints once saved
        private void Print()
        {
            if (this.quoteId != 0)
                this.controller.PrintQuote(this.quoteId.ToString());
        }

        private void Ok()
        {
            if (string.IsNullOrEmpty(this.Header.HeaderID))
                return;
            this.quoteId = this.controller.SaveQuotes(this.quoteId, this.Header, this.Details.ToList());
            if (this.Saved != null)
                this.Saved();
        }
    }
}
