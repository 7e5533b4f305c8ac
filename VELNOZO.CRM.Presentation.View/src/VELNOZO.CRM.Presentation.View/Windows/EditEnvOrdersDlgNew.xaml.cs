/*
 * Part of a WPF dialog for editing envelope orders. It loads order types from the database through
 * SQLUtils and maps an order type's display name to an EnvOrderTypeAllowedQtyEnum flag value. It
 * fills banner combo boxes, reads the previous total from textBlockQty0, and checks whether a
 * docket already exists in a PO, caching the docket XML and a found flag in instance fields. One
 * handler keeps six weight text boxes showing the same text.
 */
using VELNOZO.CRM.Service;
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace VELNOZO.CRM.Presentation.View

{
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        private EnvOrderTypeAllowedQtyEnum GetSelectedEnv_OrderType(EnvOrderType sel_env_orderType)
        {
            // Matching is exact and case-sensitive. Any unlisted name falls to the default branch
            // and gives Insertion, not None; a null Name also reaches default, while a null
            // argument throws.
            EnvOrderTypeAllowedQtyEnum rv = EnvOrderTypeAllowedQtyEnum.None;
            switch (sel_env_orderType.Name)
            {
                case "None":
                    rv = EnvOrderTypeAllowedQtyEnum.None;
                    break;
                case "Insertion":
                    rv = EnvOrderTypeAllowedQtyEnum.Insertion;
                    break;
                case "Print Only":
                    rv = EnvOrderTypeAllowedQtyEnum.PrintOnly;
                    break;
                case "Solo":
                    rv = EnvOrderTypeAllowedQtyEnum.Solo;
                    break;
                case "Addressed Print & Mail":
                case "Addressed MOBO":
                    rv = EnvOrderTypeAllowedQtyEnum.Addressed;
                    break;
                case "Media Distribution":
                    rv = EnvOrderTypeAllowedQtyEnum.MediaDistribution;
                    break;
                case "MOBO":
                    rv = EnvOrderTypeAllowedQtyEnum.MOBO;
                    break;
                case "Fulfillment":
                    rv = EnvOrderTypeAllowedQtyEnum.Fulfillment;
                    break;
                case "MOBOCPC":
                    // This and the POBO case give a combined flag value, so callers should test
                    // bits rather than compare for equality.
                    rv = (EnvOrderTypeAllowedQtyEnum.Addressed | EnvOrderTypeAllowedQtyEnum.MediaDistribution);
                    break;
                case "POBO":
                    rv = (EnvOrderTypeAllowedQtyEnum.Addressed | EnvOrderTypeAllowedQtyEnum.MediaDistribution);
                    break;
                default:
                    rv = EnvOrderTypeAllowedQtyEnum.Insertion;
                    break;

            }

            return rv;
        }

        private List<EnvOrderType> GetOrderTypeList()
        {
            List<EnvOrderType> orderTypes = new List<EnvOrderType>();

            SQLUtils sqlUtils = new SQLUtils(m_con_str);
            DataTable dtOrderTypes = sqlUtils.GetOrderTypesForEdit();

            for (int i = 0; i < dtOrderTypes.Rows.Count; i++)
            {
                EnvOrderType et = new EnvOrderType();
                // The id goes through ToString before Convert.ToInt32, so a DBNull id becomes ""
                // and throws FormatException. Null Name or Notes values become empty strings.
                int id = Convert.ToInt32(dtOrderTypes.Rows[i]["id"].ToString());
                string name =  dtOrderTypes.Rows[i]["Name"].ToString();
                string notes = dtOrderTypes.Rows[i]["Notes"].ToString();

                et.Id = id;
                et.Name = name;
                et.Notes = notes;

                // Items are added in the same row order as the DataTable.
                orderTypes.Add(et);
            }

            return orderTypes;
        }

        private void CalcPrevTotal()
        {
            // If the control does not exist yet, m_prev_total is left unchanged rather than reset.
            if (textBlockQty0 != null)
            {
                int prv_tot = 0;
                // The default integer parse allows surrounding whitespace and a sign but not group
                // separators. For example, "1500" gives 1500, while "1,500" fails and resets the
                // total to 0.
                if (!Int32.TryParse(textBlockQty0.Text.Trim(), out prv_tot))
                {
                    m_prev_total = 0;
                    return;
                }
                m_prev_total = prv_tot;
            }
        }
        private void LoadBanners(ComboBox cb)
        {
            // These are added to Items directly, so this method needs a combo box whose
            // ItemsSource is unset; WPF rejects Items.Add once ItemsSource is set.
            cb.Items.Add("Value");
            cb.Items.Add("Premium");
            cb.Items.Add("Value Transition");
            cb.Items.Add("<N/A>");
            //SOLO PI Banner Types - Add Shared
            cb.Items.Add("Shared");
        }

        /// <summary>
        /// To load Banner from the list
        /// </summary>
        /// <param name="cb"> Banner Combox objet </param>
        private void LoadBannersfromListofDTO(ComboBox cb)
        {
            List<SoloBannerTypeDTO> listItems = new List<SoloBannerTypeDTO>();
            // Ids run 0 to 4 in list order, so each item's Id equals its index in the combo box.
            listItems.Add(new SoloBannerTypeDTO { Id = 0, Name = "Value", Active = false });
            listItems.Add(new SoloBannerTypeDTO { Id = 1, Name = "Premium", Active = true });
            listItems.Add(new SoloBannerTypeDTO { Id = 2, Name = "Value Transition", Active = false });
            listItems.Add(new SoloBannerTypeDTO { Id = 3, Name = "<N/A>", Active = false });
            //SOLO PI Banner Types - Add Shared
            listItems.Add(new SoloBannerTypeDTO { Id = 4, Name = "Shared", Active = true });
            cb.ItemsSource = listItems;
        }
        private bool IsDocketExistsInPO(string docket)
        {
            bool rv = false;

            SQLUtils sqlutils = new SQLUtils(m_con_str);
            // m_docket_xml_data is passed by ref so the lookup can fill in the docket's XML for
            // later use by the dialog.
            rv = sqlutils.IsDocketExistsInPO1(docket,ref m_docket_xml_data);
            if(rv)
            {
                // The flag is only ever set to true here, never cleared, so one successful lookup
                // keeps it true for the dialog's lifetime.
                m_is_dock_in_po = true;
            }

            return rv;
        }

        private void textBoxWeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox txtbox = (TextBox)sender;
            string txt = txtbox.Text;

            // Each assignment raises TextChanged on that box, which can re-enter this handler. The
            // nested calls end because WPF does not raise the event when Text is set to the value
            // it already holds.
            if (txtbox != textBoxWeight1)
            {
                textBoxWeight1.Text = txt;
            }
            if (txtbox != textBoxWeight2)
            {
                textBoxWeight2.Text = txt;
            }
            if (txtbox != textBoxWeight3)
            {
                textBoxWeight3.Text = txt;
            }
            if (txtbox != textBoxWeight4)
            {
                textBoxWeight4.Text = txt;
            }
            if (txtbox != textBoxWeight5)
            {
                textBoxWeight5.Text = txt;
            }
            if (txtbox != textBoxWeight6)
            {
                textBoxWeight6.Text = txt;
            }
        }

    }
}
