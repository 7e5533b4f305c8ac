using VELNOZO.CRM.Service.Contracts.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Логика взаимодействия для EditEnvOrdersDlgNew.xaml
    /// </summary>
    public partial class EditEnvOrdersDlgNew : Window
    {
        #region Private Method

        /// <summary>
        /// Puts the mailing em for docket docket_num into the first of six schedule rows whose
        /// textBlockN.Tag is still "-1". If all six rows are taken, nothing changes and no message
        /// is shown. Every row checked must already have a Tag, or Tag.ToString() throws before a
        /// free row is reached.
        /// </summary>
        private void GetAvailable(int docket_num, EnvelopsMailing em)
        {
            // A Tag of "-1" marks a free row. This branch gives it em.Id below, so the next call
            // skips it.
            if (this.textBlock1.Tag.ToString() == "-1")//если заполняется 1-ая дорожка
            {
                bool isEnvInv = IsEnvetoryAfterAddMailing(docket_num.ToString());
                int isb = IsBannerAfterAddMailingINT(docket_num.ToString());
                VisibleControls(textBlock1, textBoxGr1, textBoxPrintOnly1, btnAddAreas1, cbStock1, lblGr1, lblProitOnly1, lblStock1, lblSize1, comboBoxSize1, btnRemoveAreas1, btnRemoveMailing1,
                                lblsolo1, textBoxSolo1, lblAddressedMail1, textBoxAddressedMail1, lblMediaDistribution1, textBoxMediaDistribution1, lblMOBO1, textBoxMOBO1, lblFulfillment1, textBoxFulfillment1,
                                checkBoxInv1, textBoxInv1, lblSt1, comBoxBanner1, lblHost1, DPDatePO1, lblWeight1, textBoxWeight1, lblg1, lblDesign1, cbDesign1, lblCampArea1, cbCampArea1);//делаем доступными контролы
                textBoxCustSize1.Visibility = Visibility.Visible;//делаем доступным контрол textBoxCustSize1
                lblCustSize1.Visibility = Visibility.Visible;//делаем доступным контрол lblCustSize1

                // This runs before cbStock1.Tag gets the docket at the end of this block. GetStock
                // can therefore only match another row that already holds this docket. With no
                // such row, or no selection there, it yields null and the Id falls back to 0.
                long StockId = GetStock(docket_num.ToString())?.Id ?? 0;//получаем Id склада для выбранного заказа
                // The long Id is narrowed to int. Outside a checked context, Ids beyond the int
                // range lose their upper bits.
                LoadStocks(cbStock1, (int)StockId);//устанавливаем выбранный Stock в комбобокс данной строки расписания
                LoadSoloCampArea(cbCampArea1, 1);
                // Same order as the stock lookup: cbDesign1.Tag is set only further down, so this
                // reads another row's design selection for the docket, or falls back to 0.
                long DesignOptionId = GetArtworkPackage(docket_num.ToString())?.ID ?? 0;
                LoadArtworkPackage(cbDesign1, (int)DesignOptionId);
                cbStock1.Tag = docket_num.ToString();

                EnvSizes es = GetSize(docket_num.ToString());//получаем ссылку на EnvelopeSizes
                if (es != null)//если размер конвертов указан на фронте
                {
                    // ItemsSource must already be a List<EnvSizes>. Any other type throws
                    // InvalidCastException, and null throws in Where. The match is by Id, not by
                    // reference, because the list holds its own instances.
                    EnvSizes es1 = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)(this.comboBoxSize1.ItemsSource)).Where(p => p.Id == es.Id).FirstOrDefault();//в списке строки расписания ищем тот же по Id существующий для Назначения размер конверта
                    // If the size is not in this row's list, es1 is null and the selection is
                    // cleared.
                    this.comboBoxSize1.SelectedItem = es1;//выставляем выделенным то что получили для 1-й строки расписания, в котором может и отсутствовать
                }

                if (es != null)//если размер конвертов указан на фронте
                {
                    string cs = es.Size;//запоминаем размер конверта (custom size) в переменную
                }

                // The code shown in the row label, the host name and the envelope-set Id are
                // written together. The Tag write is what marks the row as taken.
                this.textBlock1.Text = em.Code;
                this.lblHost1.Content = this.RHost;//вставляем имя хоста
                this.textBlock1.Tag = em.Id.ToString();//запоминаем Id Набора Конвертов

                // The key is the row's control name, so the row's starting envelope-set Id is kept
                // under that name.
                this.m_start_mailing_values.Add(this.textBlock1.Name, this.textBlock1.Tag.ToString());//помещаем в словарь Id Набора Конвертов по имени строки расписания

                // The six quantity fields start at "0" for a newly placed mailing.
                this.textBoxPrintOnly1.Text = "0";//начальное значение
                this.textBoxSolo1.Text = "0";//начальное значение
                this.textBoxAddressedMail1.Text = "0";//начальное значение
                this.textBoxMediaDistribution1.Text = "0";//начальное значение
                this.textBoxMOBO1.Text = "0";//начальное значение
                this.textBoxFulfillment1.Text = "0";//начальное значение
                // From here on every control of the row carries the docket number in its Tag.
                // GetStock and GetArtworkPackage find a row only by comparing these Tags with a
                // docket number.
                this.textBoxGr1.Text = docket_num.ToString();//номер docket-а в строку расписания
                this.comboBoxSize1.Tag = docket_num.ToString();//номер docket-а в комбобокс строки расписания
                this.textBoxPrintOnly1.Tag = docket_num.ToString();//номер docket-а в текстовое поле PrintOnly
                this.textBoxSolo1.Tag = docket_num.ToString();
                this.textBoxAddressedMail1.Tag = docket_num.ToString();
                this.textBoxMediaDistribution1.Tag = docket_num.ToString();
                this.textBoxMOBO1.Tag = docket_num.ToString();
                this.textBoxFulfillment1.Tag = docket_num.ToString();
                this.btnAddAreas1.Tag = docket_num.ToString();
                this.btnRemoveAreas1.Tag = docket_num.ToString();
                this.btnRemoveMailing1.Tag = docket_num.ToString();
                this.checkBoxInv1.Tag = docket_num.ToString();
                this.comBoxBanner1.Tag = docket_num.ToString();
                this.DPDatePO1.Tag = docket_num.ToString();
                // isb is applied as an index. A value of -1 leaves the banner combo box with no
                // selection.
                this.comBoxBanner1.SelectedIndex = isb;
                this.textBoxInv1.Tag = docket_num.ToString();
                this.lblDesign1.Tag = docket_num.ToString();
                this.cbDesign1.Tag = docket_num.ToString();
                this.lblCampArea1.Tag = docket_num.ToString();
                this.cbCampArea1.Tag = docket_num.ToString();

                // Inventory sync and calculation run only when the docket is flagged for
                // inventory. They come after the Tag assignments, since they receive only the
                // docket number.
                if (isEnvInv == true)
                {
                    SynchroniseCheckInv(docket_num.ToString(), isEnvInv);
                    CalculateInv(docket_num.ToString());
                }

                // A docket already found in m_existed_po_dockets gets a red status label, and some
                // of its row controls are hidden by MakeControlsIfDocketInPrint.
                if (m_existed_po_dockets.IndexOf(docket_num.ToString().Trim()) != -1)
                {
                    this.lblSt1.Foreground = Brushes.Red;
                    MakeControlsIfDocketInPrint(this.btnRemoveMailing1, this.comboBoxSize1, this.cbStock1);//делаем часть кнопок и комбобоксов невидимыми
                }
            }
            else
                if (this.textBlock2.Tag.ToString() == "-1")//если заполняется 2-ая дорожка
                {
                    // Row 2 repeats the row 1 steps. It is reached only when row 1 is already
                    // taken.
                    bool isEnvInv = IsEnvetoryAfterAddMailing(docket_num.ToString());
                    int isb = IsBannerAfterAddMailingINT(docket_num.ToString());
                    VisibleControls(textBlock2, textBoxGr2, textBoxPrintOnly2, btnAddAreas2, cbStock2, lblGr2, lblPrintOnly2, lblStock2, lblSize2, comboBoxSize2, btnRemoveAreas2, btnRemoveMailing2,
                                    lblSolo2, textBoxSolo2, lblAddressedMail2, textBoxAddressedMail2, lblMediaDistribution2, textBoxMediaDistribution2, lblMOBO2, textBoxMOBO2, lblFulfillment2, textBoxFulfillment2,
                                    checkBoxInv2, textBoxInv2, lblSt2, comBoxBanner2, lblHost2, DPDatePO2, lblWeight2, textBoxWeight2, lblg2, lblDesign2, cbDesign2, lblCampArea2, cbCampArea2);//делаем доступными контролы
                    textBoxCustSize2.Visibility = Visibility.Visible;//делаем доступным контрол textBoxCustSize2
                    lblCustSize2.Visibility = Visibility.Visible;//делаем доступным контрол lblCustSize2

                    // As in row 1, cbStock2.Tag is set later, so this finds another row already
                    // holding this docket, or falls back to 0.
                    long StockId = GetStock(docket_num.ToString())?.Id ?? 0;//получаем Id склада для выбранного заказа
                    LoadStocks(cbStock2, (int)StockId);//устанавливаем выбранный Stock в комбобокс данной строки расписания
                    LoadSoloCampArea(cbCampArea2, 1);
                    long DesignOptionId = GetArtworkPackage(docket_num.ToString())?.ID ?? 0;
                    LoadArtworkPackage(cbDesign2, (int)DesignOptionId);
                    cbStock2.Tag = docket_num.ToString();

                    EnvSizes es = GetSize(docket_num.ToString());//получаем ссылку на EnvelopeSizes
                    if (es != null)//если размер конвертов указан на фронте
                    {
                        // Same cast and Id lookup as row 1. A size missing from this row's list
                        // clears the selection.
                        EnvSizes es1 = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)(this.comboBoxSize2.ItemsSource)).Where(p => p.Id == es.Id).FirstOrDefault();//в списке строки расписания ищем тот же по Id существующий для Назначения размер конверта
                        this.comboBoxSize2.SelectedItem = es1;//выставляем выделенным то что получили для данной строки расписания, в котором может и отсутствовать
                    }

                    if (es != null)//если размер конвертов указан на фронте
                    {
                        string cs = es.Size;//запоминаем размер конверта (custom size) в переменную
                    }

                    this.textBlock2.Text = em.Code;
                    this.lblHost2.Content = this.RHost;//вставляем имя хоста
                    // Writing em.Id here marks row 2 as taken for later calls.
                    this.textBlock2.Tag = em.Id.ToString();//запоминаем Id Набора Конвертов

                    this.m_start_mailing_values.Add(this.textBlock2.Name, this.textBlock2.Tag.ToString());//помещаем в словарь Id Набора Конвертов по имени строки расписания

                    this.textBoxPrintOnly2.Text = "0";//начальное значение
                    this.textBoxSolo2.Text = "0";//начальное значение
                    this.textBoxAddressedMail2.Text = "0";//начальное значение
                    this.textBoxMediaDistribution2.Text = "0";//начальное значение
                    this.textBoxMOBO2.Text = "0";//начальное значение
                    this.textBoxFulfillment2.Text = "0";//начальное значение
                    this.textBoxGr2.Text = docket_num.ToString();//номер docket-а в строку расписания
                    this.comboBoxSize2.Tag = docket_num.ToString();//номер docket-а в комбобокс строки расписания
                    this.textBoxPrintOnly2.Tag = docket_num.ToString();//номер docket-а в текстовое поле PrintOnly
                    this.textBoxSolo2.Tag = docket_num.ToString();
                    this.textBoxAddressedMail2.Tag = docket_num.ToString();
                    this.textBoxMediaDistribution2.Tag = docket_num.ToString();
                    this.textBoxMOBO2.Tag = docket_num.ToString();
                    this.textBoxFulfillment2.Tag = docket_num.ToString();
                    this.btnAddAreas2.Tag = docket_num.ToString();
                    this.btnRemoveAreas2.Tag = docket_num.ToString();
                    this.btnRemoveMailing2.Tag = docket_num.ToString();
                    this.checkBoxInv2.Tag = docket_num.ToString();
                    this.comBoxBanner2.Tag = docket_num.ToString();
                    this.DPDatePO2.Tag = docket_num.ToString();
                    this.comBoxBanner2.SelectedIndex = isb;
                    this.textBoxInv2.Tag = docket_num.ToString();
                    this.lblDesign2.Tag = docket_num.ToString();
                    this.cbDesign2.Tag = docket_num.ToString();
                    this.lblCampArea2.Tag = docket_num.ToString();
                    this.cbCampArea2.Tag = docket_num.ToString();

                    // As in row 1, this runs after all row 2 Tags hold the docket.
                    if (isEnvInv == true)
                    {
                        SynchroniseCheckInv(docket_num.ToString(), isEnvInv);
                        CalculateInv(docket_num.ToString());
                    }

                    // Same PO check as row 1, applied to row 2's status label and controls.
                    if (m_existed_po_dockets.IndexOf(docket_num.ToString().Trim()) != -1)
                    {
                        this.lblSt2.Foreground = Brushes.Red;
                        MakeControlsIfDocketInPrint(this.btnRemoveMailing2, this.comboBoxSize2, this.cbStock2);//делаем часть кнопок и комбобоксов невидимыми
                    }
                }
                else
                    if (this.textBlock3.Tag.ToString() == "-1")//если заполняется 3-я дорожка
                    {
                        // Row 3 repeats the same steps. It is reached only when rows 1 and 2 are
                        // taken.
                        bool isEnvInv = IsEnvetoryAfterAddMailing(docket_num.ToString());
                        int isb = IsBannerAfterAddMailingINT(docket_num.ToString());
                        VisibleControls(textBlock3, textBoxGr3, textBoxPrintOnly3, btnAddAreas3, cbStock3, lblGr3, lblPrintOnly3, lblStock3, lblSize3, comboBoxSize3, btnRemoveAreas3, btnRemoveMailing3,
                                        lblSolo3, textBoxSolo3, lblAddressedMail3, textBoxAddressedMail3, lblMediaDistribution3, textBoxMediaDistribution3, lblMOBO3, textBoxMOBO3, lblFulfillment3, textBoxFulfillment3,
                                        checkBoxInv3, textBoxInv3, lblSt3, comBoxBanner3, lblHost3, DPDatePO3, lblWeight3, textBoxWeight3, lblg3, lblDesign3, cbDesign3, lblCampArea3, cbCampArea3);//делаем доступными контролы
                        textBoxCustSize3.Visibility = Visibility.Visible;//делаем доступным контрол textBoxCustSize3
                        lblCustSize3.Visibility = Visibility.Visible;//делаем доступным контрол lblCustSize3

                        // Stock and design are read before cbStock3 and cbDesign3 get this docket
                        // in their Tags.
                        long StockId = GetStock(docket_num.ToString())?.Id ?? 0;//получаем Id склада для выбранного заказа
                        LoadStocks(cbStock3, (int)StockId);//устанавливаем выбранный Stock в комбобокс данной строки расписания
                        LoadSoloCampArea(cbCampArea3, 1);
                        long DesignOptionId = GetArtworkPackage(docket_num.ToString())?.ID ?? 0;
                        LoadArtworkPackage(cbDesign3, (int)DesignOptionId);
                        cbStock3.Tag = docket_num.ToString();

                        EnvSizes es = GetSize(docket_num.ToString());//получаем ссылку на EnvelopeSizes
                        if (es != null)//если размер конвертов указан на фронте
                        {
                            EnvSizes es1 = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)(this.comboBoxSize3.ItemsSource)).Where(p => p.Id == es.Id).FirstOrDefault();//в списке строки расписания ищем тот же по Id существующий для Назначения размер конверта
                            this.comboBoxSize3.SelectedItem = es1;//выставляем выделенным то что получили для данной строки расписания, в котором может и отсутствовать
                        }

                        if (es != null)//если размер конвертов указан на фронте
                        {
                            string cs = es.Size;//запоминаем размер конверта (custom size) в переменную
                        }

                        this.textBlock3.Text = em.Code;
                        this.lblHost3.Content = this.RHost;//вставляем имя хоста
                        // Writing em.Id here marks row 3 as taken.
                        this.textBlock3.Tag = em.Id.ToString();//запоминаем Id Набора Конвертов

                        this.m_start_mailing_values.Add(this.textBlock3.Name, this.textBlock3.Tag.ToString());//помещаем в словарь Id Набора Конвертов по имени строки расписания

                        this.textBoxPrintOnly3.Text = "0";//начальное значение
                        this.textBoxSolo3.Text = "0";//начальное значение
                        this.textBoxAddressedMail3.Text = "0";//начальное значение
                        this.textBoxMediaDistribution3.Text = "0";//начальное значение
                        this.textBoxMOBO3.Text = "0";//начальное значение
                        this.textBoxFulfillment3.Text = "0";//начальное значение
                        this.textBoxGr3.Text = docket_num.ToString();//номер docket-а в строку расписания
                        this.comboBoxSize3.Tag = docket_num.ToString();//номер docket-а в комбобокс строки расписания
                        this.textBoxPrintOnly3.Tag = docket_num.ToString();//номер docket-а в текстовое поле PrintOnly
                        this.textBoxSolo3.Tag = docket_num.ToString();
                        this.textBoxAddressedMail3.Tag = docket_num.ToString();
                        this.textBoxMediaDistribution3.Tag = docket_num.ToString();
                        this.textBoxMOBO3.Tag = docket_num.ToString();
                        this.textBoxFulfillment3.Tag = docket_num.ToString();
                        this.btnAddAreas3.Tag = docket_num.ToString();
                        this.btnRemoveAreas3.Tag = docket_num.ToString();
                        this.btnRemoveMailing3.Tag = docket_num.ToString();
                        this.checkBoxInv3.Tag = docket_num.ToString();
                        this.comBoxBanner3.Tag = docket_num.ToString();
                        this.DPDatePO3.Tag = docket_num.ToString();
                        this.comBoxBanner3.SelectedIndex = isb;
                        this.textBoxInv3.Tag = docket_num.ToString();
                        this.lblDesign3.Tag = docket_num.ToString();
                        this.cbDesign3.Tag = docket_num.ToString();
                        this.lblCampArea3.Tag = docket_num.ToString();
                        this.cbCampArea3.Tag = docket_num.ToString();

                        if (isEnvInv == true)
                        {
                            SynchroniseCheckInv(docket_num.ToString(), isEnvInv);
                            CalculateInv(docket_num.ToString());
                        }

                        if (m_existed_po_dockets.IndexOf(docket_num.ToString().Trim()) != -1)
                        {
                            this.lblSt3.Foreground = Brushes.Red;
                            MakeControlsIfDocketInPrint(this.btnRemoveMailing3, this.comboBoxSize3, this.cbStock3);//делаем часть кнопок и комбобоксов невидимыми
                        }
                    }
                    else
                        if (this.textBlock4.Tag.ToString() == "-1")//если заполняется 4-ая дорожка
                        {
                            // Row 4 repeats the same steps. It is reached only when rows 1 to 3
                            // are taken.
                            bool isEnvInv = IsEnvetoryAfterAddMailing(docket_num.ToString());
                            int isb = IsBannerAfterAddMailingINT(docket_num.ToString());
                            VisibleControls(textBlock4, textBoxGr4, textBoxPrintOnly4, btnAddAreas4, cbStock4, lblGr4, lblPrintOnly4, lblStock4, lblSize4, comboBoxSize4, btnRemoveAreas4, btnRemoveMailing4,
                                            lblSolo4, textBoxSolo4, lblAddressedMail4, textBoxAddressedMail4, lblMediaDistribution4, textBoxMediaDistribution4, lblMOBO4, textBoxMOBO4, lblFulfillment4, textBoxFulfillment4,
                                            checkBoxInv4, textBoxInv4, lblSt4, comBoxBanner4, lblHost4, DPDatePO4, lblWeight4, textBoxWeight4, lblg4, lblDesign4, cbDesign4, lblCampArea4, cbCampArea4);//делаем доступными контролы
                            textBoxCustSize4.Visibility = Visibility.Visible;//делаем доступным контрол textBoxCustSize4
                            lblCustSize4.Visibility = Visibility.Visible;//делаем доступным контрол lblCustSize4

                            // Stock and design are read before cbStock4 and cbDesign4 get this
                            // docket in their Tags.
                            long StockId = GetStock(docket_num.ToString())?.Id ?? 0;//получаем Id склада для выбранного заказа
                            LoadStocks(cbStock4, (int)StockId);//устанавливаем выбранный Stock в комбобокс данной строки расписания
                            LoadSoloCampArea(cbCampArea4, 1);
                            long DesignOptionId = GetArtworkPackage(docket_num.ToString())?.ID ?? 0;
                            LoadArtworkPackage(cbDesign4, (int)DesignOptionId);
                            this.cbStock4.Tag = docket_num.ToString();

                            EnvSizes es = GetSize(docket_num.ToString());//получаем ссылку на EnvelopeSizes
                            if (es != null)//если размер конвертов указан на фронте
                            {
                                EnvSizes es1 = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)(this.comboBoxSize4.ItemsSource)).Where(p => p.Id == es.Id).FirstOrDefault();//в списке строки расписания ищем тот же по Id существующий для Назначения размер конверта
                                this.comboBoxSize4.SelectedItem = es1;//выставляем выделенным то что получили для данной строки расписания, в котором может и отсутствовать
                            }

                            if (es != null)//если размер конвертов указан на фронте
                            {
                                string cs = es.Size;//запоминаем размер конверта (custom size) в переменную
                            }

                            this.textBlock4.Text = em.Code;
                            this.lblHost4.Content = this.RHost;//вставляем имя хоста
                            // Writing em.Id here marks row 4 as taken.
                            this.textBlock4.Tag = em.Id.ToString();//запоминаем Id Набора Конвертов

                            this.m_start_mailing_values.Add(this.textBlock4.Name, this.textBlock4.Tag.ToString());//помещаем в словарь Id Набора Конвертов по имени строки расписания

                            this.textBoxPrintOnly4.Text = "0";//начальное значение
                            this.textBoxSolo4.Text = "0";//начальное значение
                            this.textBoxAddressedMail4.Text = "0";//начальное значение
                            this.textBoxMediaDistribution4.Text = "0";//начальное значение
                            this.textBoxMOBO4.Text = "0";//начальное значение
                            this.textBoxFulfillment4.Text = "0";//начальное значение
                            this.textBoxGr4.Text = docket_num.ToString();//номер docket-а в строку расписания
                            this.comboBoxSize4.Tag = docket_num.ToString();//номер docket-а в комбобокс строки расписания
                            this.textBoxPrintOnly4.Tag = docket_num.ToString();//номер docket-а в текстовое поле PrintOnly
                            this.textBoxSolo4.Tag = docket_num.ToString();
                            this.textBoxAddressedMail4.Tag = docket_num.ToString();
                            this.textBoxMediaDistribution4.Tag = docket_num.ToString();
                            this.textBoxMOBO4.Tag = docket_num.ToString();
                            this.textBoxFulfillment4.Tag = docket_num.ToString();
                            this.btnAddAreas4.Tag = docket_num.ToString();
                            this.btnRemoveAreas4.Tag = docket_num.ToString();
                            this.btnRemoveMailing4.Tag = docket_num.ToString();
                            this.checkBoxInv4.Tag = docket_num.ToString();
                            this.comBoxBanner4.Tag = docket_num.ToString();
                            this.DPDatePO4.Tag = docket_num.ToString();
                            this.comBoxBanner4.SelectedIndex = isb;
                            this.textBoxInv4.Tag = docket_num.ToString();
                            this.lblDesign4.Tag = docket_num.ToString();
                            this.cbDesign4.Tag = docket_num.ToString();
                            this.lblCampArea4.Tag = docket_num.ToString();
                            this.cbCampArea4.Tag = docket_num.ToString();

                            if (isEnvInv == true)
                            {
                                SynchroniseCheckInv(docket_num.ToString(), isEnvInv);
                                CalculateInv(docket_num.ToString());
                            }

                            if (m_existed_po_dockets.IndexOf(docket_num.ToString().Trim()) != -1)
                            {
                                this.lblSt4.Foreground = Brushes.Red;
                                MakeControlsIfDocketInPrint(this.btnRemoveMailing4, this.comboBoxSize4, this.cbStock4);//делаем часть кнопок и комбобоксов невидимыми
                            }
                        }
                        else
                            if (this.textBlock5.Tag.ToString() == "-1")//если заполняется 5-я дорожка
                            {
                                // Row 5 repeats the same steps. It is reached only when rows 1 to
                                // 4 are taken.
                                bool isEnvInv = IsEnvetoryAfterAddMailing(docket_num.ToString());
                                int isb = IsBannerAfterAddMailingINT(docket_num.ToString());
                                VisibleControls(textBlock5, textBoxGr5, textBoxPrintOnly5, btnAddAreas5, cbStock5, lblGr5, lblPrintOnly5, lblStock5, lblSize5, comboBoxSize5, btnRemoveAreas5, btnRemoveMailing5,
                                                lblSolo5, textBoxSolo5, lblAddressedMail5, textBoxAddressedMail5, lblMediaDistribution5, textBoxMediaDistribution5, lblMOBO5, textBoxMOBO5, lblFulfillment5, textBoxFulfillment5,
                                                checkBoxInv5, textBoxInv5, lblSt5, comBoxBanner5, lblHost5, DPDatePO5, lblWeight5, textBoxWeight5, lblg5, lblDesign5, cbDesign5, lblCampArea5, cbCampArea5);//делаем доступными контролы
                                textBoxCustSize5.Visibility = Visibility.Visible;//делаем доступным контрол textBoxCustSize5
                                lblCustSize5.Visibility = Visibility.Visible;//делаем доступным контрол lblCustSize5

                                // Stock and design are read before cbStock5 and cbDesign5 get this
                                // docket in their Tags.
                                long StockId = GetStock(docket_num.ToString())?.Id ?? 0;//получаем Id склада для выбранного заказа
                                LoadStocks(cbStock5, (int)StockId);//устанавливаем выбранный Stock в комбобокс данной строки расписания
                                LoadSoloCampArea(cbCampArea5, 1);
                                long DesignOptionId = GetArtworkPackage(docket_num.ToString())?.ID ?? 0;
                                LoadArtworkPackage(cbDesign5, (int)DesignOptionId);
                                cbStock5.Tag = docket_num.ToString();

                                EnvSizes es = GetSize(docket_num.ToString());//получаем ссылку на EnvelopeSizes
                                if (es != null)//если размер конвертов указан на фронте
                                {
                                    EnvSizes es1 = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)(this.comboBoxSize5.ItemsSource)).Where(p => p.Id == es.Id).FirstOrDefault();//в списке строки расписания ищем тот же по Id существующий для Назначения размер конверта
                                    this.comboBoxSize5.SelectedItem = es1;//выставляем выделенным то что получили для данной строки расписания, в котором может и отсутствовать
                                }

                                if (es != null)//если размер конвертов указан на фронте
                                {
                                    string cs = es.Size;//запоминаем размер конверта (custom size) в переменную
                                }

                                this.textBlock5.Text = em.Code;
                                this.lblHost5.Content = this.RHost;//вставляем имя хоста
                                // Writing em.Id here marks row 5 as taken.
                                this.textBlock5.Tag = em.Id.ToString();//запоминаем Id Набора Конвертов

                                this.m_start_mailing_values.Add(this.textBlock5.Name, this.textBlock5.Tag.ToString());//помещаем в словарь Id Набора Конвертов по имени строки расписания

                                this.textBoxPrintOnly5.Text = "0";//начальное значение
                                this.textBoxSolo5.Text = "0";//начальное значение
                                this.textBoxAddressedMail5.Text = "0";//начальное значение
                                this.textBoxMediaDistribution5.Text = "0";//начальное значение
                                this.textBoxMOBO5.Text = "0";//начальное значение
                                this.textBoxFulfillment5.Text = "0";//начальное значение
                                this.textBoxGr5.Text = docket_num.ToString();//номер docket-а в строку расписания
                                this.comboBoxSize5.Tag = docket_num.ToString();//номер docket-а в комбобокс строки расписания
                                this.textBoxPrintOnly5.Tag = docket_num.ToString();//номер docket-а в текстовое поле PrintOnly
                                this.textBoxSolo5.Tag = docket_num.ToString();
                                this.textBoxAddressedMail5.Tag = docket_num.ToString();
                                this.textBoxMediaDistribution5.Tag = docket_num.ToString();
                                this.textBoxMOBO5.Tag = docket_num.ToString();
                                this.textBoxFulfillment5.Tag = docket_num.ToString();
                                this.btnAddAreas5.Tag = docket_num.ToString();
                                this.btnRemoveAreas5.Tag = docket_num.ToString();
                                this.btnRemoveMailing5.Tag = docket_num.ToString();
                                this.checkBoxInv5.Tag = docket_num.ToString();
                                this.comBoxBanner5.Tag = docket_num.ToString();
                                this.DPDatePO5.Tag = docket_num.ToString();
                                this.comBoxBanner5.SelectedIndex = isb;
                                this.textBoxInv5.Tag = docket_num.ToString();
                                this.lblDesign5.Tag = docket_num.ToString();
                                this.cbDesign5.Tag = docket_num.ToString();
                                this.lblCampArea5.Tag = docket_num.ToString();
                                this.cbCampArea5.Tag = docket_num.ToString();

                                if (isEnvInv == true)
                                {
                                    SynchroniseCheckInv(docket_num.ToString(), isEnvInv);
                                    CalculateInv(docket_num.ToString());
                                }

                                if (m_existed_po_dockets.IndexOf(docket_num.ToString().Trim()) != -1)
                                {
                                    this.lblSt5.Foreground = Brushes.Red;
                                    MakeControlsIfDocketInPrint(this.btnRemoveMailing5, this.comboBoxSize5, this.cbStock5);//делаем часть кнопок и комбобоксов невидимыми
                                }
                            }
                            else
                                if (this.textBlock6.Tag.ToString() == "-1")//если заполняется 6-ая дорожка
                                {
                                    // Row 6 is the last one. When it is also taken, the method
                                    // ends here and the mailing is not placed.
                                    bool isEnvInv = IsEnvetoryAfterAddMailing(docket_num.ToString());
                                    int isb = IsBannerAfterAddMailingINT(docket_num.ToString());
                                    VisibleControls(textBlock6, textBoxGr6, textBoxPrintOnly6, btnAddAreas6, cbStock6, lblGr6, lblPrintOnly6, lblStock6, lblSize6, comboBoxSize6, btnRemoveAreas6, btnRemoveMailing6,
                                                    lblSolo6, textBoxSolo6, lblAddressedMail6, textBoxAddressedMail6, lblMediaDistribution6, textBoxMediaDistribution6, lblMOBO6, textBoxMOBO6, lblFulfillment6, textBoxFulfillment6,
                                                    checkBoxInv6, textBoxInv6, lblSt6, comBoxBanner6, lblHost6, DPDatePO6, lblWeight6, textBoxWeight6, lblg6, lblDesign6, cbDesign6, lblCampArea6, cbCampArea6);//делаем доступными контролы
                                    textBoxCustSize6.Visibility = Visibility.Visible;//делаем доступным контрол textBoxCustSize6
                                    lblCustSize6.Visibility = Visibility.Visible;//делаем доступным контрол lblCustSize6

                                    // Stock and design are read before cbStock6 and cbDesign6 get
                                    // this docket in their Tags.
                                    long StockId = GetStock(docket_num.ToString())?.Id ?? 0;//получаем Id склада для выбранного заказа
                                    LoadStocks(cbStock6, (int)StockId);//устанавливаем выбранный Stock в комбобокс данной строки расписания
                                    LoadSoloCampArea(cbCampArea6, 1);
                                    long DesignOptionId = GetArtworkPackage(docket_num.ToString())?.ID ?? 0;
                                    LoadArtworkPackage(cbDesign6, (int)DesignOptionId);
                                    cbStock6.Tag = docket_num.ToString();

                                    EnvSizes es = GetSize(docket_num.ToString());//получаем ссылку на EnvelopeSizes
                                    if (es != null)//если размер конвертов указан на фронте
                                    {
                                        EnvSizes es1 = ((List<VELNOZO.CRM.Service.Contracts.DTO.EnvSizes>)(this.comboBoxSize6.ItemsSource)).Where(p => p.Id == es.Id).FirstOrDefault();//в списке строки расписания ищем тот же по Id существующий для Назначения размер конверта
                                        this.comboBoxSize6.SelectedItem = es1;//выставляем выделенным то что получили для данной строки расписания, в котором может и отсутствовать
                                    }

                                    if (es != null)//если размер конвертов указан на фронте
                                    {
                                        string cs = es.Size;//запоминаем размер конверта (custom size) в переменную
                                    }

                                    this.textBlock6.Text = em.Code;
                                    this.lblHost6.Content = this.RHost;//вставляем имя хоста
                                    // Writing em.Id here marks row 6 as taken.
                                    this.textBlock6.Tag = em.Id.ToString();//запоминаем Id Набора Конвертов

                                    this.m_start_mailing_values.Add(this.textBlock6.Name, this.textBlock6.Tag.ToString());//помещаем в словарь Id Набора Конвертов по имени строки расписания

                                    this.textBoxPrintOnly6.Text = "0";//начальное значение
                                    this.textBoxSolo6.Text = "0";//начальное значение
                                    this.textBoxAddressedMail6.Text = "0";//начальное значение
                                    this.textBoxMediaDistribution6.Text = "0";//начальное значение
                                    this.textBoxMOBO6.Text = "0";//начальное значение
                                    this.textBoxFulfillment6.Text = "0";//начальное значение
                                    this.textBoxGr6.Text = docket_num.ToString();//номер docket-а в строку расписания
                                    this.comboBoxSize6.Tag = docket_num.ToString();//номер docket-а в комбобокс строки расписания
                                    this.textBoxPrintOnly6.Tag = docket_num.ToString();//номер docket-а в текстовое поле PrintOnly
                                    this.textBoxSolo6.Tag = docket_num.ToString();
                                    this.textBoxAddressedMail6.Tag = docket_num.ToString();
                                    this.textBoxMediaDistribution6.Tag = docket_num.ToString();
                                    this.textBoxMOBO6.Tag = docket_num.ToString();
                                    this.textBoxFulfillment6.Tag = docket_num.ToString();
                                    this.btnAddAreas6.Tag = docket_num.ToString();
                                    this.btnRemoveAreas6.Tag = docket_num.ToString();
                                    this.btnRemoveMailing6.Tag = docket_num.ToString();
                                    this.checkBoxInv6.Tag = docket_num.ToString();
                                    this.comBoxBanner6.Tag = docket_num.ToString();
                                    this.DPDatePO6.Tag = docket_num.ToString();
                                    this.comBoxBanner6.SelectedIndex = isb;
                                    this.textBoxInv6.Tag = docket_num.ToString();
                                    this.lblDesign6.Tag = docket_num.ToString();
                                    this.cbDesign6.Tag = docket_num.ToString();
                                    this.lblCampArea6.Tag = docket_num.ToString();
                                    this.cbCampArea6.Tag = docket_num.ToString();

                                    if (isEnvInv == true)
                                    {
                                        SynchroniseCheckInv(docket_num.ToString(), isEnvInv);
                                        CalculateInv(docket_num.ToString());
                                    }

                                    if (m_existed_po_dockets.IndexOf(docket_num.ToString().Trim()) != -1)
                                    {
                                        this.lblSt6.Foreground = Brushes.Red;
                                        MakeControlsIfDocketInPrint(this.btnRemoveMailing6, this.comboBoxSize6, this.cbStock6);//делаем часть кнопок и комбобоксов невидимыми
                                    }
                                }
        }

        //получение Id Stock-а
        private EnvelopsStocks GetStock(string docket_num)
        {
            // Returns the selected stock of the first row, in order 1 to 6, whose cbStock Tag
            // equals docket_num. A docket present in two rows gives the lower-numbered row. The
            // result is null when no row matches or the matching row has no selection. Every Tag
            // checked before a match must be non-null, or ToString() throws.
            EnvelopsStocks es = null;

            // The comparison is exact string equality, so the Tag must hold the same text as the
            // docket number passed in.
            if (this.cbStock1.Tag.ToString() == docket_num.ToString())
            {
                // The cast throws if the selected item is not an EnvelopsStocks. A null selection
                // passes through as null.
                es = (EnvelopsStocks)this.cbStock1.SelectedItem;//получаем выделенный Stock

                return es;
            }
            else
                if (this.cbStock2.Tag.ToString() == docket_num.ToString())
                {
                    es = (EnvelopsStocks)this.cbStock2.SelectedItem;//получаем выделенный Stock

                    return es;
                }
                else
                    if (this.cbStock3.Tag.ToString() == docket_num.ToString())
                    {
                        es = (EnvelopsStocks)this.cbStock3.SelectedItem;//получаем выделенный Stock

                        return es;
                    }
                    else
                        if (this.cbStock4.Tag.ToString() == docket_num.ToString())
                        {
                            es = (EnvelopsStocks)this.cbStock4.SelectedItem;//получаем выделенный Stock

                            return es;
                        }
                        else
                            if (this.cbStock5.Tag.ToString() == docket_num.ToString())
                            {
                                es = (EnvelopsStocks)this.cbStock5.SelectedItem;//получаем выделенный Stock

                                return es;
                            }
                            else
                                if (this.cbStock6.Tag.ToString() == docket_num.ToString())
                                {
                                    es = (EnvelopsStocks)this.cbStock6.SelectedItem;//получаем выделенный Stock

                                    return es;
                                }

            return es;
        }

        //получение DesignOption
        private DesignOptionDTO GetArtworkPackage(string docket_num)
        {
            // Same search as GetStock, over the cbDesign combo boxes. It returns the first
            // matching row's selected design, or null when no row matches or nothing is selected.
            DesignOptionDTO es = null;

            if (this.cbDesign1.Tag.ToString() == docket_num.ToString())
            {
                // The cast throws if the selected item is not a DesignOptionDTO. A null selection
                // passes through as null.
                es = (DesignOptionDTO)this.cbDesign1.SelectedItem;//получаем выделенный DesignOption

                return es;
            }
            else
                if (this.cbDesign2.Tag.ToString() == docket_num.ToString())
                {
                    es = (DesignOptionDTO)this.cbDesign2.SelectedItem;//получаем выделенный DesignOption

                    return es;
                }
                else
                    if (this.cbDesign3.Tag.ToString() == docket_num.ToString())
                    {
                        es = (DesignOptionDTO)this.cbDesign3.SelectedItem;//получаем выделенный DesignOption

                        return es;
                    }
                    else
                        if (this.cbDesign4.Tag.ToString() == docket_num.ToString())
                        {
                            es = (DesignOptionDTO)this.cbDesign4.SelectedItem;//получаем выделенный DesignOption

                            return es;
                        }
                        else
                            if (this.cbDesign5.Tag.ToString() == docket_num.ToString())
                            {
                                es = (DesignOptionDTO)this.cbDesign5.SelectedItem;//получаем выделенный DesignOption

                                return es;
                            }
                            else
                                if (this.cbDesign6.Tag.ToString() == docket_num.ToString())
                                {
                                    es = (DesignOptionDTO)this.cbDesign6.SelectedItem;//получаем выделенный DesignOption

                                    return es;
                                }
            return es;
        }

        #endregion
    }
}
