/*
 * Collects string constants in two nested static classes: the names of remote procedures and the
 * parameter names passed to them, and the text shown to users or placed in DIRECT emails. Every
 * member is const, so its value is compiled into any code that reads it.
 */
using System;

namespace BEHDirectService
{
    public static class Constants
    {
        /// <summary>
        /// Each value must match the remote name exactly, including spacing and punctuation such as
        /// the trailing question mark on the SSL parameter.
        /// </summary>
        public static class RpcCalls
        {
            public const String XPAR_GET_PARAMETER = "CIAVMRPC GETPAR";
            public const String BEHOCCD_DIRECT_EMAIL_ADDRESS_PARAM = "BEHOCCD DIRECT EMAIL ADDRESS";
            public const String BEHOCCD_DIRECT_PORT_PARAM = "BEHOCCD DIRECT PORT";
            public const String BEHOCCD_DIRECT_USE_SSL = "BEHOCCD DIRECT USE SSL?";
            public const String USER_INFO = "BEHOUSCX USERINFO";
            /// <summary>
            /// This has the same value as XPAR_GET_PARAMETER, so the endpoint is read through that
            /// parameter call, with WEB_SERVICE_END_POINT_PARAM below naming which parameter to
            /// fetch.
            /// </summary>
            public const String WEB_SERVICE_END_POINT = "CIAVMRPC GETPAR";
            public const String WEB_SERVICE_END_POINT_PARAM = "BEHOCCD URL";
        }
        public static class UserMessages
        {
            public const String SELECT_PATIENT = "Please select a patient.";

            public const String ATTACHMENT_EXCEEDSSIZELIMIT = "An attachment exceeds the size limit!";

            public const String ATTACHMENT_TOTALSIZETOLARGE = "The size of the email attachments exceeds the limit!";

            public const String DIRECT_SERVICE = "DIRECT E-mail Service";
            public const String DIRECT_MESSAGE = "DIRECT Message";

            public const String DIRECT_EMAIL_DOWN = "Unable to Connect to the Direct Email Service";
            /// <summary>
            /// The embedded \n characters break this text into separate lines, with a blank line
            /// between the two parts, when it is shown.
            /// </summary>
            public const String DIRECT_SERVERNORESPONDING = "An attempt to contact the Direct Email server has been unsuccessful\nand the request has timed out.  Please try again.\n\nIf the problem persists, please contact your IT department.";
            public const String DIRECT_COMMUNICATIONPROBLEM = "Communication Problem";

            public const String UNABLE_TO_CONNECT_TO_VISTA_IMAGING = "Unable to Connect and Store to VistA Imaging";
            public const String MESSAGE_SENT_CANCELLED = "Message send canceled.";
            /// <summary>
            /// Ends with a colon and a space so that error detail can be appended directly.
            /// </summary>
            public const String ERROR_SENDING_MESSAGE = "Error sending message: ";
            public const String MESSAGE_SENT = "Your DIRECT email has been sent.";
            public const String TOC_EMAIL_SUBJECT = "Transition of Care for Patient Referral";
            public const String PT_EMAIL_SUBJECT = "An Important Message from you HealthCare Team";
            /// <summary>
            /// Eight leading CRLF pairs push the notice well below the message body, and a line of
            /// asterisks follows as a separator.
            /// </summary>
            public const String CONFIDENTIALITY_BLURB =
                "\r\n\r\n\r\n\r\n\r\n\r\n\r\n\r\n" +
                "   *************************************************************************\r\n" +
                "This e-mail, and any attachments thereto, is intended only for use by the addresses(s) named herein and may contain privileged and/or confidential information. If you are not the intended recipient of this e-mail, any dissemination, distribution or copying of this e-mail, and any attachements thereto, is strictly prohibited.\r\n" +
                "\r\n" +
                " If you have received this e-mail in error, please immediately notify the sender by e-mail or telephone and permanently delete all copies of this e-mail and any attachments.\r\n" +
                "\r\n";
        }

    }

}
