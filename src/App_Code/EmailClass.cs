/*
 * Sends one email through an SMTP host named in the appSettings section, either as HTML or as
 * plain text over SSL. Each method builds a message, sends it synchronously, disposes the message
 * and client in finally, and returns true on success or false when an SmtpException is thrown.
 */
using System.Net;
using System.Net.Mail;
using System.Configuration;

 
public class Mail
{
	public Mail()
	{
	}// end -- Mail()
   /*****************************************************************************
      Sends an HTML email as a blind copy to the given address
   */
	public bool SendEmail(string strEmailBody, string strToAddress, string strSubject)
   {
		string strFromAddress = string.Empty;
		string strSMTPClient = string.Empty;
		string strBody = string.Empty;

      SmtpClient smtp = null;
      MailAddress toAddress;
      MailMessage message = null;
      MailAddress fromAddress;

      // Credentials use the smtpUser and smtpPass settings; SendEmailByGmail logs in with
      // smtpEmail as the user name instead.
      NetworkCredential myCreds = 
         new NetworkCredential(ConfigurationManager.AppSettings["smtpUser"],
                               ConfigurationManager.AppSettings["smtpPass"]);

    try
    {
        message = new MailMessage();

        strSMTPClient = ConfigurationManager.AppSettings["smtp"];
        strFromAddress = ConfigurationManager.AppSettings["smtpEmail"];

        fromAddress = new MailAddress(strFromAddress,"Harbor Reservations");

        message.IsBodyHtml = true;
        message.From = fromAddress;
        smtp = new SmtpClient(strSMTPClient);

        // The HTML goes only into an alternate view with a text/html media type, and Body stays
        // empty, so mail clients show this view.
        AlternateView EmailHTMLBody = AlternateView.CreateAlternateViewFromString(strEmailBody,null,"text/html");
		  message.AlternateViews.Add(EmailHTMLBody);
		  toAddress = new MailAddress(strToAddress);
        // The single recipient goes in Bcc, so To is left empty.
        message.Bcc.Add(toAddress);

        message.Subject = strSubject;
        smtp.Credentials = myCreds;

        if (message != null)
        {
            smtp.Send(message);
        }
        
        return true;
    }
     catch(SmtpException)
     {
        // Only SmtpException becomes false; other exceptions, such as a FormatException from
        // MailAddress on a malformed address, still propagate after finally runs.
        return false;
     }
     finally
     {
		  strFromAddress = null;
		  strSMTPClient = null;
        toAddress = null;
        fromAddress = null;        
     	message.Dispose();
     	// smtp is created after the from address is built, so it is null if an earlier step threw;
     	// that is why it is checked before disposing.
     	if (smtp != null) smtp.Dispose();
     	strSubject = null;        
     }

   }// end Send Email Method
   
   /*****************************************************************************
      Sends a plain email over SSL on port 587
   */
   public bool SendEmailByGmail(string strEmailBody, string strToAddress, string strSubject)
   {
		MailMessage Message = new MailMessage();
		Message.From = new System.Net.Mail.MailAddress(ConfigurationManager.AppSettings["smtpEmail"], "Harbor Reservations");
		Message.To.Add(strToAddress);
		Message.Subject = strSubject;
		// IsBodyHtml keeps its default of false, so this body is sent as plain text.
		Message.Body = strEmailBody;

		SmtpClient Smtp = new SmtpClient(ConfigurationManager.AppSettings["smtp"]);
		// The port and SSL are fixed here; only the host comes from configuration.
		Smtp.Port = 587; // this port for gmail users 

		Smtp.Credentials = new System.Net.NetworkCredential(ConfigurationManager.AppSettings["smtpEmail"], ConfigurationManager.AppSettings["smtpPass"]);
			Smtp.EnableSsl = true;
		try
		{
			Smtp.Send(Message);
			return true;
		}
		catch(SmtpException )
		{
			return false;
		}
		finally
		{
			Message.Dispose();
			Smtp.Dispose();
		}
	}// end -- SendEmailByGmail
}// end -- Mail
