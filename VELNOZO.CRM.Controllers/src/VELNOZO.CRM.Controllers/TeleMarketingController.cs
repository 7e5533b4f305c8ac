/*
 * Listens on the default MVVM Light messenger for three Messages values and opens a document tab
 * for each one. Two of the tabs are leads grids and the third lists the leads waiting to be
 * assigned. Both leads grids are filled from ClientLists.Leads, each time wrapped in a new
 * ListCollectionView. The first grid also gets saved grid layouts, opens a client on double-click,
 * and gets a combo box that filters the view by category group or by tag. The service is resolved
 * once in the constructor and shared by every method that reads data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using VELNOZO.CRM.Presentation.View;
using VELNOZO.CRM.Presentation.ViewModel.Controllers;
using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Controllers
{
    /// <summary>
    ///     Telemarketing: the lead lists and the leads waiting to be assigned to a rep
    /// </summary>
    public class TeleMarketingController : ControllerBase, ITeleMarketingController
    {
        private readonly IDomainModelService domainModelService;

        public TeleMarketingController()
        {
            // Resolved once and used by Leads, getAllLeadsToAssign and FillGroupFilter.
            domainModelService = Unity.ResolveFor<IDomainModelService>();
            // The registration is the only thing that connects this controller to the three
            // messages. Messages values that the switch does not name are ignored.
            Messenger.Default.Register<Messages>(this, Messagehandler);
        }

        private void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.ShowLeadsList:
                    var leads = new LeadsListView();
                    ClientListController clients = Unity.ResolveFor<ClientListController>();
                    clients.ShowDocument("Leads", leads);
                    // This view is both shown in the grid and passed to FillGroupFilter. Setting
                    // its Filter changes the grid only because both use this same instance.
                    ListCollectionView rows = Leads();
                    leads.PopulateData(rows);
                    leads.LoadGridData(Unity.ResolveFor<IProfileController>().GridViewsData);
                    // The grid is fetched from the view so that a double-click on a row opens that
                    // client.
                    clients.OpenClientOnDoubleClick(leads.GetleadsDatagrid());
                    // Called after PopulateData, so the rows exist before any filter is applied to
                    // them.
                    FillGroupFilter(leads, rows);
                    break;
                case Messages.ShowLeadsListXP:
                    var leadsXP = new LeadsListViewXP();
                    ClientListController clientsXP = Unity.ResolveFor<ClientListController>();
                    clientsXP.ShowDocument("Leads XP", leadsXP);
                    leadsXP.PopulateData(Leads());
                    // FindName returns null if no element is named DataGrid. The cast then passes
                    // null, or throws InvalidCastException if the element is not a DataGrid.
                    clientsXP.OpenClientOnDoubleClick((DataGrid)leadsXP.FindName("DataGrid"));
                    break;
                case Messages.ShowLeadsToAssign:
                    // The list is loaded in full, synchronously, before the tab's view gets it as
                    // its DataContext.
                    Unity.ResolveFor<ClientListController>().ShowDocument("Leads To Assign", new LeadsToAssignView { DataContext = getAllLeadsToAssign() });
                    break;
            }
        }

        // the leads (contacts not yet at the client stage)
        private ListCollectionView Leads()
        {
            // A new view is made on every call, so each tab and each reopening has its own sorting
            // and filtering.
            return new ListCollectionView(ClientLists.Leads(domainModelService));
        }

        public List<ContactDetailDto> getAllLeadsToAssign()
        {
            // The row count comes first and is then used as the page size of a single page that
            // starts at 0. With an empty filter string, a count of 0 asks for zero rows, and rows
            // added between the two calls are not included.
            int count = domainModelService.GetLeadsToBeAssignedRowCount("");
            return domainModelService.GetLeadsToBeAssigned(0, count, "").ToList();
        }

        public override void Dispose()
        {
        }

        /// <summary>
        ///     The group filter of the leads list: the category groups, or with "by tag" checked the contact tags
        /// </summary>
        private void FillGroupFilter(LeadsListView leads, ListCollectionView rows)
        {
            var groupList = (ComboBox)leads.FindName("GroupList");
            var byTag = (CheckBox)leads.FindName("GroupByTag");
            byTag.Content = "by Tag";
            // Captured by the SelectionChanged handler, so every later tag choice also queries
            // through this same instance.
            var su = new SQLUtils(domainModelService.GetConnStrForAfapter());
            List<CategoryGroupDTO> groups = Unity.ResolveFor<IClientListController>().GetCategoryGroupsActive();
            List<CategoryGroupDTO> tags = su.GetAllTags().AsEnumerable()
                .Select(r => new CategoryGroupDTO { ID = Convert.ToInt32(r["ID"]), Name = r["NNN"].ToString() }).ToList();
            // The -99 entry named All is put at index 0 of both lists. The handler treats it as
            // the signal to remove the filter.
            groups.Insert(0, new CategoryGroupDTO { ID = -99, Name = "All" });
            tags.Insert(0, new CategoryGroupDTO { ID = -99, Name = "All" });
            groupList.DisplayMemberPath = "Name";
            groupList.ItemsSource = groups;
            // This is set before the handlers are attached, so selecting All here fires no handler
            // and the view starts unfiltered.
            groupList.SelectedIndex = 0;
            byTag.Click += (s, e) =>
            {
                // Going back to index 0 of the new list selects All, so any filter from the other
                // list is cleared whenever the check box changes.
                groupList.ItemsSource = byTag.IsChecked == true ? tags : groups;
                groupList.SelectedIndex = 0;
            };
            groupList.SelectionChanged += (s, e) =>
            {
                var g = groupList.SelectedItem as CategoryGroupDTO;
                // Both a null selection and the All entry set Filter to null, so every lead shows.
                if (g == null || g.ID == -99)
                    rows.Filter = null;
                else if (byTag.IsChecked == true)
                {
                    // The tag's contact ids are fetched once per selection and captured by the
                    // filter. For example, a tag carried by 3 contacts leaves only those 3 rows
                    // visible. List.Contains scans the whole list for each row.
                    List<int> ids = su.GetContactIdsByTag(g.ID);
                    // The filter casts each item to ClientDetailsDto, so the view must hold only
                    // that type.
                    rows.Filter = o => ids.Contains(((ClientDetailsDto)o).id);
                }
                else
                    rows.Filter = o => ((ClientDetailsDto)o).categorygroupid == g.ID;
            };
        }
    }
}
