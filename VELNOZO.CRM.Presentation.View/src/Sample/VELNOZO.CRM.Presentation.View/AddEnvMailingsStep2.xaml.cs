/*
 * Backs the second step of an envelope-mailing dialog, which has six parallel rows of controls
 * numbered 1 to 6. The three public Load methods fill each row's campaign and design combo boxes,
 * fill its banner combo box, and give the row controls a Tag of "1". The dialog object comes in
 * through SetGeneral, and the mailing XML comes in through m_doc. Editing a weight box copies the
 * value into the other five weight boxes. Editing row 1's group does four things: it writes the
 * group to that row's Mailing element, copies it in upper case into row 1's Tags, reruns inventory
 * and banner updates for visible checked rows, and refreshes the dialog's total quantity.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Linq;
using System.Collections.Generic;


using VELNOZO.CRM.Service.Contracts;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;

namespace VELNOZO.CRM.Presentation.View
{
   public partial class AddEnvMailingsStep2 : UserControl
   {
      #region Data Members

      /// <summary>
      /// Mailing XML whose root holds Mailing elements keyed by an ID attribute; the group handler
      /// does nothing while it is null.
      /// </summary>
      public XmlDocument m_doc;
      bool m_just_loaded;
      int m_max;
      /// <summary>
      /// Set through SetGeneral. The group handler uses it without a null check to read and show
      /// the total quantity, so SetGeneral must run before row 1's group can change while m_doc is
      /// loaded.
      /// </summary>
      AddEnvelopesMailngsDlgNew m_general;
      public string m_str_conn;
      private int m_max_def = 25000;
      private int prevSelectedIndex = -1;
      private int newIndex = -1;

      public void SetGeneral(AddEnvelopesMailngsDlgNew general)
      {

          m_general = general;    
      }
      object m_sender1;
      object m_sender2;
      object m_sender3;
      object m_sender4;
      object m_sender5;
      object m_sender6;

      #endregion

      #region Constructors

      public AddEnvMailingsStep2()
      {
         InitializeComponent();
         m_just_loaded = true;
      }

		#endregion

		#region Methods

		/// <summary>
		/// Binds list N to campaign combo N and preselects the list's first entry. An empty list
		/// gives a null selection, and a null list throws from FirstOrDefault right after
		/// ItemsSource is set. Each Tag starts at "1" until the group handler replaces it.
		/// </summary>
		public void LoadSoloCampaign(List<SoloCampaignDTO> l1, List<SoloCampaignDTO> l2, List<SoloCampaignDTO> l3, List<SoloCampaignDTO> l4, List<SoloCampaignDTO> l5, List<SoloCampaignDTO> l6)
		{
			cbCampArea1.ItemsSource = l1;
			cbCampArea1.SelectedItem = l1.FirstOrDefault();
			cbCampArea2.ItemsSource = l2;
			cbCampArea2.SelectedItem = l2.FirstOrDefault();
			cbCampArea3.ItemsSource = l3;
			cbCampArea3.SelectedItem = l3.FirstOrDefault();
			cbCampArea4.ItemsSource = l4;
			cbCampArea4.SelectedItem = l4.FirstOrDefault();
			cbCampArea5.ItemsSource = l5;
			cbCampArea5.SelectedItem = l5.FirstOrDefault();
			cbCampArea6.ItemsSource = l6;
			cbCampArea6.SelectedItem = l6.FirstOrDefault();

			cbCampArea1.Tag = "1";
			cbCampArea2.Tag = "1";
			cbCampArea3.Tag = "1";
			cbCampArea4.Tag = "1";
			cbCampArea5.Tag = "1";
			cbCampArea6.Tag = "1";

		}

		/// <summary>
		/// All six combos share the one list instance as ItemsSource. Each preselects the first
		/// item whose Name is exactly "Monthly Update Free"; if no name matches, SelectedItem is
		/// null and the combo shows nothing selected.
		/// </summary>
		public void LoadDesignOpt(List<DesignOptionDTO> designList)
		{
			cbDesign1.ItemsSource = designList;            
            cbDesign1.SelectedItem = designList.Where(p => p.Name == "Monthly Update Free").FirstOrDefault();
			cbDesign2.ItemsSource = designList;
			cbDesign2.SelectedItem = designList.Where(p => p.Name == "Monthly Update Free").FirstOrDefault();
			cbDesign3.ItemsSource = designList;
			cbDesign3.SelectedItem = designList.Where(p => p.Name == "Monthly Update Free").FirstOrDefault();
			cbDesign4.ItemsSource = designList;
			cbDesign4.SelectedItem = designList.Where(p => p.Name == "Monthly Update Free").FirstOrDefault();
			cbDesign5.ItemsSource = designList;
			cbDesign5.SelectedItem = designList.Where(p => p.Name == "Monthly Update Free").FirstOrDefault();
			cbDesign6.ItemsSource = designList;
			cbDesign6.SelectedItem = designList.Where(p => p.Name == "Monthly Update Free").FirstOrDefault();
            cbDesign1.Tag = "1";
			cbDesign2.Tag = "1";
			cbDesign3.Tag = "1";
			cbDesign4.Tag = "1";
			cbDesign5.Tag = "1";
			cbDesign6.Tag = "1";
		}


      /// <summary>
      /// Gives every per-row control a Tag of "1", which stands until the group handler overwrites
      /// row 1's Tags with its group code. It also disables the six inventory text boxes and then
      /// fills each banner combo.
      /// </summary>
      public void LoadStocks()
      { 
         dg1.Tag = "1";
			dg2.Tag = "1";
			dg3.Tag = "1";
			dg4.Tag = "1";
			dg5.Tag = "1";
			dg6.Tag = "1";

			checkBoxInv1.Tag = "1";
			checkBoxInv2.Tag = "1";
			checkBoxInv3.Tag = "1";
			checkBoxInv4.Tag = "1";
			checkBoxInv5.Tag = "1";
			checkBoxInv6.Tag = "1";

			cbBanner1.Tag = "1";
			cbBanner2.Tag = "1";
			cbBanner3.Tag = "1";
			cbBanner4.Tag = "1";
			cbBanner5.Tag = "1";
			cbBanner6.Tag = "1";

			textBoxInv1.Tag = "1";
			textBoxInv2.Tag = "1";
			textBoxInv3.Tag = "1";
			textBoxInv4.Tag = "1";
			textBoxInv5.Tag = "1";
			textBoxInv6.Tag = "1";
			textBoxInv1.IsEnabled = false;
			textBoxInv2.IsEnabled = false;
			textBoxInv3.IsEnabled = false;
			textBoxInv4.IsEnabled = false;
			textBoxInv5.IsEnabled = false;
			textBoxInv6.IsEnabled = false;

			textBoxPrintOnly1.Tag = "1";
			textBoxPrintOnly2.Tag = "1";
			textBoxPrintOnly3.Tag = "1";
			textBoxPrintOnly4.Tag = "1";
			textBoxPrintOnly5.Tag = "1";
			textBoxPrintOnly6.Tag = "1";

			textBoxSolo1.Tag = "1";
			textBoxSolo2.Tag = "1";
			textBoxSolo3.Tag = "1";
			textBoxSolo4.Tag = "1";
			textBoxSolo5.Tag = "1";
			textBoxSolo6.Tag = "1";
         
			textBoxAddressedMail1.Tag = "1";
			textBoxAddressedMail2.Tag = "1";
			textBoxAddressedMail3.Tag = "1";
			textBoxAddressedMail4.Tag = "1";
			textBoxAddressedMail5.Tag = "1";
			textBoxAddressedMail6.Tag = "1";

			textBoxMediaDistribution1.Tag = "1";
			textBoxMediaDistribution2.Tag = "1";
			textBoxMediaDistribution3.Tag = "1";
			textBoxMediaDistribution4.Tag = "1";
			textBoxMediaDistribution5.Tag = "1";
			textBoxMediaDistribution6.Tag = "1";

			textBoxMOBO1.Tag = "1";
			textBoxMOBO2.Tag = "1";
			textBoxMOBO3.Tag = "1";
			textBoxMOBO4.Tag = "1";
			textBoxMOBO5.Tag = "1";
			textBoxMOBO6.Tag = "1";

			textBoxFulfillment1.Tag = "1";
			textBoxFulfillment2.Tag = "1";
			textBoxFulfillment3.Tag = "1";
			textBoxFulfillment4.Tag = "1";
			textBoxFulfillment5.Tag = "1";

			comboBoxBanner1.Tag = "1";
			comboBoxBanner2.Tag = "1";
			comboBoxBanner3.Tag = "1";
			comboBoxBanner4.Tag = "1";
			comboBoxBanner5.Tag = "1";
			comboBoxBanner6.Tag = "1";

			DpDatePO1.Tag = "1";
			DpDatePO2.Tag = "1";
			DpDatePO3.Tag = "1";
			DpDatePO4.Tag = "1";
			DpDatePO5.Tag = "1";
			DpDatePO6.Tag = "1";
			textBoxFulfillment6.Tag = "1";

			LoadBannersfromListofDTO(comboBoxBanner1);
			LoadBannersfromListofDTO(comboBoxBanner2);
			LoadBannersfromListofDTO(comboBoxBanner3);
			LoadBannersfromListofDTO(comboBoxBanner4);
			LoadBannersfromListofDTO(comboBoxBanner5);
			LoadBannersfromListofDTO(comboBoxBanner6);
		}

		private void LoadBanners(ComboBox comboBanner)
      {
         comboBanner.Items.Add("Value");
         comboBanner.Items.Add("Premium");
         comboBanner.Items.Add("Value Transition");
         comboBanner.Items.Add("<N/A>");
			comboBanner.Items.Add("Shared"); //New Shared Banner
			comboBanner.SelectedIndex = 3;
      }

		/// <summary>
		/// Each call builds a fresh two-item list with Ids 1 and 4, so the six banner combos share
		/// no item instances.
		/// </summary>
		private void LoadBannersfromListofDTO(ComboBox comboBanner)
		{

			List<SoloBannerTypeDTO> listBannerDTO = new List<SoloBannerTypeDTO>();
			listBannerDTO.Add(new SoloBannerTypeDTO() { Id = 1, Name = "Premium" });
			listBannerDTO.Add(new SoloBannerTypeDTO() { Id = 4, Name = "Shared" });
			comboBanner.ItemsSource = listBannerDTO;


		}


		#endregion

		#region Events

		/// <summary>
		/// Keeps the six weight boxes equal. The sender is cast to TextBox, so the handler must
		/// only be attached to text boxes, and the sender's own box is skipped so the text being
		/// typed is not reassigned. Typing "12.5" in box 3 writes "12.5" to boxes 1, 2, 4, 5 and 6.
		/// </summary>
		private void textBoxWeight_TextChanged(object sender, TextChangedEventArgs e)
      {
         TextBox sendTB = (TextBox)sender;
         String net_weight = sendTB.Text;
         if (sendTB != textBoxWeight1)
            textBoxWeight1.Text = net_weight;
         if (sendTB != textBoxWeight2)
            textBoxWeight2.Text = net_weight;
			if (sendTB != textBoxWeight3)
            textBoxWeight3.Text = net_weight;
			if (sendTB != textBoxWeight4)
				textBoxWeight4.Text = net_weight;
			if (sendTB != textBoxWeight5)
				textBoxWeight5.Text = net_weight;
			if (sendTB != textBoxWeight6)
				textBoxWeight6.Text = net_weight;
		}

		void textBoxGr1_TextChanged(object sender, TextChangedEventArgs e)
		{
			// An edit made before the XML is loaded, while the box is hidden, or that leaves the
			// box blank returns here before anything changes, including the total quantity.
			if (m_doc == null)
				return;

			if (textBoxGr1.Visibility == Visibility.Hidden)
				return;

			if (textBoxGr1.Text.Trim() == String.Empty)
				return;

			CleanAll(dg1);

			// Row 1's mailing ID is read from textBlock1's Tag, which must be set. The XPath picks
			// the root's Mailing child with that ID, and the cast and SetAttribute expect such an
			// element to exist.
			String ID = textBlock1.Tag.ToString();

			XmlElement el = (XmlElement)m_doc.DocumentElement.SelectSingleNode(string.Format("Mailing[@ID='{0}']", ID));
			// The group is stored trimmed and upper-cased, so " ab1 " becomes "AB1"; the same form
			// goes into every Tag below.
			el.SetAttribute("Group", textBoxGr1.Text.Trim().ToUpper());

			checkBoxInv1.Tag = textBoxGr1.Text.Trim().ToUpper();
			textBoxInv1.Tag = textBoxGr1.Text.Trim().ToUpper();
			comboBoxBanner1.Tag = textBoxGr1.Text.Trim().ToUpper();
			// Called with null sender and null args after comboBoxBanner1's Tag is updated.
			// DpDatePO1, cbCampArea1, cbDesign1 and dg1 get their new Tags only afterwards, so
			// that handler still sees their earlier Tags, and moving this call changes what it
			// reads.
			comboBoxBanner1_SelectionChanged(null, null);
			DpDatePO1.Tag = textBoxGr1.Text.Trim().ToUpper();
			cbCampArea1.Tag = textBoxGr1.Text.Trim().ToUpper();
			cbDesign1.Tag = textBoxGr1.Text.Trim().ToUpper();
			dg1.Tag = textBoxGr1.Text.Trim().ToUpper();

			textBoxPrintOnly1.Tag = textBoxGr1.Text.Trim().ToUpper();
			textBoxSolo1.Tag = textBoxGr1.Text.Trim().ToUpper();
			textBoxAddressedMail1.Tag = textBoxGr1.Text.Trim().ToUpper();
			textBoxMediaDistribution1.Tag = textBoxGr1.Text.Trim().ToUpper();
			textBoxMOBO1.Tag = textBoxGr1.Text.Trim().ToUpper();
			textBoxFulfillment1.Tag = textBoxGr1.Text.Trim().ToUpper();
			// Runs only after all six quantity text box Tags hold the new group, and again passes
			// null for both arguments.
			textBoxPrintOnly1_TextChanged(null, null);

			checkBoxInv1.Tag = textBoxGr1.Text.Trim().ToUpper();
			cbBanner1.Tag = textBoxGr1.Text.Trim().ToUpper();
			textBoxInv1.Tag = textBoxGr1.Text.Trim().ToUpper();
			 
			// IsChecked.Value throws if a check box is in the indeterminate null state.
			// CalculateInv gets the trimmed text without upper-casing, unlike the Tags.
			if (checkBoxInv1.IsChecked.Value) CalculateInv(textBoxGr1.Text.Trim());
				// Rows 2 to 6 are revisited only while they are visible. A checked inventory box
				// re-syncs with row 1's group and recalculates that row from its own group text. A
				// checked banner box re-syncs banners with row 1's group.
				if (textBoxGr2.Visibility == Visibility.Visible)
				{
					if (checkBoxInv2.IsChecked.Value)
					{
						SynchroniseCheckInv(textBoxInv1.Tag.ToString(), true);
						CalculateInv(textBoxGr2.Text.Trim());
					}
					if (cbBanner2.IsChecked.Value)
					{
						SybchronizeBanner(textBoxInv1.Tag.ToString(), true);
					}
				}

				if (textBoxGr3.Visibility == Visibility.Visible)
				{
					if (checkBoxInv3.IsChecked.Value)
					{
						SynchroniseCheckInv(textBoxInv1.Tag.ToString(), true);
						CalculateInv(textBoxGr3.Text.Trim());
					}
					if (cbBanner3.IsChecked.Value)
					{
						SybchronizeBanner(textBoxInv1.Tag.ToString(), true);
					}
				}

				if (textBoxGr4.Visibility == Visibility.Visible)
				{
					if (checkBoxInv4.IsChecked.Value)
					{
						SynchroniseCheckInv(textBoxInv1.Tag.ToString(), true);
						CalculateInv(textBoxGr4.Text.Trim());
					}
					if (cbBanner4.IsChecked.Value)
					{
						SybchronizeBanner(textBoxInv1.Tag.ToString(), true);
					}
				}

				if (textBoxGr5.Visibility == Visibility.Visible)
				{
					if (checkBoxInv5.IsChecked.Value)
					{
						SynchroniseCheckInv(textBoxInv1.Tag.ToString(), true);
						CalculateInv(textBoxGr5.Text.Trim());
					}
					if (cbBanner5.IsChecked.Value)
					{
						SybchronizeBanner(textBoxInv1.Tag.ToString(), true);
					}
				}

				if (textBoxGr6.Visibility == Visibility.Visible)
				{
					if (checkBoxInv6.IsChecked.Value)
					{
						SynchroniseCheckInv(textBoxInv1.Tag.ToString(), true);
						CalculateInv(textBoxGr6.Text.Trim());
					}
					if (cbBanner6.IsChecked.Value)
					{
						SybchronizeBanner(textBoxInv1.Tag.ToString(), true);
					}
				}

			// Read last, after every update above has run, and written to the dialog's total
			// quantity block.
			int QTY = m_general.GetQTY();
			m_general.textBlockTotalQTY.Text = QTY.ToString();

		}

		#endregion
	}
}
