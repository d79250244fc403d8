/*
 * Wraps the server's pick list remote procedures in static methods that a UI can bind to. Each
 * method joins its arguments into a caret-delimited string, makes one call through the shared RPC
 * client, and parses caret-delimited replies into records, string pairs or an OperationResult.
 * Loads return ObservableCollections sorted for display, while writes and deletes pass the reply
 * to GetOperationResult, where a leading minus marks failure. Every method that calls the server
 * catches any exception, shows it in a message box and returns null, an empty list or the "-1"
 * result, so callers test the return value instead of catching. The static constructor creates one
 * instance that registers with the session and clears the three caches on REFRESH.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using NORVOTRO.Interface.Rpc;
using NORVOTRO.Util;
using SELNONEX;
using CSS_User;
using FENLEVEL.VC.Common;

// ReSharper disable CompareOfFloatsByEqualityOperator

namespace NORVOTRO.Model.Repository
{
    public class PickListRepos : ICSS_SessionEvents
    {
        /// <summary>
        /// Shared by every method; created once in the static constructor before the instance
        /// registers with the session.
        /// </summary>
        private static readonly IRpcClient RPCClient;
        /// <summary>
        /// The three caches are only cleared in this class, by ClearCache on an explicit request or
        /// a REFRESH event.
        /// </summary>
        private static readonly Cache<string, IList<string>> PickLists2;
        private static readonly Cache<int, IList<string>> PickLists;
        private static readonly Cache<string, IList<string>> PickListItems;
        /// <summary>
        /// Re-evaluated on each access, so every use asks VCInit again rather than holding a
        /// session reference.
        /// </summary>
        private static ICSS_Session Session => VCInit.VCSession();

        /// <summary>
        /// The current user; SavePickList sends its Handle as the fifth piece of a saved pick list.
        /// </summary>
        private static ICSS_User Provider => VCInit.VCUser();

        public static bool HasCACKey { get; set; }

        /// <summary>
        /// Runs once, on first use of the class. The caches and client must exist before the
        /// instance is built, and the instance constructor reads Session, so a failure there
        /// surfaces as a TypeInitializationException on whatever member was touched first.
        /// </summary>
        static PickListRepos()
        {
            PickLists2 = new Cache<string, IList<string>>(20);
            PickLists = new Cache<int, IList<string>>(20);
            PickListItems = new Cache<string, IList<string>>(50);
            RPCClient = new NORVOTRO.VueCentric.Rpc.RpcClient();
            // The one instance: the session holds it and hands it REFRESH.
            new PickListRepos();
        }

        /// <summary>
        /// Private and called only from the static constructor. Registering first and then
        /// subscribing lets the session route REFRESH to EventCallback below.
        /// </summary>
        private PickListRepos()
        {
            Session.RegisterObject(this);
            Session.EventSubscribe("REFRESH", this);
        }

        /// <summary>
        /// Unsubscribes REFRESH only if the garbage collector ever finalizes this instance.
        /// </summary>
        ~PickListRepos()
        {
            Session.EventUnsubscribe("REFRESH", this);
        }

        #region PUBLIC MEMBERS
        

        /// <summary>
        /// Called from LoadPickLists when clearCache is true and from EventCallback on REFRESH.
        /// </summary>
        private static void ClearCache()
        {
            PickLists2.Clear();
            PickLists.Clear();
            PickListItems.Clear();
        }

        /// <summary>
        /// Joins the pieces with carets, so empty strings become adjacent delimiters: Params("5",
        /// "", "1") gives "5^^1". Each argument's position is its piece number on the server side.
        /// </summary>
        private static string Params(params string[] rowData)
        {
            return string.Join("^", rowData);
        }

        /// <summary>
        /// Returns null on an empty reply or any error, otherwise the records sorted by name with
        /// any default pick list moved to the top. Each reply line holds sixteen caret pieces: six
        /// name and IEN pairs, then subfile, PIP, POV and default flags.
        /// </summary>
        public static ObservableCollection<PickListRecord> LoadPickLists(int locIEN, int prvIEN, int mgrIEN, bool showAll, int prefFileNum = 0, bool clearCache = false)
        {
            try
            {
                if (clearCache)
                {
                    ClearCache();
                }

                // A zero IEN is sent as an empty piece. For example, locIEN 12, prvIEN 0, mgrIEN
                // 7, showAll true and prefFileNum 0 give "12^^7^1^".
                string data = Params((locIEN == 0 ? "" : locIEN.ToString()),
                    (prvIEN == 0 ? "" : prvIEN.ToString()),
                    (mgrIEN == 0 ? "" : mgrIEN.ToString()),
                    showAll ? "1" : "0",
                    (prefFileNum == 0 ? "" : prefFileNum.ToString()));


                // The leading caret leaves the first piece empty, so the example call sends
                // "^12^^7^1^".
                var list = PickListRepos.RPCClient.CallList("BGOSNOPR GETCATS", "^" + data);

            var result = new ObservableCollection<PickListRecord>();

            foreach (var item in list)
            {
                var record = new PickListRecord
                {
                    Record = { Str = item.Piece("^", 1), SIEN = item.Piece("^", 2) },
                    HospitalLocation = { Str = item.Piece("^", 3), SIEN = item.Piece("^", 4) },
                    ClinicStop = { Str = item.Piece("^", 5), SIEN = item.Piece("^", 6) },
                    Provider = { Str = item.Piece("^", 7), SIEN = item.Piece("^", 8) },
                    Owner = { Str = item.Piece("^", 9), SIEN = item.Piece("^", 10) },
                    ProviderClass = { Str = item.Piece("^", 11), SIEN = item.Piece("^", 12) },
                    SNOMEDSubfile = item.Piece("^", 13),
                    PIP = item.Piece("^", 14) == "1",
                    CanUseAsPOV = item.Piece("^", 15) == "Y",
                    IsDefault = (item.Piece("^", 16) == "1")
                };

                result.Add(record);
            }

            // An empty reply returns null, not an empty collection, so callers must test for null.
            if (result.Count == 0)
            {
                return null;
            }

            // Only the first line in server order is checked. Its name gets the " *" marker that
            // SavePickList later detects and strips.
            if (result[0].IsDefault)
            {
                result[0].Record.Str = result[0].Record.Str + " *";
            }

            // Index records the position in name order. Because the default is then moved, Index
            // no longer matches its place in the collection.
            var sorted = new ObservableCollection<PickListRecord>();
            int idx = 0;
            // OrderBy is stable and compares with the current culture, so equal names keep their
            // server order.
            foreach (var item in result.OrderBy(item => item.Record.Str))
            {
                item.Index = idx++;
                sorted.Add(item);
                if (item.IsDefault)
                {
                    // Moves the item just added, since Index equals its position at that moment.
                    // With names A, B (default) and C the steps are A, then A B, then B A, then B
                    // A C. With several defaults, the last one in name order ends up first.
                    sorted.Move(item.Index, 0);
                }
            }

            return sorted;
        }
            catch(Exception e)
    {
                // Reports the error and falls through to return null.
                System.Windows.MessageBox.Show("LoadPickLists error " + e.Message, "LoadPickLists Error");
    }

            return null;
        }

        /// <summary>
        /// Same parsing, marking and sorting as the overload above, but only the manager piece is
        /// filled. The showAll piece is sent empty rather than "0": mgrIen 7 sends "^^^7^^".
        /// </summary>
        public static ObservableCollection<PickListRecord> LoadPickLists(int mgrIen)
        {
            try
            {
                var list = RPCClient.CallList("BGOSNOPR GETCATS", "^^^" + (mgrIen == 0 ? "" : mgrIen.ToString()) + "^^");

            var result = new ObservableCollection<PickListRecord>();

            foreach (var item in list)
            {
                var record = new PickListRecord
                {
                    Record = { Str = item.Piece("^", 1), SIEN = item.Piece("^", 2) },
                    HospitalLocation = { Str = item.Piece("^", 3), SIEN = item.Piece("^", 4) },
                    ClinicStop = { Str = item.Piece("^", 5), SIEN = item.Piece("^", 6) },
                    Provider = { Str = item.Piece("^", 7), SIEN = item.Piece("^", 8) },
                    Owner = { Str = item.Piece("^", 9), SIEN = item.Piece("^", 10) },
                    ProviderClass = { Str = item.Piece("^", 11), SIEN = item.Piece("^", 12) },
                    SNOMEDSubfile = item.Piece("^", 13),
                    PIP = item.Piece("^", 14) == "1",
                    CanUseAsPOV = item.Piece("^",15) == "Y",
                    IsDefault = (item.Piece("^", 16) == "1")
                };

                result.Add(record);
            }

            if (result.Count == 0)
            {
                return null;
            }

            if (result[0].IsDefault)
            {
                result[0].Record.Str = result[0].Record.Str + " *";
            }

            var sorted = new ObservableCollection<PickListRecord>();
            int idx = 0;
            foreach (var item in result.OrderBy(item => item.Record.Str))
            {
                item.Index = idx++;
                sorted.Add(item);
                if (item.IsDefault)
                {
                    sorted.Move(item.Index, 0);
                }
            }

            return sorted;
        }
            catch(Exception e)
    {
                System.Windows.MessageBox.Show("LoadPickLists error " + e.Message, "LoadPickLists Error");
    }

            return null;
        }

        /// <summary>
        /// Returns an empty collection for an empty reply, but null if any line has fewer than
        /// three pieces or an error occurs.
        /// </summary>
        public static ObservableCollection<ItemRecord> LoadPickListItems(string pickListIen)
        {
            try
            {
                // The STATUS text is reset to a single space right after the call returns, and
                // again in the catch when the call throws.
                Session.EventFireLocal("STATUS", "Reading PickLists...");

                var list = RPCClient.CallList("BGOSNOPR GETITEMS", pickListIen + "^^^");

                var result = new ObservableCollection<ItemRecord>();

                var finalResult = new ObservableCollection<ItemRecord>();

                Session.EventFireLocal("STATUS", " ");

                foreach (var item in list)
                {
                    // One short line discards everything already parsed and returns null for the
                    // whole list.
                    if (item.PieceCount("^") < 3)
                    {
                        return null;
                    }

                    // A non-numeric first piece makes Convert.ToInt32 throw, which ends in the
                    // catch and returns null. The status letter is expanded with LongStatus, an
                    // empty frequency becomes 0, and semicolons in the mapped codes become pipes.
                    var record = new ItemRecord
                    {
                        IEN = Convert.ToInt32(item.Piece("^", 1)),
                        SNOMEDDesc = item.Piece("^", 2),
                        SNOMEDDescID = item.Piece("^", 3),
                        SNOMEDConceptID = item.Piece("^", 4),
                        Status = LongStatus(item.Piece("^", 5)),
                        Freq = (item.Piece("^", 6).IsEmpty() ? 0 : Convert.ToInt32(item.Piece("^", 6))),
                        UserNarrative = item.Piece("^", 7),
                        Rank = item.Piece("^", 8),
                        Qualifiers = item.Piece("^", 9),
                        Group = item.Piece("^", 10),
                        PreferredTerm = item.Piece("^", 11),
                        MappedICD = item.Piece("^", 12).Replace(";", "|"),
                        RequireLaterality = (item.Piece("^", 13) == "1")
                    };

                    // Lines with an empty description are dropped, not reported.
                    if (record.SNOMEDDesc.Length > 0)
                    {
                        result.Add(record);
                    }

                }

                // Sorted by Group, then by description within each group, both in current-culture
                // order.
                foreach(var item in result.OrderBy(item => item.Group).ThenBy(item => item.SNOMEDDesc))
                {
                    finalResult.Add(item);
                }

                return finalResult;
            }
            catch (Exception e)
            {
                // Reset here too, because the call may throw before the reset in the try runs.
                Session.EventFireLocal("STATUS", " ");
                MessageBox.Show("LoadPickListItems error " + e.Message, "LoadPickListItems Error");

            }

            return null;
        }

        /// <summary>
        /// Returns the reply lines unchanged, or null on error.
        /// </summary>
        public static ObservableCollection<string> GetSubSets(string prefix)
        {
            string resultValue = "";

            try
            {
                var result = RPCClient.CallList("BGOSNLK GETSUB", prefix);

                var resultCollection = new ObservableCollection<string>();

                // resultValue holds the bracketed first line only for the error message. If the
                // call itself throws, it is still "", so the message ends with an empty value.
                resultValue = "[" + result.FirstOrDefault() + "]";
                foreach (var line in result)
                {
                    resultCollection.Add(line);
                }

                return resultCollection;
            }
            catch (Exception e)
            {
                MessageBox.Show("GetSubSets error " + e.Message + "  Result Value: " + resultValue, "GetSubSets Error");
            }

            return null;
        }

        /// <summary>
        /// Sends the subset name and the new name as two separate RPC arguments, not as a caret
        /// string.
        /// </summary>
        public static OperationResult SubsetImport(string subsetname, string newName)
        {
            try
            {
                return GetOperationResult(RPCClient.CallString("BGOSNLK IMPORT", subsetname, newName));
            }
            catch (Exception e)
            {
                MessageBox.Show("SubsetImport error " + e.Message, "SubsetImport Error");
            }

            return GetOperationResult("-1");
        }

        #endregion

        #region PRIVATE MEMBERS

        /// <summary>
        /// Expands the one-letter status from GETITEMS for display, and ShortStatus below reverses
        /// it when saving, e.g. "A" becomes "Chronic" and back. An unknown code passes through
        /// unchanged both ways.
        /// </summary>
        private static string LongStatus(string status)
        {
            switch (status)
            {
                case "S": return "Sub-Acute";
                case "A": return "Chronic";
                case "E": return "Episodic";
                case "O": return "Social/Environmental";
                case "I": return "Inactive";
                case "P": return "Personal Hx";
                case "R": return "Routine/Admin";
                default: return status;
            }
        }

        /// <summary>
        /// Must stay the exact inverse of LongStatus, or SavePickListItem will send the long text
        /// back to the server.
        /// </summary>
        private static string ShortStatus(string status)
        {
            switch (status)
            {
                case "Sub-Acute": return "S";
                case "Chronic": return "A";
                case "Episodic": return "E";
                case "Social/Environmental": return "O";
                case "Inactive": return "I";
                case "Personal Hx": return "P";
                case "Routine/Admin": return "R";
                default: return status;
            }
        }

        #endregion

        #region PUBLIC MEMBERS

        /// <summary>
        /// Mutates the passed record: any empty name gets its IEN set to "0".
        /// </summary>
        public static OperationResult SavePickList(PickListRecord plr)
        {
            // Computed before the try, so a null record or name throws to the caller instead of
            // reaching the message box.
            bool isDefault = plr.Record.Str.EndsWith(" *");
            try
            {
                // The Owner pair is not normalized here and is not sent.
                if (string.IsNullOrEmpty(plr.Provider.Str)) plr.Provider.SIEN = "0";
                if (string.IsNullOrEmpty(plr.HospitalLocation.Str)) plr.HospitalLocation.SIEN = "0";
                if (string.IsNullOrEmpty(plr.ClinicStop.Str)) plr.ClinicStop.SIEN = "0";
                if (string.IsNullOrEmpty(plr.Record.Str)) plr.Record.SIEN = "0";
                if (string.IsNullOrEmpty(plr.ProviderClass.Str)) plr.ProviderClass.SIEN = "0";

                // Pieces in order: name without " *" (e.g. "Cardiology *" becomes "Cardiology"),
                // location, clinic stop and provider IENs, current user handle, record IEN, "0",
                // class IEN, group descriptor, subfile, PIP 1/0, Hide 1/0, then "Y" or empty for
                // POV.
                return GetOperationResult(RPCClient.CallString("BGOSNOPR SETCAT", 
                    Params((isDefault ? plr.Record.Str.Substring(0, plr.Record.Str.Length - 2) : plr.Record.Str),
                    plr.HospitalLocation.SIEN, plr.ClinicStop.SIEN, plr.Provider.SIEN, Provider.Handle.ToString(),
                    plr.Record.SIEN, "0", plr.ProviderClass.SIEN, plr.GroupDescriptor, plr.SNOMEDSubfile, plr.PIP ? "1" : "0", plr.Hide ? "1" : "0", plr.CanUseAsPOV ? "Y" : "")));
            }
            catch (Exception e)
            {
                MessageBox.Show("SavePickList error " + e.Message, "SavePickList Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Pieces: pick list IEN, concept ID, description ID, one-letter status, frequency, group,
        /// item IEN and "0". DeletePickListItem sends "1" in that last piece.
        /// </summary>
        public static OperationResult SavePickListItem(string plIEN, ItemRecord plItem)
        {
            try
            {
                return GetOperationResult(RPCClient.CallString("BGOSNOPR SETITEM", Params(plIEN, plItem.SNOMEDConceptID, plItem.SNOMEDDescID, ShortStatus(plItem.Status), plItem.Freq.ToString(), plItem.Group, plItem.IEN.ToString(), "0")));
            }
            catch (Exception e)
            {
                MessageBox.Show("SavePickListItem error " + e.Message, "SavePickListItem Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Uses the same SETCAT call as SavePickList. Only the name, the sixth piece (record IEN)
        /// and a seventh piece of "1" are sent, where a save sends "0". The name is sent as stored,
        /// including any " *".
        /// </summary>
        public static OperationResult DeletePickList(PickListRecord plr)
        {
            try
            {
                // For a pick list named "Flu" with IEN 42, this sends "Flu^^^^^42^1".
                return GetOperationResult(RPCClient.CallString("BGOSNOPR SETCAT", plr.Record.Str + "^^^^^" + plr.Record.SIEN + "^1"));
            }
            catch (Exception e)
            {
                MessageBox.Show("DeletePickList error " + e.Message, "DeletePickList Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Same piece layout as SavePickListItem, with the item IEN in piece seven and "1" in piece
        /// eight: plIEN 3 and item 9 send "3^^^^^^9^1".
        /// </summary>
        public static OperationResult DeletePickListItem(long plIEN, int plItemIEN)
        {
            try
            {
                return GetOperationResult(RPCClient.CallString("BGOSNOPR SETITEM", plIEN + "^^^^^^" + plItemIEN + "^1"));
            }
            catch (Exception e)
            {
                MessageBox.Show("DeletePickListItem error " + e.Message, "DeletePickListItem Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Pieces: pick list IEN, item IEN, "0", and the new frequency.
        /// </summary>
        public static OperationResult SetFreq(long plIEN, ItemRecord plItem, int value)
        {
            try
            {
                return GetOperationResult(RPCClient.CallString("BGOSNOPR SETFREQ", Params(plIEN.ToString(), plItem.IEN.ToString(), "0", value.ToString())));
            }
            catch (Exception e)
            {
                MessageBox.Show("SetFreq error " + e.Message, "SetFreq Error");
            }
            return GetOperationResult("-1");
        }
        #endregion

        #region PRIVATE MEMBERS

        /// <summary>
        /// Maps a reply to code, message and flag. The third argument is true unless the first
        /// piece starts with "-". "15" gives 15, "" and true; "-1^Not found" gives -1, "Not found"
        /// and false. Every catch above passes "-1", so failures always carry false. A null reply
        /// counts as success with code 0.
        /// </summary>
        private static OperationResult GetOperationResult(string rpcResponse)
        {
            if (rpcResponse == null)
            {
                return new OperationResult(0, "", true);
            }
            // With one piece there is no message. From two pieces on, only the second piece is
            // kept and anything after it is ignored.
            if (rpcResponse.PieceCount("^") == 1)
            {
                return new OperationResult(rpcResponse.Piece("^", 1).ToIntDef(0), "", !rpcResponse.Piece("^", 1).StartsWith("-"));
            }
            if (rpcResponse.PieceCount("^") > 1)
            {
                return new OperationResult(rpcResponse.Piece("^", 1).ToIntDef(0), rpcResponse.Piece("^", 2), !rpcResponse.Piece("^", 1).StartsWith("-"));
            }
            return new OperationResult(0, "", true);
        }

        /// <summary>
        /// Returns an empty list, not null, if the call fails. On success, a blank entry always
        /// comes first, followed by one StringId per reply line. A maxRows of -1 sends an empty
        /// piece.
        /// </summary>
        public static List<StringId> GetProviders(string startFrom, int direction, int maxRows)
        {
            var result = new List<StringId>();
            try
            {
                // Arguments go as separate RPC parameters; "1" is passed as given.
                var rpcResult = RPCClient.CallList("BEHOPTPL LISTSEL", "1", startFrom, direction, maxRows == -1 ? "" : maxRows.ToString());
                // Added only after the call succeeds.
                result.Add(new StringId("", ""));
                result.AddRange(rpcResult.Select((item) => new StringId(item.Split('^'))));
            }
            catch (Exception e)
            {
                MessageBox.Show("GetProviders error " + e.Message, "GetProviders Error");
            }
            return result;
        }

        /// <summary>
        /// Same pattern as GetProviders but through the DICLKUP call, with a blank first entry. The
        /// caret string carries file number, start text, direction, row limit, a screen expression
        /// and a field.
        /// </summary>
        public static List<StringId> GetHospitalLocations(string startFrom, int direction, int maxRows)
        {
            var result = new List<StringId>();
            try
            {
                // The screen expression is passed to the server as literal text; the C#
                // interpolation touches only startFrom, direction and maxRows.
                var rpcResult = RPCClient.CallList("BGOUTL DICLKUP", $"44^^{startFrom}^{direction}^{(maxRows == -1 ? "" : maxRows.ToString())}^^I $$ACTHLOC(Y)^^.01");
                result.Add(new StringId("", ""));
                result.AddRange(rpcResult.Select((item) => new StringId(item.Split('^'))));
            }
            catch (Exception e)
            {
                MessageBox.Show("GetHospitalLocations error " + e.Message, "GetHospitalLocations Error");
            }
            return result;
        }

        /// <summary>
        /// Same layout with no screen piece: startFrom "SMI", direction 1 and maxRows -1 send
        /// "7^^SMI^1^^^^^.01".
        /// </summary>
        public static List<StringId> GetProviderClasses(string startFrom, int direction, int maxRows)
        {
            var result = new List<StringId>();
            try
            {
                var rpcResult = RPCClient.CallList("BGOUTL DICLKUP", $"7^^{startFrom}^{direction}^{(maxRows == -1 ? "" : maxRows.ToString())}^^^^.01");
                result.Add(new StringId("", ""));
                result.AddRange(rpcResult.Select((item) => new StringId(item.Split('^'))));
            }
            catch (Exception e)
            {
                MessageBox.Show("GetProviderClasses error " + e.Message, "GetProviderClasses Error");
            }
            return result;
        }

        /// <summary>
        /// Same layout and blank first entry as GetProviderClasses; only the first piece differs.
        /// </summary>
        public static List<StringId> GetClinicStops(string startFrom, int direction, int maxRows)
        {
            var result = new List<StringId>();
            try
            {
                var rpcResult = RPCClient.CallList("BGOUTL DICLKUP", $"40.7^^{startFrom}^{direction}^{(maxRows == -1 ? "" : maxRows.ToString())}^^^^.01");
                result.Add(new StringId("", ""));
                result.AddRange(rpcResult.Select((item) => new StringId(item.Split('^'))));
            }
            catch (Exception e)
            {
                MessageBox.Show("GetClinicStops error " + e.Message, "GetClinicStops Error");
            }
            return result;
        }

        /// <summary>
        /// Returns null for a null record or on error. Otherwise there is one entry per reply line,
        /// including error lines.
        /// </summary>
        public static ObservableCollection<StringId> GetPickListManagers(PickListRecord plr)
        {
            if (plr == null) return null;

            try
            {
                var result = RPCClient.CallList("BGOSNOPR GETMGRS", plr.Record.SIEN);
                var collection = new ObservableCollection<StringId>();

                foreach (var item in result)
                {
                    // An error line, one whose first piece starts with "-", is stored with the
                    // prefixed message first and the code second, the reverse of a normal line's
                    // order.
                    var record = item.Piece("^", 1).StartsWith("-") 
                        ? new StringId("Error: " + item.Piece("^", 2), item.Piece("^", 1))
                        : new StringId(item.Piece("^", 1), item.Piece("^", 2));
                        
                    collection.Add(record);
                }

                return collection;
            }
            catch (Exception e)
            {
                MessageBox.Show("GetPickListManagers error " + e.Message, "GetPickListManagers Error");
            }
            return null;
        }

        /// <summary>
        /// Unlike the other lookups, this one adds no blank first entry and returns null on failure
        /// instead of an empty list. It builds the same DICLKUP layout through Params.
        /// </summary>
        public static List<StringId> GetManagers(string startFrom, int direction, int maxRows)
        {
            try
            {
                var result = RPCClient.CallList("BGOUTL DICLKUP", 
                    Params("200", "", startFrom, direction.ToString(), maxRows == -1 ? "" : maxRows.ToString(), "", 
                    "I $$ACTPRV(Y)", "", ".01"));

                // Each line's caret pieces are passed straight to the StringId constructor.
                return result.Select((item) => new StringId(item.Split('^'))).ToList();
            }
            catch (Exception e)
            {
                MessageBox.Show("GetManagers error " + e.Message, "GetManagers Error");
            }
            return null;
        }

        /// <summary>
        /// The third piece is "1" to add the manager; DeleteManager sends "0" for the same pair.
        /// </summary>
        public static OperationResult AddManager(PickListRecord plr, StringId mgr)
        {
            try
            {
                return GetOperationResult(RPCClient.CallString("BGOSNOPR SETMGR", Params(plr.Record.SIEN, mgr.SIEN, "1")));
            }
            catch (Exception e)
            {
                MessageBox.Show("AddManager error " + e.Message, "AddManager Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Identical to AddManager except the last piece is "0".
        /// </summary>
        public static OperationResult DeleteManager(PickListRecord plr, StringId mgr)
        {
            try
            {
                return GetOperationResult(RPCClient.CallString("BGOSNOPR SETMGR", Params(plr.Record.SIEN, mgr.SIEN, "0")));
            }
            catch (Exception e)
            {
                MessageBox.Show("DeleteManager error " + e.Message, "DeleteManager Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Sends the source pick list IEN first and the target second, so swapping the arguments
        /// reverses the direction of the clone.
        /// </summary>
        public static OperationResult MergePickLists(PickListRecord fromPickList, PickListRecord toPickList)
        {
            try
            {
                return GetOperationResult(RPCClient.CallString("BGOSNOP2 CLONE", Params(fromPickList.Record.SIEN, toPickList.Record.SIEN)));
            }
            catch (Exception e)
            {
                MessageBox.Show("MergePickLists error " + e.Message, "MergePickLists Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Only the first two pieces of the reply survive in the OperationResult.
        /// </summary>
        public static OperationResult QueryPickLists(PickListQueryRecord queryRecord)
        {
            try
            {
                // Filters with IEN "0", as set by SavePickList for an empty name, are sent as
                // empty pieces. The pick list IEN itself is sent as-is. Dates are converted with
                // DateFunctions.DateToFMDateStr, and MaxHits comes last.
                return GetOperationResult(RPCClient.CallString("BGOSNOP2 QUERY", Params(queryRecord.PickList.Record.SIEN, (queryRecord.Provider.SIEN == "0" ? "" : queryRecord.Provider.SIEN), (queryRecord.ClinicStop.SIEN == "0" ? "" : queryRecord.ClinicStop.SIEN), (queryRecord.ProviderClass.SIEN == "0" ? "" : queryRecord.ProviderClass.SIEN), (queryRecord.HospitalLocation.SIEN == "0" ? "" : queryRecord.HospitalLocation.SIEN), DateFunctions.DateToFMDateStr(queryRecord.StartDate), DateFunctions.DateToFMDateStr(queryRecord.EndDate), queryRecord.MaxHits.ToString())));
            }
            catch (Exception e)
            {
                MessageBox.Show("QueryPickLists error " + e.Message, "QueryPickLists Error");
            }

            return GetOperationResult("-1");
        }

        #endregion

        #region EVENTS
        /// <summary>
        /// Reached only through the interface, which is how the session delivers events to the
        /// registered instance. Any event type other than REFRESH is ignored.
        /// </summary>
        void ICSS_SessionEvents.EventCallback(string eventType, string eventStub)
        {
            if (eventType == "REFRESH")
            {
                ClearCache();
            }
        }

        void ICSS_SessionEvents.RPCCallback(int handle, string data)
        {
        }

        void ICSS_SessionEvents.RPCCallbackError(int handle, int errorCode, string errorText)
        {
        }
        #endregion
    }
}
