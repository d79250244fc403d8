/*
 * Keeps template dialog field entries in a list, finds them by ID, creates missing ones on
 * request, and hands out numbered field IDs in sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NORVOTRO.Util;

namespace NORVOTRO.Templates
{
    //*****************************************************
    //
    // Template dialog fields container object.
    //
    //*****************************************************
    public class TemplateDialogEntries : List<TemplateDialogEntry>
    {
        private List<TemplateDialogEntry> FEntries { get; set; }
        private int FNextFieldID { get; set; }

        public TemplateDialogEntries()
        {
            FEntries = new List<TemplateDialogEntry>();
        }

        /// <summary>
        /// Searches the entries held in this list itself and returns the first with a matching FID;
        /// an empty ID or no match gives null.
        /// </summary>
        public TemplateDialogEntry Find(string anID)
        {
            if (anID != "")
            {
                return this.Where(entry => entry.FID == anID).FirstOrDefault();
            }
            return null;
        }

        public TemplateDialogEntry GetDialogEntry(Control aParent, string anID, string aText)
        {
            TemplateDialogEntry result = Find(anID);
            // A new entry adds itself to TemplateField.UDlgEntries in its constructor, so a second
            // call with the same ID finds it.
            if (result == null && anID != "")
            {
                result = new TemplateDialogEntry(aParent, anID, aText.Trim().ToList());
            }
            return result;
        }

        /// <summary>
        /// The counter is raised before use, so the first call returns "`00001" and the tenth
        /// "`00010". The number is left-padded to five digits and prefixed with a backtick.
        /// </summary>
        public string GetNewFieldID()
        {
            int num = FNextFieldID;
            FNextFieldID = num + 1;
            num = FNextFieldID;
            string msg = num.ToString();
            string fmt = new string('0', 4);
            return "`" + (fmt + msg).Substring(msg.Length - 1, 5);
        }
    }
}
