using Microsoft.Win32;
using System;
using System.Diagnostics;


namespace PEOfficeAddIn.Util.Mail
{
    /// <summary>
    /// Mails a file through MAPI and falls back to Outlook or the mailto handler.
    /// </summary>
    class Mail
    {
        /// <summary>
        /// 调用MAPI发送邮件
        /// </summary>
        /// <param name="file"></param>
        public static void Send(string file)
        {
            // A missing or empty file path is ignored with no message to the user.
            if (!string.IsNullOrEmpty(file) && System.IO.File.Exists(file))
            {
                SendEmail(IntPtr.Zero, "", "", "", file);
            }
        }

        #region Send Email
        public static int SendEmail(
            IntPtr formHandle,
            string recipient,
            string subject,
            string mailBody,
            string fileName)
        {
            // Nulls become "" so later checks only need to test for empty.
            recipient = recipient ?? "";
            subject = subject ?? "";
            mailBody = mailBody ?? "";
            fileName = fileName ?? "";


            MAPI mapi = new MAPI();

            if (!string.IsNullOrEmpty(recipient)) 
                mapi.AddRecipientTo(recipient);

            if (!string.IsNullOrEmpty(fileName)) 
                mapi.AddAttachment(fileName);

            int nError = mapi.SendMailPopup(formHandle,subject, mailBody);
            // Status 2 triggers the Outlook or mailto fallback. If that process starts, 0 is
            // returned in place of 2.
            if (nError == 2) // User abort
            {
                //here,we used outlook to sendemail
                bool bSuccess = SendEmailByOutlookOrMailto(recipient, subject, mailBody, fileName);
                if (bSuccess)
                {
                    nError = 0;
                }
            }
            return nError;
        }

        /// <summary>
        /// Send E-mail by Outlook or Mailto
        /// outlook first,third time-consuming
        /// mailto scond
        /// mapi fastest
        /// </summary>
        /// <param name="recipient"></param>
        /// <param name="subject"></param>
        /// <param name="mailBody"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static bool SendEmailByOutlookOrMailto(
            string recipient,
            string subject,
            string mailBody,
            string fileName
            )
        {
            try
            {
                //first is outlook, but there's cost more time for this method
                var emailAppPath = GetOutlookPath();
                // Outlook is preferred, and the mailto handler is used only when no Outlook path
                // is found.
                emailAppPath = string.IsNullOrEmpty(emailAppPath)?GetMailtoPath():emailAppPath;

                if (string.IsNullOrEmpty(emailAppPath))
                {
                    return false;
                }

                //if outlook.exe send a common email with attatchment,seems more perfect! 
                var outLookCommand = emailAppPath.ToLower().Contains(@"outlook.exe") ? "-c IPM.Note " : "";
                recipient = (string.IsNullOrEmpty(recipient)) ? "" : " /m " + recipient;
                subject = (string.IsNullOrEmpty(subject)) ? "" : "&subject=" + subject;
                mailBody = (string.IsNullOrEmpty(mailBody)) ? "" : "&body=" + mailBody;
                fileName = (string.IsNullOrEmpty(fileName)) ? "" : " /a \"" + fileName + "\"";

                var cmd = String.Format("{0} {1}{2}{3} {4}", outLookCommand, recipient,subject, mailBody, fileName);
                // True means the process was started. It does not mean the mail was sent.
                System.Diagnostics.Process.Start(emailAppPath, cmd);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static string GetOutlookPath()
        {
            try
            {
                var regClsidKey = @"Outlook.Application\CLSID";
                var regOuttookKey = @"CLSID\{0}\LocalServer32";
                var reg = Registry.ClassesRoot;

                //fisrt get the clsid
                var outlookreg = reg.OpenSubKey(regClsidKey);
                // The default value here holds Outlook's class id, which is used to find its
                // LocalServer32 entry.
                if (outlookreg == null || outlookreg.GetValue("") == null || string.IsNullOrEmpty(outlookreg.GetValue("").ToString()))
                {
                    return "";
                }

                //seconds ,get the outlook path
                var outlookRegKey = String.Format(regOuttookKey, outlookreg.GetValue(""));
                outlookreg = reg.OpenSubKey(outlookRegKey);
                return outlookreg != null && outlookreg.GetValue("") != null ? outlookreg.GetValue("").ToString() : "";
            }
            catch
            {
                //if open outlook error,then return ""
                return "";
            }
        }

        private static string GetMailtoPath()
        {
            try
            {
                var regMailtoKey = @"mailto\shell\open\command"; //system registry for mailto email client
                var reg = Registry.ClassesRoot;
                var mailtoReg = reg.OpenSubKey(regMailtoKey);
                if (mailtoReg == null)
                {
                    return "";
                }
                var value = mailtoReg.GetValue("");
                mailtoReg.Close();
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    // Keeps the quoted program, or else the text before the first space, so
                    // "C:\Mail Client\m.exe" %1 gives C:\Mail Client\m.exe.
                    var command = value.ToString();
                    return command.StartsWith("\"") ? command.Substring(1).Split('"')[0] : command.Split(' ')[0].Replace("\"", "");
                }
                return "";
            }
            catch
            {
                //if open mailto client error,then return ""
                return "";
            }
        }

        #endregion
    }
}
