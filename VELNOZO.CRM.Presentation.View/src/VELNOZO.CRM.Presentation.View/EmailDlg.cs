/*
 * Shows a modal dialog for emailing an agreement to a contact, with an HTML body, an inline logo
 * and chosen files attached. Execute fills the fields, loads the sender address, password and
 * signature saved earlier, and writes the logo to the temp folder before the dialog opens. Save
 * writes those sender fields back to an XML file in the temp folder, with the password encrypted
 * for the current Windows user. Picked files can be copied to renamed temp files, and the two
 * radio buttons decide which list Send attaches.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Net.Mail;
using System.Windows;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Xml;

namespace VELNOZO.CRM.Presentation.View
{
    /// <summary>
    /// Interaction logic for EmailDlg.xaml
    /// </summary>
    public partial class EmailDlg : Window
    {
        /// <summary>
        /// Fixed subject and body lines that BuildDefaultEmail joins into the default message.
        /// </summary>
        private const string object_str = "Agreement";
        private const String line1 = "Hello ";
        private const string line2 = "Attached is your agreement.";
        private const string line3 = "Please sign and email or fax back to 555-555-0143 at your earliest convenience.";
        private const string line4 = "Thank you for your business,";

        /// <summary>
        /// Logo bitmap from embedded resources, which Execute saves to disk so Send can embed it.
        /// </summary>
        System.Drawing.Bitmap m_b = new System.Drawing.Bitmap(Properties.Resources.VELNOZO);

        public EmailDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saved data is loaded before the signature check, so a saved signature wins over the
        /// signature argument, which is used only when none was saved.
        /// </summary>
        public void Execute(string company_name, string contact, string email, string signature)
        {
            textboxCompany.Text = company_name;
            textboxContact.Text = contact;
            textboxEmail.Text = email;

            GetYourData();

            BuildDefaultEmail();

            if (textboxSign.Text.Trim() == String.Empty)
                textboxSign.Text = signature;

            string tempPath = System.IO.Path.GetTempPath();
            // Send reads the logo back from this same temp path, so this file must exist before
            // sending.
            m_b.Save(tempPath + @"a.jpeg");
            
            // Blocks until the dialog closes; all other work happens in the button handlers.
            ShowDialog();
        }
        /// <summary>
        /// Does nothing when no saved file exists, which leaves the sender fields blank.
        /// </summary>
        private void GetYourData()
        {
            string file_path = System.IO.Path.GetTempPath() + "YourData.xml";

            if (File.Exists(file_path))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file_path);

                // The saved file has a root element named EmailData with a child also named
                // EmailData, and this selects that child.
                XmlElement ing = (XmlElement)doc.DocumentElement.SelectSingleNode("EmailData");

                textBoxYourmail.Text = ing.GetAttribute("Name");
                psBox.Password = UnprotectPassword(ing.GetAttribute("Password"));
                textboxSign.Text = ing.GetAttribute("Sign");
            }
        }

        /// <summary>
        /// Encrypts with DPAPI for the current user, so only the same Windows account can decrypt
        /// it; the result is stored as Base64.
        /// </summary>
        private static string ProtectPassword(string password)
        {
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Returns the stored text unchanged when it is empty, is not Base64 or fails to decrypt,
        /// so a value that was never encrypted still loads.
        /// </summary>
        private static string UnprotectPassword(string stored)
        {
            if (String.IsNullOrEmpty(stored))
                return stored;
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return stored;
            }
            catch (CryptographicException)
            {
                return stored;
            }
        }

        private void BuildDefaultEmail()
        {
            textboxSubject.Text = object_str;
            // For contact "Ann" the body starts "Hello Ann," and then a blank line.
            String text = line1 + textboxContact.Text + ",";
            text += "\n\n";
            text += line2 + "\n";
            text += line3 + "\n\n";
            text += line4;
            textblockBody.Text = text;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Overwrites any earlier file; the saved values are trimmed, including the password before
        /// it is encrypted.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string file_path = System.IO.Path.GetTempPath() + "YourData.xml";

            XmlDocument doc = new XmlDocument();
            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(docNode);

            XmlNode productsNode = doc.CreateElement("EmailData");
            doc.AppendChild(productsNode);
            XmlElement ing = doc.CreateElement("EmailData");
            ing.SetAttribute("Name", textBoxYourmail.Text.Trim());
            ing.SetAttribute("Password", ProtectPassword(psBox.Password.Trim()));
            ing.SetAttribute("Sign", textboxSign.Text.Trim());
            productsNode.AppendChild(ing);

            doc.Save(file_path);
        }

        /// <summary>
        /// Each picked file path goes on its own line of the attach box, and the rbo button is
        /// selected so Send uses these original paths.
        /// </summary>
        private void btnAttach_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (textboxAttach.Text.Trim() == String.Empty)
                    textboxAttach.Text = dlg.FileName;
                else
                    textboxAttach.Text = textboxAttach.Text + "\n" + dlg.FileName;
                rbo.IsChecked = true;
                rbr.IsChecked = false;
            }
        }

        /// <summary>
        /// Copies each listed file to the temp folder under a name built from the company, and
        /// selects rbr so Send attaches the copies.
        /// </summary>
        private void btnRename_Click(object sender, RoutedEventArgs e)
        {
            string temp_path = System.IO.Path.GetTempPath();
            for (Int32 i = 0; i < textboxAttach.LineCount; i++)
            {
                string oldFileName = textboxAttach.GetLineText(i) as string;
                if (oldFileName.Trim() == String.Empty) continue;
                string newFileName = temp_path + textboxCompany.Text.Trim() + "_Agreement" + (i + 1) + Path.GetExtension(oldFileName.Trim());
                if (textboxRename.Text.Trim() == String.Empty)
                    textboxRename.Text = newFileName;
                else
                    textboxRename.Text = textboxRename.Text +  "\n"+ newFileName;
                // Overwrites an existing copy of the same name.
                File.Copy(oldFileName.Trim(), newFileName, true);
            }
            rbo.IsChecked = false;
            rbr.IsChecked = true;
        }

        /// <summary>
        /// Builds an HTML view, embeds the logo, attaches files and sends through the SMTP server;
        /// the using blocks dispose the message and client afterwards.
        /// </summary>
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            using (MailMessage msg = new MailMessage())
            using (SmtpClient smtp = new SmtpClient("smtp.gmail.com"))
            {

            msg.From = new MailAddress(textBoxYourmail.Text.Trim());

            msg.To.Add(textboxEmail.Text.Trim());
            msg.Subject = textboxSubject.Text;

            LinkedResource LinkedImage = new LinkedResource(System.IO.Path.GetTempPath() + @"a.jpeg", "image/jpeg");

            LinkedImage.ContentId = "companyLogo";
            StringBuilder sb = new StringBuilder();
            // Each body line is trimmed and ends with a line break, because the plain text box
            // content is sent as HTML.
            for (Int32 i = 0; i < textblockBody.LineCount; i++)
            {
                string lineText = textblockBody.GetLineText(i) as string;
                sb.Append(lineText.Trim());
                sb.AppendFormat("<br />");
            }
            sb.AppendFormat("<br />");
            sb.AppendFormat("<br />");
            string s = textboxSign.Text.Trim();
            sb.Append("<font face='verdana' font size='3' color='blue'><i>" + s + "</i></font>");
            sb.AppendFormat("<br />");
            sb.AppendFormat("<br />");

            // The cid reference matches the ContentId set on the linked logo resource above.
            sb.AppendFormat("<p> <img src=cid:companyLogo /> </p>");
            sb.AppendFormat("<br />");
            sb.AppendFormat("<br />");
            
            sb.AppendFormat("100 Sample Street");
            sb.AppendFormat("<br />");
            sb.AppendFormat("Sampletown, ON A1A 1A1");
            sb.AppendFormat("<br />");
            sb.AppendFormat("Local Phone: (555)555-0133");
            sb.AppendFormat("<br />");
            sb.AppendFormat("Toll Free: 1(800)555-0100");
            sb.AppendFormat("<br />");
            sb.AppendFormat("Fax: (555)555-0188");



            AlternateView av = AlternateView.CreateAlternateViewFromString(sb.ToString(), new System.Net.Mime.ContentType("text/html"));

            av.LinkedResources.Add(LinkedImage);

            msg.AlternateViews.Add(av);
            msg.IsBodyHtml = true;

            // rbr picks the renamed temp copies; otherwise the original paths from the attach box
            // are used.
            if (rbr.IsChecked.Value)
            {
                for (Int32 i = 0; i < textboxRename.LineCount; i++)
                {
                    if (textboxRename.GetLineText(i).Trim() == String.Empty) continue;
                    Attachment at = new Attachment(textboxRename.GetLineText(i).Trim());
                    msg.Attachments.Add(at);
                }
            }
            else
            {

                for (Int32 i = 0; i < textboxAttach.LineCount; i++)
                {
                    if (textboxAttach.GetLineText(i).Trim() == String.Empty) continue;
                    Attachment at = new Attachment(textboxAttach.GetLineText(i).Trim());
                    msg.Attachments.Add(at);
                }
            }

            // Port 587 with EnableSsl uses STARTTLS, signing in with the sender address and the
            // password box.
            smtp.Port = 587;
            smtp.Credentials = new NetworkCredential(textBoxYourmail.Text.Trim(), psBox.Password.Trim());
            smtp.EnableSsl = true;

            smtp.Send(msg);
            }
        }

        /// <summary>
        /// Clears both file lists and deselects both radio buttons; the copied temp files stay on
        /// disk.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            textboxAttach.Text = "";
            textboxRename.Text = "";
            rbo.IsChecked = false;
            rbr.IsChecked = false;
        }
    }
}
