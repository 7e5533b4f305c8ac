/*
 * Fills the dialog's combo boxes and selects the entry that matches a value passed in by the
 * caller. Stock, artwork, solo campaign and size lists are built on each call from DataTables
 * returned by SQLUtils through m_con_str. The payment, promotion, payment-method and
 * modification-reason lists are bound from the m_p_l, m_pp_l, m_p_m and m_modReason fields, which
 * must already be filled before their loaders run. Size selection for new rows reads the
 * remembered m_selected_size1 to m_selected_size6 fields. One helper makes a whole group of
 * order-row controls visible at once.
 */
using VELNOZO.CRM.Service.Contracts.DTO;
using VELNOZO.CRM.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        /// <summary>
        /// Selects the stock whose Id equals stock_id. If no row matches, FirstOrDefault returns
        /// null and the combo is left with nothing selected.
        /// </summary>
        private void LoadStocks(ComboBox cb, int stock_id)
        {
            VELNOZO.CRM.Utils.SQLUtils sql_u = new VELNOZO.CRM.Utils.SQLUtils(m_con_str);
            List<EnvelopsStocks> envStocks = new List<EnvelopsStocks>();
            DataTable dt = sql_u.GetStocks();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The id goes through ToString and then Convert.ToInt32, so a DBNull id becomes ""
                // and throws FormatException, which ends the load.
                int stocki = System.Convert.ToInt32(dt.Rows[i]["id"].ToString());
                string des = dt.Rows[i]["description"].ToString();
                string size = "0";
                size = dt.Rows[i]["size"].ToString();
                // Puts the size in brackets after the shown description, for example description
                // "A" with size "9" gives "A(9)", while Size keeps the bare "9".
                des = des + "(" + size.ToString() + ")";

                EnvelopsStocks e = new EnvelopsStocks()
                {
                    Id = stocki,
                    Size = size,
                    Description = des
                };

                envStocks.Add(e);
            }

            cb.ItemsSource = envStocks;
            // If more than one stock has the same Id, the first one in table order is selected.
            EnvelopsStocks stockitem = envStocks.Where(p => p.Id == stock_id).FirstOrDefault();
            cb.SelectedItem = stockitem;
        }

        /// <summary>
        /// Works the same way as LoadStocks, but reads the "id" and "Name" columns and matches the
        /// selection on DesignOptionDTO.ID.
        /// </summary>
        private void LoadArtworkPackage(ComboBox cb, int designOpt_id)
        {
            VELNOZO.CRM.Utils.SQLUtils sql_u = new VELNOZO.CRM.Utils.SQLUtils(m_con_str);
            List<DesignOptionDTO> dtoList = new List<DesignOptionDTO>();
            DataTable dt = sql_u.GetDesignList();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int stocki = System.Convert.ToInt32(dt.Rows[i]["id"].ToString());
                string des = dt.Rows[i]["Name"].ToString();

                DesignOptionDTO e = new DesignOptionDTO()
                {
                    ID = stocki,
                    Name = des

                };

                dtoList.Add(e);
            }

            cb.ItemsSource = dtoList;
            DesignOptionDTO dtoItem = dtoList.Where(p => p.ID == designOpt_id).FirstOrDefault();
            cb.SelectedItem = dtoItem;
        }

        /// <summary>
        /// Works the same way as LoadStocks, but reads the "id" and "Area" columns and matches the
        /// selection on SoloCampaignDTO.ID.
        /// </summary>
        private void LoadSoloCampArea(ComboBox cb, int SoloCampArea_id)
        {
            VELNOZO.CRM.Utils.SQLUtils sql_u = new VELNOZO.CRM.Utils.SQLUtils(m_con_str);
            List<SoloCampaignDTO> dtoList = new List<SoloCampaignDTO>();
            DataTable dt = sql_u.GetSoloCampaign();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                int stocki = System.Convert.ToInt32(dt.Rows[i]["id"].ToString());
                string des = dt.Rows[i]["Area"].ToString();

                SoloCampaignDTO e = new SoloCampaignDTO()
                {
                    ID = stocki,
                    Area = des

                };

                dtoList.Add(e);
            }

            cb.ItemsSource = dtoList;
            SoloCampaignDTO dtoItem = dtoList.Where(p => p.ID == SoloCampArea_id).FirstOrDefault();
            cb.SelectedItem = dtoItem;
        }

        /// <summary>
        /// Lists only the sizes whose comma-separated "Stocks" column contains str_stock. When
        /// is_new is true, it selects the size remembered for this combo; otherwise it selects the
        /// entry equal to size.
        /// </summary>
        private void LoadSize(ComboBox cb, string size, string str_stock, bool is_new)
        {
            VELNOZO.CRM.Utils.SQLUtils sql_u = new VELNOZO.CRM.Utils.SQLUtils(m_con_str);
            List<EnvSizes> envSize = new List<EnvSizes>();
            DataTable dt = sql_u.GetEnvSizes();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Split does not trim, so each piece must equal str_stock exactly. For example,
                // "3,7" matches str_stock "7", but "3, 7" gives " 7", which does not match.
                List<string> str_stocks = dt.Rows[i]["Stocks"].ToString().Split(',').ToList();
                int stocki = System.Convert.ToInt32(dt.Rows[i]["ID"].ToString());
                string sz = dt.Rows[i]["Size"].ToString();

                if (str_stocks.Contains(str_stock))
                {
                    EnvSizes e = new EnvSizes()
                    {
                        Id = stocki,
                        Size = sz
                    };

                    envSize.Add(e);
                }
            }

            cb.ItemsSource = envSize;

            // New rows ignore the size argument and return early, so the plain size match below
            // runs only for rows that already exist.
            if (is_new)
            {
                string selected_size = "";
                // The remembered size is chosen by the combo's Name. Any name other than
                // comboBoxSize1 to comboBoxSize5 falls through to m_selected_size6.
                if (cb.Name == "comboBoxSize1")
                {
                    selected_size = m_selected_size1;
                }
                else if (cb.Name == "comboBoxSize2")
                {
                    selected_size = m_selected_size2;
                }
                else if (cb.Name == "comboBoxSize3")
                {
                    selected_size = m_selected_size3;
                }
                else if (cb.Name == "comboBoxSize4")
                {
                    selected_size = m_selected_size4;
                }
                else if (cb.Name == "comboBoxSize5")
                {
                    selected_size = m_selected_size5;
                }
                else
                {
                    selected_size = m_selected_size6;
                }

                // If the remembered size is not among the filtered sizes, the first filtered size
                // (index 0) is selected instead.
                EnvSizes itm = envSize.Where(p => p.Size == selected_size).FirstOrDefault();

                if (itm != null)
                {
                    int inx = envSize.IndexOf(itm);
                    if (inx != -1)
                    {
                        cb.SelectedIndex = inx;
                    }
                    else
                    {
                        cb.SelectedIndex = 0;
                    }
                }
                else
                {
                    cb.SelectedIndex = 0;
                }

                return;
            }

            // A size that is not in the filtered list gives null, which clears the selection.
            EnvSizes item = envSize.Where(p => p.Size == size).FirstOrDefault();
            cb.SelectedItem = item;

        }

        /// <summary>
        /// Only sets every passed control to Visible and never hides any. The caller chooses which
        /// row's set of controls to pass, and the order of the arguments must match the parameter
        /// list because many of them share a type.
        /// </summary>
        private void VisibleControls(TextBlock textBlock, TextBox textBox1, TextBox textBox2, Button bt, ComboBox comboBox, Label labelgr, Label label_print_only, Label labelStock, Label lblSize, ComboBox comboBoxSize, Button btra, Button remmailings, Label lblSolo, TextBox Solo, Label lblAddressedMail, TextBox AddressedMail, Label lblMediaDistribution, TextBox MediaDistribution, Label lblMOBO, TextBox MOBO, Label lblFulfillment, TextBox Fulfillment, CheckBox checkbox_inv, TextBox textbox_inv, Label lblSt, ComboBox ComboBanner, Label LabelHost, DatePicker PODate, Label lblWeight, TextBox textBoxWeight, Label lblg, Label lbldesign, ComboBox DesignOpt, Label lblSoloCampArea, ComboBox SoloCampArea)
        {
            textBlock.Visibility = Visibility.Visible;
            textBox1.Visibility = Visibility.Visible;
            textBox2.Visibility = Visibility.Visible;
            bt.Visibility = Visibility.Visible;
            comboBox.Visibility = Visibility.Visible;
            labelgr.Visibility = Visibility.Visible;
            label_print_only.Visibility = Visibility.Visible;
            labelStock.Visibility = Visibility.Visible;
            lblSize.Visibility = Visibility.Visible;
            comboBoxSize.Visibility = Visibility.Visible;
            btra.Visibility = Visibility.Visible;
            remmailings.Visibility = Visibility.Visible;
            lblSolo.Visibility = Visibility.Visible;
            Solo.Visibility = Visibility.Visible;
            lblAddressedMail.Visibility = Visibility.Visible;
            AddressedMail.Visibility = Visibility.Visible;
            lblMediaDistribution.Visibility = Visibility.Visible;
            MediaDistribution.Visibility = Visibility.Visible;
            lblMOBO.Visibility = Visibility.Visible;
            MOBO.Visibility = Visibility.Visible;
            lblFulfillment.Visibility = Visibility.Visible;
            Fulfillment.Visibility = Visibility.Visible;
            checkbox_inv.Visibility = Visibility.Visible;
            textbox_inv.Visibility = Visibility.Visible;
            lblSt.Visibility = Visibility.Visible;
            ComboBanner.Visibility = Visibility.Visible;
            LabelHost.Visibility = Visibility.Visible;
            PODate.Visibility = Visibility.Visible;
            lblWeight.Visibility = Visibility.Visible;
            textBoxWeight.Visibility = Visibility.Visible;
            lblg.Visibility = Visibility.Visible;
            lbldesign.Visibility = Visibility.Visible;
            DesignOpt.Visibility = Visibility.Visible;
            lblSoloCampArea.Visibility = Visibility.Visible;
            SoloCampArea.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Binds the m_p_l list itself and selects the entry whose PaymentTypeId equals payment, or
        /// nothing if none matches.
        /// </summary>
        private void LoadPayments(int payment)
        {
            comboBoxPaymentType.ItemsSource = m_p_l;

            PaymentTypeDto envStocks = m_p_l.Where(p => p.PaymentTypeId == payment).FirstOrDefault();
            comboBoxPaymentType.SelectedItem = envStocks;
        }

        /// <summary>
        /// Matches on Name by exact, case-sensitive string equality, so a reason stored with
        /// different casing leaves nothing selected.
        /// </summary>
        private void LoadModificationReason(string modReason)
        {
            comboBoxModReasons.ItemsSource = m_modReason;

            VELNOZO.CRM.Service.Contracts.DTO.OrderModificationReason envStocks = m_modReason.Where(p => p.Name == modReason).FirstOrDefault();
            comboBoxModReasons.SelectedItem = envStocks;
        }

        /// <summary>
        /// Selects the promotion whose PaymentPromotionId equals paymentpromotion. If several share
        /// that id, the first one in m_pp_l is selected.
        /// </summary>
        private void LoadPaymentPromotion(int paymentpromotion)
        {
            comboBoxPaymentPromotion.ItemsSource = m_pp_l;

            PaymentPromotionDto envStocks = m_pp_l.Where(p => p.PaymentPromotionId == paymentpromotion).FirstOrDefault();
            comboBoxPaymentPromotion.SelectedItem = envStocks;
        }

        /// <summary>
        /// A null method leaves nothing selected. Otherwise the lifted int? comparison picks the
        /// first PaymentMethodID that is equal.
        /// </summary>
        private void LoadPaymentMethods(int? method)
        {
            comboBoxPaymentMethod.ItemsSource = m_p_m;

            VELNOZO.CRM.Service.Contracts.DTO.PaymentMethodsDTO envStocks = null;

            if (method == null)
            {
                envStocks = null;
            }
            else
            {
                envStocks = m_p_m.Where(p => p.PaymentMethodID == method).FirstOrDefault();
            }

            comboBoxPaymentMethod.SelectedItem = envStocks;
        }

        /// <summary>
        /// Items are appended to whatever the combo already holds, so the three entries appear once
        /// only if this runs once on an empty combo.
        /// </summary>
        private void LoadContractStatus(string status)
        {
            comboBoxStatus.Items.Add("Active");
            comboBoxStatus.Items.Add("Cancel");
            comboBoxStatus.Items.Add("Pending");
            // The mapping is: "" selects Active (index 0), "C" selects Cancel (index 1), and every
            // other value, including null, selects Pending (index 2).
            if (status == "")
            {
                comboBoxStatus.SelectedIndex = 0;
            }
            else if (status == "C")
            {
                comboBoxStatus.SelectedIndex = 1;
            }
            else
            {
                comboBoxStatus.SelectedIndex = 2;
            }
        }
    }
}
