/*
 * Gathers the rep's dashboard lists from the profile controller in PopulateData and opens the
 * client or quote behind a selected row. The lead, client and call-in commands pass the row's lead
 * ID, or 0 with nothing selected, to OpenClient, which ignores 0. OpenQuote rebuilds a quote
 * header from the dashboard row, reads its detail lines and shows the edit dialog; a true result
 * reloads every list.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight.Command;
using VELNOZO.CRM.Presentation.ViewModel.Base;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts.DTO;

namespace VELNOZO.CRM.Presentation.ViewModel
{
    /// <summary>
    /// The rep's sales dashboard on the startup tab: leads, clients, new clients, quotes, totals, pipe and call-ins.
    /// </summary>
    public class SalesDashModel : ScreenViewModelBase
    {
        private readonly IProfileScreens controller;

        public SalesDashModel(IProfileScreens controller)
        {
            this.controller = controller;
            this.OpenLeadCommand = new RelayCommand(() => this.OpenClient(this.SelectedLead == null ? 0 : this.SelectedLead.lead_id));
            this.OpenClientCommand = new RelayCommand(() => this.OpenClient(this.SelectedClient == null ? 0 : this.SelectedClient.lead_id));
            this.OpenCallInCommand = new RelayCommand(() => this.OpenClient(this.SelectedCallIn == null ? 0 : this.SelectedCallIn.lead_id));
            this.OpenQuoteCommand = new RelayCommand(this.OpenQuote);
        }

        /// <summary>
        /// Passed to the quote dialog as the rep; the caller sets it, nothing in this class does.
        /// </summary>
        public int REPID { get; set; }

        public List<DashMyLeadsDTO> LeadsList { get; private set; }

        public List<DashMyClientDTO> ClientsList { get; private set; }

        public DashNewClientSum NewClients { get; private set; }

        public List<DashQuotes> Quotes { get; private set; }

        public List<DashTotal> Totals { get; private set; }

        public DashPipe Pipe { get; private set; }

        public List<DashCallIn2> CallIns { get; private set; }

        public DashMyLeadsDTO SelectedLead { get; set; }

        public DashMyClientDTO SelectedClient { get; set; }

        public DashCallIn2 SelectedCallIn { get; set; }

        public DashQuotes SelectedQuote { get; set; }

        /// <summary>Open the client of the selected row (leads, clients, call-ins).</summary>
        public RelayCommand OpenLeadCommand { get; private set; }

        public RelayCommand OpenClientCommand { get; private set; }

        public RelayCommand OpenCallInCommand { get; private set; }

        /// <summary>Edit the selected quote; the dashboard reloads when it is saved.</summary>
        public RelayCommand OpenQuoteCommand { get; private set; }

        public void PopulateData()
        {
            this.LeadsList = this.controller.PopulateLeadsDashList();
            this.ClientsList = this.controller.PopulateClientDashList();
            this.NewClients = this.controller.PopulateDashNewCliet();
            this.Quotes = this.controller.PopulateDashQoutes();
            this.Totals = this.controller.PopulateDashTotal();
            // The pipe is computed from the quotes and totals just read, so this call must come
            // after both.
            this.Pipe = this.controller.PopulateDashPipe(this.Quotes, this.Totals);
            this.CallIns = this.controller.GetdashCallIn2();
            // An empty property name tells the bindings that every property changed, since these
            // auto properties raise no notice themselves.
            this.RaisePropertyChanged(string.Empty);
        }

        private void OpenClient(int lead_id)
        {
            if (lead_id != 0)
            {
                // The second argument is always 0 from this dashboard.
                this.controller.ShowSelectedClient(lead_id, 0);
            }
        }

        private void OpenQuote()
        {
            DashQuotes q = this.SelectedQuote;
            if (q == null)
            {
                return;
            }
            // Only these fields are copied from the dashboard row; probability and stage ID are
            // turned into strings.
            QuoutesHeader header = new QuoutesHeader
            {
                Active = q.active,
                AdTerms = q.add_terms,
                ClosingDate = q.closing_date,
                Notes = q.notes,
                PresentationDate = q.presentation_date,
                Probability = q.probability.ToString(),
                QuoteName = q.quote_name,
                StageID = q.stage_id.ToString()
            };
            List<QuotesDetails> details = this.controller.GetQuotesDetailsByQuote(q.ID, "", "");
            // Only when the dialog returns true are the lists reloaded, so a cancelled edit leaves
            // the dashboard as it was.
            if (this.controller.ShowEditQuotesDlg(q.ID, this.REPID, header, details, false))
            {
                this.PopulateData();
            }
        }
    }
}
