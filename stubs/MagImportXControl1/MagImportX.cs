// STAND-IN: the imaging import control MagImportXControl1 (MagImportXClass), a device-side host
// library. VistaInit logs in with the given server, port and codes; ImageAdd takes a file;
// SaveDirect files the added files with the index fields set, as records kept in Stored (read by
// runs and tests, printed as "IMAGE ..." lines), and deletes the client file when DeleteFlag is set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HostStandIn;

namespace MagImportXControl1
{
    /// <summary>The control's event source interface (020's event provider serves it).</summary>
    public interface IMagImportXEvents_Event { }

    internal sealed partial class IMagImportXEvents_EventProvider
    {
        /// <summary>Lets go of the source's connection point (020's file holds the rest of this class).</summary>
        public void Finalize()
        {
            m_ConnectionPoint = null;
            m_aEventSinkHelpers = null;
        }
    }

    /// <summary>One document filed in the imaging store: its index fields and its text.</summary>
    public class StoredImage
    {
        public string DFN, TrkID, IndexType, IndexOrigin, AcqSite, AcqLocation, AcqDev, ExcpHandler, FileName, Content;
    }

    public class MagImportXClass
    {
        /// <summary>Every document filed, in order.</summary>
        public static readonly List<StoredImage> Stored = new List<StoredImage>();

        private readonly List<string> added = new List<string>();
        private bool loggedIn;

        public string DFN { get; set; }
        public string ExcpHandler { get; set; }
        public string IndexType { get; set; }
        public string AcqLocation { get; set; }
        public string TrkID { get; set; }
        public string AcqSite { get; set; }
        public string AcqDev { get; set; }
        public string IndexOrigin { get; set; }
        public bool DeleteFlag { get; set; }

        /// <summary>Logs in to the imaging server; on failure FilePath holds the reason.</summary>
        public void VistaInit(ref bool LoggedIn, ref string FilePath, ref string Server, ref string Port, string Access, string Verify)
        {
            loggedIn = !string.IsNullOrEmpty(Server) && !string.IsNullOrEmpty(Port) && !string.IsNullOrEmpty(Access) && !string.IsNullOrEmpty(Verify);
            LoggedIn = loggedIn;
            if (!loggedIn) FilePath = "Not logged in to the imaging server.";
            if (RpcServer.Log != null) RpcServer.Log.WriteLine("IMAGE VistaInit " + Server + ":" + Port + " " + (loggedIn ? "logged in" : "refused"));
        }

        /// <summary>Takes a file to file with the next SaveDirect.</summary>
        public void ImageAdd(string FileName)
        {
            if (!File.Exists(FileName)) throw new FileNotFoundException("Image file not found.", FileName);
            added.Add(FileName);
        }

        /// <summary>Files the added files under the index fields set; Stored is true when any was filed.</summary>
        public void SaveDirect(ref bool Stored, ref object Args)
        {
            Stored = loggedIn && added.Count > 0 && !string.IsNullOrEmpty(DFN);
            if (!Stored) return;
            foreach (string file in added)
            {
                var image = new StoredImage
                {
                    DFN = DFN, TrkID = TrkID, IndexType = IndexType, IndexOrigin = IndexOrigin, AcqSite = AcqSite,
                    AcqLocation = AcqLocation, AcqDev = AcqDev, ExcpHandler = ExcpHandler, FileName = file, Content = File.ReadAllText(file)
                };
                MagImportXClass.Stored.Add(image);
                if (DeleteFlag) File.Delete(file);
                if (RpcServer.Log != null) RpcServer.Log.WriteLine("IMAGE SaveDirect DFN=" + DFN + " TrkID=" + TrkID + " IndexType=" + IndexType + " " + image.Content.Length + " characters");
            }
            added.Clear();
        }

        /// <summary>Answers "1" in the description when a photo is filed for the patient, else "0".</summary>
        public void GetPatientHasPhoto(string Dfn, ref stdole.EXCEPINFO Error)
        {
            Error.bstrDescription = Stored.Any(s => s.DFN == Dfn && (s.IndexType ?? "").StartsWith("PHOTO")) ? "1" : "0";
        }

        /// <summary>The origins of the filed documents, "^"-separated, in the description.</summary>
        public void GetOriginList(ref stdole.EXCEPINFO Error)
        {
            Error.bstrDescription = string.Join("^", Stored.Select(s => s.IndexOrigin).Distinct());
        }
    }
}
