/*
 * Sends contract-related emails through AmazonSES. Each method loads an HTML template from the
 * ResourceEmailTemplate resources and fills its placeholders with HTML-encoded values and an
 * unencoded link. It sends only when the recipient address is not an empty string. The
 * payment-approved and declined variants also fetch a stored file from CRMDrive by AttachmentID
 * and attach it as contract.pdf. Client links are built from Config.getHostFullName plus
 * "/contract/" and the token, while the manager-decline link points into the CRM web app.
 */
using VELNOZO.CRM.Utils;
using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace VELNOZO.CRM.Services
{
    /// <summary>
    /// Holds no state; each call creates its own AmazonSES sender from the address and name passed
    /// in.
    /// </summary>
    public class EmailService
    {
        public void sendContract(string token, string emailTitle, string contactname, string email, string rep_name, string rep_email)
        {
            AmazonSES amazonses = new AmazonSES(rep_email, rep_name);

            // The token is appended as-is with no escaping, so it must already be URL-safe.
            string link = Utils.Config.getHostFullName() + "/contract/" + token;


            string email_template = VELNOZO.CRM.Services.ResourceEmailTemplate.ResourceManager.GetObject("email_contract").ToString();
            // Replaces the positional placeholders {0} to {3} and {title}. User text is
            // HTML-encoded so it cannot break the markup, but the link is inserted raw. A
            // placeholder that is missing from the template is simply left unchanged by Replace.
            email_template = email_template.Replace("{0}", WebUtility.HtmlEncode(contactname)).Replace("{1}", link).Replace("{2}", WebUtility.HtmlEncode(rep_name)).Replace("{3}", WebUtility.HtmlEncode(rep_email)).Replace("{title}", WebUtility.HtmlEncode(emailTitle));
            // An empty address skips sending without any error. A null address is not equal to ""
            // and is passed on to sendTo.
            if (email != "")
                amazonses.sendTo(email, rep_email, emailTitle, email_template, null, "");            

        }

        public void sendContractPaymentApproved(string CRMDriveSecret, string token, string AttachmentID, string emailTitle, string contactname, string email, string rep_name, string rep_email)
        {
            AmazonSES amazonses = new AmazonSES(rep_email, rep_name);

            string link = Utils.Config.getHostFullName() + "/contract/" + token;


            string email_template = VELNOZO.CRM.Services.ResourceEmailTemplate.ResourceManager.GetObject("email_contract_after_payment_approved").ToString();
            email_template = email_template.Replace("{0}", WebUtility.HtmlEncode(contactname)).Replace("{1}", link).Replace("{2}", WebUtility.HtmlEncode(rep_name)).Replace("{3}", WebUtility.HtmlEncode(rep_email)).Replace("{title}", WebUtility.HtmlEncode(emailTitle));
            if (email != "")
            {
                CRMDrive crmdrive = new Utils.CRMDrive(ConfigurationManager.AppSettings["CRMDriveUri"], CRMDriveSecret);

                // GetFile1 supplies the attachment bytes, which are wrapped in a MemoryStream and
                // handed to sendTo as the attachment.
                MemoryStream stream = new MemoryStream(crmdrive.GetFile1(AttachmentID));

                // Unlike the declined methods, this one passes the rep's address as the second
                // sendTo argument.
                amazonses.sendTo(email, rep_email, emailTitle, email_template, stream, "contract.pdf");
            }

        }

        public void sendContractDeclinedToClient(string CRMDriveSecret, string token, string AttachmentID, string emailTitle, string contactname, string email, string rep_name, string rep_email, string QuoteOrProposal, string companyname, string forReason, string atTime)
        {
            AmazonSES amazonses = new AmazonSES(rep_email, rep_name);

            string link = Utils.Config.getHostFullName() + "/contract/" + token;


            string email_template = VELNOZO.CRM.Services.ResourceEmailTemplate.ResourceManager.GetObject("email_contract_declined_to_client").ToString();
            // This template uses named placeholders such as {contactname} and {forReason} instead
            // of positional ones.
            email_template = email_template.Replace("{contactname}", WebUtility.HtmlEncode(contactname)).Replace("{QuoteOrProposal}", WebUtility.HtmlEncode(QuoteOrProposal)).Replace("{companyname}", WebUtility.HtmlEncode(companyname)).Replace("{forReason}", WebUtility.HtmlEncode(forReason)).Replace("{atTime}", WebUtility.HtmlEncode(atTime)).Replace("{rep_name}", WebUtility.HtmlEncode(rep_name)).Replace("{title}", WebUtility.HtmlEncode(emailTitle));
            if (email != "")
            {
                CRMDrive crmdrive = new Utils.CRMDrive(ConfigurationManager.AppSettings["CRMDriveUri"], CRMDriveSecret);

                MemoryStream stream = new MemoryStream(crmdrive.GetFile1(AttachmentID));

                // Sends to the client with an empty second argument, where the payment-approved
                // mail passes the rep's address.
                amazonses.sendTo(email, "", emailTitle, email_template, stream, "contract.pdf");
            }
        }

        public void sendContractDeclinedToRep(string CRMDriveSecret, string token, string AttachmentID, string emailTitle, string contactname, string email, string rep_name, string rep_email, string QuoteOrProposal, string companyname, string forReason, string atTime)
        {
            AmazonSES amazonses = new AmazonSES(rep_email, rep_name);

            
            string email_template = VELNOZO.CRM.Services.ResourceEmailTemplate.ResourceManager.GetObject("email_contract_declined_to_rep").ToString();
            string link = Utils.Config.getHostFullName() + "/contract/" + token;

            // {action_text} reads "Edit Quote" only when QuoteOrProposal is exactly "quote", case
            // included. Any other value, such as "Quote", gives "Edit Contract". {action_link}
            // points at the client contract page for the token.
            email_template = email_template.Replace("{contactname}", WebUtility.HtmlEncode(contactname)).Replace("{QuoteOrProposal}", WebUtility.HtmlEncode(QuoteOrProposal)).Replace("{companyname}", WebUtility.HtmlEncode(companyname)).Replace("{forReason}", WebUtility.HtmlEncode(forReason)).Replace("{atTime}", WebUtility.HtmlEncode(atTime)).Replace("{rep_name}", WebUtility.HtmlEncode(rep_name)).Replace("{title}", WebUtility.HtmlEncode(emailTitle)).Replace("{action_text}", "Edit " + (QuoteOrProposal == "quote" ? "Quote" : "Contract")).Replace("{action_link}", link);
            // The check is on rep_email because this message goes to the rep; the email parameter
            // plays no part in addressing it.
            if (rep_email != "")
            {
                CRMDrive crmdrive = new Utils.CRMDrive(ConfigurationManager.AppSettings["CRMDriveUri"], CRMDriveSecret);

                MemoryStream stream = new MemoryStream(crmdrive.GetFile1(AttachmentID));

                amazonses.sendTo(rep_email, "", emailTitle, email_template, stream, "contract.pdf");
            }
        }

        public void sendContractDeclinedToRepByManager(string email, string owner, string contractnum, string client, string reason, string attime, string title, int clientid,string fromemail)
        {
            AmazonSES amazonses = new AmazonSES(fromemail, owner);


            string email_template = VELNOZO.CRM.Services.ResourceEmailTemplate.ResourceManager.GetObject("email_contract_declinrd_to_rep_by_manager").ToString();
            
            // Builds a CRM web link from the CRMWebUri app setting. contractnum is URL-escaped,
            // and a null becomes empty. The ampersand is written as &amp; because the link goes
            // into the HTML unencoded. For clientid 42 and contract "A 1", the path is
            // /#!/clients/42/quote?contractId=A%201&amp;contract=true.
            string link = ConfigurationManager.AppSettings["CRMWebUri"] + "/#!/clients/"+clientid+"/quote?contractId="+Uri.EscapeDataString(contractnum ?? "")+"&amp;contract=true";

            // Here the contract number fills {QuoteOrProposal} and the reason fills {Reason}.
            email_template = email_template.Replace("{QuoteOrProposal}", WebUtility.HtmlEncode(contractnum)).Replace("{companyname}", WebUtility.HtmlEncode(client)).Replace("{atTime}", WebUtility.HtmlEncode(attime)).Replace("{Reason}", WebUtility.HtmlEncode(reason)).Replace("{action_link}", link).Replace("{action_text}","View Proposal").Replace("{title}",WebUtility.HtmlEncode(title));
            // Any exception from sendTo is swallowed, so the caller never learns whether the mail
            // went out. This method also has no empty-address check.
            try
            {
                amazonses.sendTo(email, "", title, email_template, null, "");
            }
            catch { }
            
        }

    }
}
