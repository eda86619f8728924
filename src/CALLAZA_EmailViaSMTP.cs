/*
 * Builds one e-mail from values stored through write-only properties and sends it to an SMTP
 * server with SmtpClient. Callers set the sender, recipient, subject, body, an optional attachment
 * path, the host, the port and the credential options, then call CALLAZA_m_SendEmail. That method
 * reads the fields only at that moment, so every property must be set before the call. Any failure
 * comes back as text in its out parameter instead of as an exception.
 */
#region Using directives

using System;
using System.Net;
using System.Net.Mail;

#endregion


namespace CALLAZA.AUTOMOBILY
{
    public class CALLAZA_EmailViaSMTP
    {
        #region Deklarácie premenných
        private bool callaza_i_bHtml;
        private bool callaza_i_bEnableSsl;

        private string callaza_i_sFrom = "";
        private string callaza_i_sTo = "";
        private string callaza_i_sSubject = "";
        private string callaza_i_sBody = "";
        private string callaza_i_sAttachmentFile = "";
        private string callaza_i_sHost = "";
        /// <summary>
        /// Ports 25 and 0 both leave the client's own port setting in place; see the check in the
        /// send method.
        /// </summary>
        private int callaza_i_iPort = 25;
        /// <summary>
        /// While default credentials are on, the user, password and domain are ignored when
        /// sending.
        /// </summary>
        private bool callaza_i_bUseDefaultCredentials = true;
        private string callaza_i_sUser = "";
        private string callaza_i_sPassword = "";
        private string callaza_i_sDomain = "";
        #endregion


        #region Konstruktor a iné
        public CALLAZA_EmailViaSMTP()
        {
        }
        #endregion


        #region Set metódy
        public string CALLAZA_p_From
        {
            set
            {
                callaza_i_sFrom = value;
            }
        }


        public string CALLAZA_p_To
        {
            set
            {
                callaza_i_sTo = value;
            }
        }


        public string CALLAZA_p_Subject
        {
            set
            {
                callaza_i_sSubject = value;
            }
        }


        public string CALLAZA_p_Body
        {
            set
            {
                callaza_i_sBody = value;
            }
        }


        public bool CALLAZA_p_Html
        {
            set
            {
                callaza_i_bHtml = value;
            }
        }


        public string CALLAZA_p_AttachmentFile
        {
            set
            {
                callaza_i_sAttachmentFile = value;
            }
        }


        public string CALLAZA_p_Host
        {
            set
            {
                callaza_i_sHost = value;
            }
        }


        public int CALLAZA_p_Port
        {
            set
            {
                callaza_i_iPort = value;
            }
        }


        public bool CALLAZA_p_EnableSsl
        {
            set
            {
                callaza_i_bEnableSsl = value;
            }
        }


        public bool CALLAZA_p_UseDefaultCredentials
        {
            set
            {
                callaza_i_bUseDefaultCredentials = value;
            }
        }


        public string CALLAZA_p_User
        {
            set
            {
                callaza_i_sUser = value;
            }
        }


        public string CALLAZA_p_Password
        {
            set
            {
                callaza_i_sPassword = value;
            }
        }


        public string CALLAZA_p_Domain
        {
            set
            {
                callaza_i_sDomain = value;
            }
        }
        #endregion


        //callaza_a_sErrMsg	Error description.	out string	
        public void CALLAZA_m_SendEmail(out string callaza_a_sErrMsg)
        {
            // An empty string on return means the message was handed to the server. Otherwise it
            // holds the message of the exception that stopped the send, because every exception
            // below is caught.
            callaza_a_sErrMsg = "";

            MailMessage masg = new MailMessage();
            Attachment data = null;
            SmtpClient smtp = new SmtpClient();
            NetworkCredential smtp_cred = null;

            try
            {
                //masg
                if (!string.IsNullOrEmpty(callaza_i_sAttachmentFile))
                {
                    // An empty or null path sends no attachment. A path that cannot be opened
                    // throws here and ends up as the error text.
                    data = new Attachment(callaza_i_sAttachmentFile);
                }

                // MailAddress throws FormatException on an empty or malformed address, so leaving
                // From or To unset produces error text rather than a send. To must hold exactly
                // one address.
                masg.From = new MailAddress(callaza_i_sFrom);
                masg.To.Add(new MailAddress(callaza_i_sTo));//TO

                masg.Subject = callaza_i_sSubject;
                masg.Body = callaza_i_sBody;
                masg.IsBodyHtml = callaza_i_bHtml;

                if (data != null)
                {
                    masg.Attachments.Add(data);
                }


                //smtp
                smtp.Dispose();
                smtp = new SmtpClient(callaza_i_sHost);

                // Only a port other than 0 and 25 is applied. For example, 587 is set, while 25
                // keeps the SmtpClient default.
                if (callaza_i_iPort != 0 && callaza_i_iPort != 25)
                {
                    smtp.Port = callaza_i_iPort;
                }

                smtp.EnableSsl = callaza_i_bEnableSsl;
                smtp.UseDefaultCredentials = callaza_i_bUseDefaultCredentials;

                // Explicit credentials are built only when default credentials are off. The domain
                // is passed only when it is non-empty.
                if (!callaza_i_bUseDefaultCredentials)
                {
                    if (!string.IsNullOrEmpty(callaza_i_sDomain))
                    {
                        smtp_cred = new NetworkCredential(callaza_i_sUser, callaza_i_sPassword, callaza_i_sDomain);
                    }
                    else
                    {
                        smtp_cred = new NetworkCredential(callaza_i_sUser, callaza_i_sPassword);
                    }

                    smtp.Credentials = smtp_cred;
                }

                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.Send(masg);
            }
            catch (Exception exc)
            {
                callaza_a_sErrMsg = exc.Message;
            }
            finally
            {
                masg.Dispose();
                // The attachment is disposed separately, because an exception before it is added
                // to the message leaves it outside the disposed message.
                if (data != null)
                {
                    data.Dispose();
                }
                smtp.Dispose();
                smtp = null;
                smtp_cred = null;
            }
        }
    }
}
