/*
 * Collects recipients and attachments in two lists, then SendMailPopup copies them into unmanaged
 * arrays, passes those with the subject and body to MAPISendMail, and frees the arrays once the
 * call returns or throws. The three nested classes give the marshaller the sequential, ANSI layout
 * that the Simple MAPI structures have. The lists are not cleared after sending, so reusing an
 * instance sends the earlier recipients and attachments again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace PEOfficeAddIn.Util.Mail
{
    /// <summary>
    /// Sends a message through Simple MAPI (MAPISendMail), which lets the user's mail program
    /// show it before it is sent.
    /// </summary>
    class MAPI
    {
        /// <summary>
        /// SendMailPopup ORs the first two flags together, 0x1 | 0x8 = 0x9, asking for both the
        /// logon prompt and the message dialog.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;
        private const int MAPI_TO = 1;

        private readonly List<MapiRecipDesc> _recipients = new List<MapiRecipDesc>();
        private readonly List<MapiFileDesc> _attachments = new List<MapiFileDesc>();

        [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        public void AddRecipientTo(string email)
        {
            // Only the name is set; address stays null.
            _recipients.Add(new MapiRecipDesc { recipClass = MAPI_TO, name = email });
        }

        public void AddAttachment(string fileName)
        {
            // The shown name is just the file part, so C:\out\a.pdf becomes a.pdf, while path is
            // the full name that gets read.
            _attachments.Add(new MapiFileDesc { position = -1, path = fileName, name = Path.GetFileName(fileName) });
        }

        /// <summary>
        /// Shows the message in the mail program, logging on if needed; returns the MAPI code,
        /// 0 on success.
        /// </summary>
        public int SendMailPopup(IntPtr hwnd, string subject, string body)
        {
            var message = new MapiMessage { subject = subject, noteText = body };
            // The out argument writes the count straight into the message field, so the pointer
            // and its count always match.
            message.recips = ToArray(_recipients, out message.recipCount);
            message.files = ToArray(_attachments, out message.fileCount);
            try
            {
                // No session is passed, which is why the logon prompt flag is set.
                return MAPISendMail(IntPtr.Zero, hwnd, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                // This runs even if the call throws, for example when mapi32.dll cannot be loaded.
                Free<MapiRecipDesc>(message.recips, message.recipCount);
                Free<MapiFileDesc>(message.files, message.fileCount);
            }
        }

        #region Marshalling

        /// <summary>
        /// Copies the items into one unmanaged block, as Simple MAPI takes its arrays.
        /// </summary>
        private static IntPtr ToArray<T>(List<T> items, out int count)
        {
            count = items.Count;
            if (count == 0)
            {
                // An empty list becomes a null pointer with a count of 0, and Free skips it.
                return IntPtr.Zero;
            }
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * count);
            for (int i = 0; i < count; i++)
            {
                // Item i goes at block + i * size, so three items fill 3 * size bytes and the
                // third starts at 2 * size. false is used because the fresh block holds no old
                // structures to free.
                Marshal.StructureToPtr(items[i], block + i * size, false);
            }
            return block;
        }

        private static void Free<T>(IntPtr block, int count)
        {
            if (block == IntPtr.Zero)
            {
                return;
            }
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < count; i++)
            {
                // Releases the ANSI strings that StructureToPtr allocated for each element before
                // the block itself is freed.
                Marshal.DestroyStructure(block + i * size, typeof(T));
            }
            Marshal.FreeHGlobal(block);
        }

        /// <summary>
        /// The field order must stay as it is, because the native side reads the fields by
        /// position. Because this is a class, it is passed to MAPISendMail as a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        #endregion
    }
}
