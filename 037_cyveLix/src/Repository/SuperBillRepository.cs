/*
 * Wraps a set of server remote procedure calls used by the superbill, visit-entry and immunization
 * screens, turning caret-delimited reply rows into record objects and collections that can be
 * bound to a view. Every call goes through the shared static RPCClient, built in the static
 * constructor and swapped for a new one by Dispose. Write methods pass their reply through
 * GetOperationResult, which reads the first caret piece as a status code, so a leading "-" marks a
 * failure. Most methods catch exceptions, show them in a message box and return an empty
 * collection or a "-1" result instead of throwing. Two caches are shared across calls: a static
 * provider dictionary for GetProvider and a static exam-type list, plus parameter values kept in
 * the session by GetParam and SetParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using FENLEVEL.VC.ActiveForms;
using FENLEVEL.VC.Common;
using cyveLix.Interface.Rpc;
using cyveLix.VueCentric.Rpc;
using cyveLix.Model;
using cyveLix.Util;
using NORVOTRO.Util;
using TorneRex.Util;
using StringId = NORVOTRO.Model.StringId;

namespace cyveLix.Repository
{
    public class SuperBillRepository : IDisposable
    {
        /// <summary>
        /// Provider lookup keyed by SIEN, filled on first use by LoadProviders and kept for the
        /// life of the process; it stays null while loading fails, so the next GetProvider call
        /// tries again.
        /// </summary>
        private static Dictionary<string, StringId> _providers;

        /// <summary>
        /// Shared client used by every method here; it is public and static, so any code can
        /// replace it, and Dispose on any instance replaces it too.
        /// </summary>
        public static IRpcClient RPCClient;

        /// <summary>
        /// Runs once before the first static member is used, so RPCClient is set before any method
        /// below calls it.
        /// </summary>
        static SuperBillRepository()
        {
            RPCClient = new RpcClient();
        }

        /// <summary>
        /// Read again from VCInit on every access; SaveSuperBill sends this user's Handle as the
        /// editing user.
        /// </summary>
        public static CSS_User.ICSS_User Provider
        {
            get
            {
                return VCInit.VCUser();
            }
        }

        /// <summary>
        /// Session object that GetParam and SetParam use as a parameter cache; it is fetched anew
        /// from VCInit on each access.
        /// </summary>
        public static SELNONEX.ICSS_Session Session
        {
            get
            {
                return VCInit.VCSession();
            }
        }

        /// <summary>
        /// Sends the superbill SIEN, the manager SIEN and the flag "1" to "BGOCPTPR SETMGR";
        /// DeleteManager calls the same procedure with "0", so the last piece selects add or
        /// remove. A thrown exception is shown to the user and turned into a "-1" result.
        /// </summary>
        public static OperationResult AddManager(SuperBillRecord sb, StringId mgr)
        {
            try
            {
                var response = RPCClient.CallString("BGOCPTPR SETMGR", Params(sb.Record.SIEN, mgr.SIEN, "1"));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("AddManager error " + exp.Message, "AddManager Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Joins its arguments with "^" into one caret-delimited parameter string, e.g.
        /// Params("12", "5", "1") gives "12^5^1". string.Join writes a null element as an empty
        /// piece, so Params(null, "3") gives "^3" and the positions of later pieces are kept.
        /// </summary>
        public static string Params(params string[] rowData)
        {
            return string.Join("^", rowData);
        }

        /// <summary>
        /// Has no try block, so RPC exceptions reach the caller; the server gets superbill SIEN,
        /// item IEN and association IEN in that order.
        /// </summary>
        public static OperationResult DeleteAssociation(SuperBillRecord sb, ItemRecord item, AssociationRecord assoc)
        {
            var response = RPCClient.CallString("BGOCPTPR DELASSOC", Params(sb.Record.SIEN, item.ItemIEN.ToString(), assoc.IEN.ToString()));

            return GetOperationResult(response);
        }

        /// <summary>
        /// Same call as AddManager except the last piece is "0".
        /// </summary>
        public static OperationResult DeleteManager(SuperBillRecord sb, StringId mgr)
        {
            try
            {
                var response = RPCClient.CallString("BGOCPTPR SETMGR", Params(sb.Record.SIEN, mgr.SIEN, "0"));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("DeleteManager error " + exp.Message, "DeleteManager Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Fetches the modifiers for one CPT and returns them sorted by Code, optionally narrowed
        /// to those whose Item text contains the search string in any case. Both the null CPT check
        /// and RPC errors end in the catch, which shows a message box and returns an empty
        /// collection.
        /// </summary>
        public static ObservableCollection<IENCodeTextRecord> GetCPTModifiers(ItemRecord cptRecord, string searchString)
        {
            var items = new ObservableCollection<IENCodeTextRecord>();
            var results = new ObservableCollection<IENCodeTextRecord>();

            // The search string is upper-cased once here and compared with each upper-cased Item
            // below, which makes the match case-insensitive.
            if (searchString != null)
            {
                searchString = searchString.ToUpper();
            }

            try
            {
                if (cptRecord == null)
                {
                    throw new Exception("The CPT is not defined.");
                }

                // The parameter has the CPT code, an empty middle piece and the IEN, e.g. code
                // "99213" with IEN 42 sends "99213^^42".
                var resultValues = RPCClient.CallList("BGOVCPT GETMODS", cptRecord.CPTCode + "^^" + cptRecord.IEN);
                foreach (var row in resultValues)
                {
                    // Rows of three characters or fewer after trimming are skipped, so blank or
                    // very short rows never reach the record constructor.
                    if (row.Trim().Length > 3)
                    {
                        // The layout string passed here is "2^1^0", while GetICDProcedures and
                        // GetSkinTests pass "0^1^2" to the same constructor.
                        var rec = new IENCodeTextRecord(row, "2^1^0");
                        items.Add(rec);
                    }
                }

                IEnumerable<IENCodeTextRecord> filtered;
                // A null or empty search keeps every modifier; only the order changes.
                if (string.IsNullOrEmpty(searchString))
                {
                    filtered = items.OrderBy(item => item.Code);
                }
                else
                {
                    filtered = items.Where(i => i.Item.ToUpper()
                                        .Contains(searchString)).OrderBy(item => item.Code);
                }

                foreach (var item in filtered)
                {
                    results.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetCPTModifiers error " + exp.Message, "GetCPTModifiers Error");
            }
            return results;
        }

        /// <summary>
        /// Returns the raw reply string unparsed; callers must read the status themselves. No try
        /// block, so exceptions propagate.
        /// </summary>
        public static string SetSNOMEDTopic(long snomedConceptID, long topicIEN)
        {
            var resultValues = RPCClient.CallString("BGOVPED SETSNTOP", Params(snomedConceptID.ToString(), topicIEN.ToString()));

            return resultValues;
        }

        /// <summary>
        /// Same shape as SetSNOMEDTopic but calls "BGOVPED SETPXTOP"; the first argument is still
        /// named snomedConceptID and is sent as the first piece.
        /// </summary>
        public static string SetProcedureTopic(long snomedConceptID, long topicIEN)
        {
            var resultValues = RPCClient.CallString("BGOVPED SETPXTOP", Params(snomedConceptID.ToString(), topicIEN.ToString()));

            return resultValues;
        }

        /// <summary>
        /// Loads every education type and drops those whose Type is "C" unless includeMajor is
        /// true; on error the rows read so far are returned after the message box.
        /// </summary>
        public static List<EducationTypeRecord> GetEducationTypes(bool includeMajor)
        {
            var eduList = new List<EducationTypeRecord>();
            try
            {
                var resultValues = RPCClient.CallList("BGOVPED GETTYPES", "0");
                foreach (var row in resultValues)
                {
                    var edu = new EducationTypeRecord(row.Split('^'));
                    if (edu.Type != "C" || includeMajor)
                    {
                        eduList.Add(edu);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetEducationTypes error " + exp.Message, "GetEducationTypes Error");
            }
            return eduList;
        }

        /// <summary>
        /// Exam types cached after the first GetExamTypes call for the life of the process; later
        /// calls filter this list without calling the server.
        /// </summary>
        private static ObservableCollection<IENTextRecord> _examTypes;

        /// <summary>
        /// Loads the exam types once, then returns a new collection for each call, so a caller that
        /// edits its result never changes the cache. A null or empty search returns every cached
        /// type; otherwise Item is matched with a case-insensitive contains.
        /// </summary>
        public static ObservableCollection<IENTextRecord> GetExamTypes(string searchString)
        {
            // The server is asked only while the cache is null; once it is created, even an RPC
            // failure leaves a non-null list that is reused.
            if (_examTypes == null)
            {
                _examTypes = new ObservableCollection<IENTextRecord>();

                try
                {

                    var resultValues = RPCClient.CallList("BGOVEXAM GETTYPES");
                    foreach (var row in resultValues)
                    {
                        _examTypes.Add(new IENTextRecord(row.Split('^')));
                    }
                }
                catch (Exception exp)
                {
                    MessageBox.Show("GetExamTypes error " + exp.Message, "GetExamTypes Error");
                }
            }

            {
                List<IENTextRecord> probNames;
                var results = new ObservableCollection<IENTextRecord>();

                if (string.IsNullOrEmpty(searchString))
                {
                    probNames = _examTypes.ToList();
                }
                else
                {
                    // Both sides are upper-cased, so "ear" matches an Item of "Ear Exam".
                    probNames = _examTypes.Where(er => er.Item.ToUpper().Contains(searchString.ToUpper())).ToList();
                }
                foreach (var name in probNames)
                {
                    results.Add(name);
                }
                return results;
            }
        }

        /// <summary>
        /// Reads all health-factor types and returns them sorted by Category and then by Topic
        /// within a category; any error yields an empty list.
        /// </summary>
        public static List<HealthFactorTypeRecord> GetHfTypes()
        {
            var results = new List<HealthFactorTypeRecord>();
            var hfTypes = new List<HealthFactorTypeRecord>();

            try
            {
                var resultValues = RPCClient.CallList("BGOVHF GETTYPES", "0");
                foreach (var row in resultValues)
                {
                    var hfType = new HealthFactorTypeRecord(row.Split('^'));
                    hfTypes.Add(hfType);
                }

                // The sorted query is only enumerated by AddRange, so an exception from a
                // comparison is still inside the try.
                var filtered = from item in hfTypes
                               orderby item.Category, item.Topic
                               select item;

                results.AddRange(filtered);
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetHfList error " + exp.Message, "GetHfList Error");
            }

            return results;
        }

        /// <summary>
        /// Looks up ICD procedures matching the search string for the current encounter and returns
        /// them sorted by Code. Each row is parsed in its own try, so one bad row is reported and
        /// skipped while the rest still load.
        /// </summary>
        public static ObservableCollection<IENCodeTextRecord> GetICDProcedures(string searchString)
        {
            ObservableCollection<IENCodeTextRecord> items = new ObservableCollection<IENCodeTextRecord>();
            ObservableCollection<IENCodeTextRecord> results = new ObservableCollection<IENCodeTextRecord>();

            if (searchString != null)
            {
                // UnCaret is applied after upper-casing so the text can be sent as one piece of
                // the caret-delimited parameter.
                searchString = searchString.ToUpper().UnCaret();
            }

            try
            {
                // An encounter Handle of 0 is sent as an empty second piece instead of "0"; a null
                // search string becomes an empty first piece through string.Join.
                var resultValues = RPCClient.CallList("BGOVPRC LOOKUP", Params(searchString, (VCInit.VCEncounter().Handle == 0 ? "" : VCInit.VCEncounter().Handle.ToString())));

                IENCodeTextRecord item;
                foreach (var row in resultValues)
                {
                    try
                    {
                        if (row.Trim().Length > 3)
                        {
                            item = new IENCodeTextRecord(row, "0^1^2");
                            results.Add(item);
                        }
                    }
                    catch (Exception exp)
                    {
                        MessageBox.Show("Item: [" + row + "] error: " + exp.Message, "Error in GetICDProcedures");
                    }
                }

                {
                    // Rows are collected into results first and only copied into items in Code
                    // order, so the method returns the sorted copy.
                    var filtered = from it in results
                                   orderby it.Code
                                   select it;
                    foreach (var it in filtered)
                    {
                        items.Add(it);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetICDProcedures error " + exp.Message, "GetICDProcedures Error");
            }
            return items;
        }

        /// <summary>
        /// Asks the server for the IEN of a CPT code and converts the reply with ToLongDef, passing
        /// 0 as the default. No try block here.
        /// </summary>
        public static long GetCPTIEN(string cptCode)
        {
            var resultValue = RPCClient.CallString("BGOVCPT GETIEN", cptCode);

            return resultValue.ToLongDef(0);
        }

        /// <summary>
        /// Pages through a lookup with "BGOUTL DICLKUP" starting at startFrom in the given
        /// direction. A maxRows of -1 is sent as an empty piece, e.g. startFrom "SMI", direction 1,
        /// maxRows 20 sends "200^^SMI^1^20^^I $$ACTPRV(Y)^^.01".
        /// </summary>
        public static List<StringId> GetManagers(string startFrom, int direction, int maxRows)
        {
            var items = new List<StringId>();

            try
            {
                var resultValues = RPCClient.CallList("BGOUTL DICLKUP", $"200^^{startFrom}^{direction}^{(maxRows == -1 ? "" : maxRows.ToString())}^^I $$ACTPRV(Y)^^.01");

                // A blank StringId is put first once the call succeeds, giving the list an empty
                // choice ahead of the real rows.
                items.Add(new StringId());
                foreach (var row in resultValues)
                {
                    var item = new StringId(row.Split('^'));
                    items.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetManagers error " + exp.Message, "GetManagers Error");
            }
            return items;
        }

        /// <summary>
        /// Joins every reply row into one string with a newline after each row, including the last;
        /// exceptions are not caught.
        /// </summary>
        public static string GetOutcomeStandard(long ien)
        {
            var results = "";
            var resultValues = RPCClient.CallList("BGOVPED GETOS", ien);

            foreach (var row in resultValues)
            {
                results = results + row + "\n";
            }

            return results;
        }

        /// <summary>
        /// Reads a parameter from the session cache first and falls back to the server. The cache
        /// key is the name prefixed with "FENBEBEXParam_", with every "-" turned into "_". Example:
        /// "SB-MAX" is cached as "FENBEBEXParam_SB_MAX".
        /// </summary>
        public static string GetParam(string param, string deflt)
        {
            // The cache key must be built the same way as in SetParam, or a stored value would
            // never be found again.
            var paramname = $"FENBEBEXParam_{MFunctions.Xlate(param, "-", "_")}";
            var response = "";
            try
            {
                // A missing session entry, a null value or any exception while reading it leaves
                // response empty, which forces the server call below.
                response = Session.get_Param(paramname).ToString();
            }
            catch
            {
                response = "";
            }
            finally
            {
                // The finally block runs after both the try and the catch, so the server is asked
                // whenever the cache gave nothing, and its reply is stored in the session for next
                // time.
                if (string.IsNullOrEmpty(response))
                {
                    response = RPCClient.CallString("BGOUTL GETPARM", param);
                    Session.set_Param(paramname, response);
                }
            }
            // An empty reply, from cache or server, gives deflt; because an empty value is cached,
            // each later call asks the server again until it returns something.
            return string.IsNullOrEmpty(response) ? deflt : response;
        }

        /// <summary>
        /// Returns the POV whose IEN equals povIEN for the current encounter, or null when povIEN
        /// is not positive, no row matches, or an error occurs.
        /// </summary>
        public static POVRecord GetPOV(long povIEN)
        {
            try
            {
                if (povIEN > 0)
                {
                    var resultValues = RPCClient.CallList("BGOVPOV GET", Params(VCInit.VCEncounter().Handle.ToString(), povIEN.ToString()));
                    // The reply may list several POVs; the first row with the requested IEN wins.
                    foreach (var row in resultValues)
                    {
                        var pov = new POVRecord(row.Split('^'));
                        if (pov.IEN == povIEN)
                        {
                            return pov;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetPOV error " + exp.Message, "GetPOV Error");
            }
            return null;
        }

        /// <summary>
        /// Reads the visit associations for one superbill item and visit. Errors, from a reply that
        /// starts with "-" or from an exception, go through ReportError with the procedure name and
        /// parameter string, and leave the collection empty.
        /// </summary>
        public static ObservableCollection<VisitAssocRecord> GetVisitAssocs(SuperBillRecord sb, ItemRecord item, long visitIEN)
        {
            var results = new ObservableCollection<VisitAssocRecord>();
            var param = Params(sb.Record.SIEN, item.ItemIEN.ToString(), visitIEN.ToString());
            try
            {
                var resultValues = RPCClient.CallList("BGOCPTPR VSTASSOC", param);
                // Only the first row is checked for an error code; when it starts with "-" the
                // whole reply is treated as an error and no row is parsed.
                if (resultValues != null && resultValues.Count != 0 && resultValues[0].StartsWith("-"))
                {
                    ReportError(FunctionName(), "BGOCPTPR VSTASSOC", param, resultValues[0]);
                }
                else if (resultValues != null)
                {
                    foreach (var row in resultValues)
                    {
                        // Rows of two characters or fewer after trimming are ignored.
                        if (row.Trim().Length > 2)
                        {
                            var item1 = new VisitAssocRecord(row.Split('^'));
                            results.Add(item1);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ReportError(FunctionName(), "BGOCPTPR VSTASSOC", param, exp.Message);
            }
            return results;
        }

        /// <summary>
        /// Shows one error box that names the method, the error text, the RPC command and its
        /// parameter string, with tabs lining up the last two.
        /// </summary>
        public static void ReportError(string fname, string cmd, string prm, string error)
        {
            Utility.ShowError($"{fname} error {error}\r\n\r\nCmnd:\t{cmd}\r\nParam:\t{prm}", $"{fname} Error");
        }

        /// <summary>
        /// Loads the patient's problems for the current encounter. A patientIEN of 0 or an
        /// encounter Handle of 0 returns an empty collection without calling the server.
        /// </summary>
        public static ObservableCollection<ProblemRecord> GetProblems(long patientIEN)
        {
            var results = new ObservableCollection<ProblemRecord>();

            if (patientIEN == 0 || VCInit.VCEncounter().Handle == 0)
            {
                return results;
            }

            // The parameter has patient IEN, encounter handle, "0" and "1", e.g. patient 1001 in
            // encounter 77 sends "1001^77^0^1".
            var param = Params(patientIEN.ToString(), VCInit.VCEncounter().Handle.ToString(), "0", "1");
            try
            {
                var resultValues = RPCClient.CallList("BGOVPED2 GETPROBS", param);

                // As in GetVisitAssocs, a first row starting with "-" is reported and no problems
                // are returned.
                if (resultValues.Count != 0 && resultValues[0].StartsWith("-"))
                {
                    ReportError(FunctionName(), "BGOVPED2 GETPROBS", param, resultValues[0]);
                }
                else
                {
                    foreach (var row in resultValues)
                    {
                        var item = new ProblemRecord(row.Split('^'));
                        results.Add(item);
                    }
                }
            }
            catch (Exception exp)
            {
                ReportError(FunctionName(), "BGOVPED2 GETPROBS", param, exp.Message);
            }
            return results;
        }

        /// <summary>
        /// Same paging lookup as GetManagers but with its own leading piece and screen expression;
        /// a blank entry is placed first when the call succeeds.
        /// </summary>
        public static List<StringId> GetHospitalLocations(string startFrom, int direction, int maxRows)
        {
            var items = new List<StringId>();

            try
            {
                var resultValues = RPCClient.CallList("BGOUTL DICLKUP", $"44^^{startFrom}^{direction}^{(maxRows == -1 ? "" : maxRows.ToString())}^^I $$ACTHLOC(Y)^^.01");

                items.Add(new StringId());
                foreach (var row in resultValues)
                {
                    var item = new StringId(row.Split('^'));
                    items.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetLocations error " + exp.Message, "GetHospitalLocations Error");
            }
            return items;
        }

        /// <summary>
        /// Same paging lookup pattern, with no screen expression between the carets.
        /// </summary>
        public static List<StringId> GetProviderClasses(string startFrom, int direction, int maxRows)
        {
            var items = new List<StringId>();

            try
            {
                var resultValues = RPCClient.CallList("BGOUTL DICLKUP", $"7^^{startFrom}^{direction}^{(maxRows == -1 ? "" : maxRows.ToString())}^^^^.01");

                items.Add(new StringId());
                foreach (var row in resultValues)
                {
                    var item = new StringId(row.Split('^'));
                    items.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetProviderClasses error " + exp.Message, "GetProviderClasses Error");
            }
            return items;
        }

        /// <summary>
        /// Same paging lookup pattern as GetProviderClasses with a different leading piece.
        /// </summary>
        public static List<StringId> GetClinicStops(string startFrom, int direction, int maxRows)
        {
            var items = new List<StringId>();

            try
            {
                var resultValues = RPCClient.CallList("BGOUTL DICLKUP", $"40.7^^{startFrom}^{direction}^{(maxRows == -1 ? "" : maxRows.ToString())}^^^^.01");

                items.Add(new StringId());
                foreach (var row in resultValues)
                {
                    var item = new StringId(row.Split('^'));
                    items.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetClinicStops error " + exp.Message, "GetClinicStops Error");
            }
            return items;
        }

        /// <summary>
        /// Looks up skin tests by name with a fixed lookup string and returns them in reply order,
        /// skipping rows of three characters or fewer.
        /// </summary>
        public static ObservableCollection<IENCodeTextRecord> GetSkinTests(string searchString)
        {
            var items = new ObservableCollection<IENCodeTextRecord>();

            if (searchString != null)
            {
                searchString = searchString.ToUpper().UnCaret();
            }

            try
            {
                // A null search string adds nothing here, since concatenating null with a string
                // gives the other string.
                var resultValues = RPCClient.CallList("BGOUTL DICLKUP", "9999999.28^" + searchString + "^^^250^^.03'=1^^.01");

                IENCodeTextRecord item;
                foreach (var row in resultValues)
                {
                    if (row.Trim().Length > 3)
                    {
                        item = new IENCodeTextRecord(row, "0^1^2");
                        items.Add(item);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetSkinTests error " + exp.Message, "GetSkinTests Error");
            }
            return items;
        }

        /// <summary>
        /// Lists the managers of one superbill; a null superbill returns null, not an empty
        /// collection, so callers must check for it.
        /// </summary>
        public static ObservableCollection<StringId> GetSuperBillManagers(SuperBillRecord sb)
        {
            if (sb == null)
            {
                return null;
            }

            ObservableCollection<StringId> items = new ObservableCollection<StringId>();
            try
            {
                var resultValues = RPCClient.CallList("BGOCPTPR GETMGRS", sb.Record.SIEN);

                foreach (var row in resultValues)
                {
                    var sid = row.Split('^');
                    // A row whose first piece starts with "-" is kept as an entry whose text is
                    // "Error: " plus the second piece, so server errors show up in the list. A row
                    // with no caret makes sid[1] throw, which ends the loop and returns the
                    // entries built so far.
                    var item = sid[0].StartsWith("-") ? new StringId("Error: " + sid[1], sid[0]) : new StringId(sid[0], sid[1]);
                    items.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetSuperBillManagers error " + exp.Message, "GetSuperBillManagers Error");
            }

            return items;
        }

        /// <summary>
        /// Loads every education topic with an empty parameter and returns them in reply order.
        /// </summary>
        public static ObservableCollection<IENTextRecord> GetTopics()
        {
            var results = new ObservableCollection<IENTextRecord>();
            try
            {
                var resultValues = RPCClient.CallList("BGOVPED GETTOPIC", "");
                IENTextRecord item;
                foreach (var row in resultValues)
                {
                    item = new IENTextRecord(row.Split('^'));
                    results.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetTopics error " + exp.Message, "GetTopics Error");
            }

            return results;
        }

        /// <summary>
        /// Looks up vaccines by name using the caller's screen expression and returns one entry per
        /// IEN. Rows with an empty Immunization are skipped.
        /// </summary>
        public static ObservableCollection<VaccineRecord> GetVaccines(string searchString, string screen)
        {
            var immunizations = new ObservableCollection<VaccineRecord>();
            if (searchString != null)
            {
                searchString = searchString.ToUpper().UnCaret();
            }

            try
            {
                var resultValues = RPCClient.CallList("BGOUTL DICLKUP", "9999999.14^" + searchString + "^^^^^" + screen + "^1^.01;1.14;.07");

                VaccineRecord item;
                foreach (var row in resultValues)
                {
                    var nitem = new VaccineRecord(row.Split('^'));
                    if (nitem.Immunization != "")
                    {
                        // When an IEN appears again, the later row replaces the earlier one in its
                        // original position, so list order follows first appearance and content
                        // follows the last row.
                        item = immunizations.FirstOrDefault(it => it.IEN == nitem.IEN);
                        if (item == null)
                        {
                            immunizations.Add(nitem);
                        }
                        else
                        {
                            immunizations[immunizations.IndexOf(item)] = nitem;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetVaccines error " + exp.Message, "GetVaccines Error");
            }
            return immunizations;
        }

        /// <summary>
        /// Sends "BGOCPTPR SETITEM" with "1" in the fourth piece and the item IEN in the eighth;
        /// SaveItem uses the same procedure with "1" in the seventh piece and the narrative in the
        /// third.
        /// </summary>
        public static OperationResult DeleteItem(long sbIEN, ItemRecord item)
        {
            string response;
            try
            {
                response = RPCClient.CallString("BGOCPTPR SETITEM", Params(sbIEN.ToString(), item.CPTCode, "", "1", "", "", "", item.ItemIEN.ToString()));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("DeleteItem error " + exp.Message, "DeleteItem Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Calls "BGOCPTPR SETCAT" with the name, four empty pieces, the SIEN and "1";
        /// SaveSuperBill sends "0" in that seventh piece.
        /// </summary>
        public static OperationResult DeleteSuperBill(SuperBillRecord sb)
        {
            try
            {
                var response = RPCClient.CallString("BGOCPTPR SETCAT", Params(sb.Record.Str, "", "", "", "", sb.Record.SIEN, "1"));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("DeleteSuperBill error " + exp.Message, "DeleteSuperBill Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Reads the associations of one superbill item. A null item or an ItemIEN of 0 returns an
        /// empty collection without a server call.
        /// </summary>
        public static ObservableCollection<AssociationRecord> GetAssociations(SuperBillRecord sb, ItemRecord item)
        {
            var assocs = new ObservableCollection<AssociationRecord>();
            try
            {
                if (item == null || item.ItemIEN == 0)
                {
                    return assocs;
                }

                var resultValues = RPCClient.CallList("BGOCPTPR GETASSOC", Params(sb.Record.SIEN, item.ItemIEN.ToString()));

                AssociationRecord assoc;
                foreach (var row in resultValues)
                {
                    assoc = new AssociationRecord(row);
                    // Rows whose ValueID is 0 or less are dropped.
                    if (assoc.ValueID > 0)
                    {
                        assocs.Add(assoc);
                    }
                }

                // Only the first kept association is made read-only; all later ones stay editable.
                if (assocs.Count > 0)
                    assocs[0].IsReadOnly = true;
            }
            catch (Exception exp)
            {
                MessageBox.Show("LoadAssociations error " + exp.Message, "LoadAssociations Error");
            }
            return assocs;
        }

        /// <summary>
        /// Runs a CPT lookup with the caller's prebuilt parameter string and returns the items
        /// sorted by CPTCode. Narrative is taken from Description when useShortText is set, else
        /// from CPTName, then upper-cased or passed through MixedCase.
        /// </summary>
        public static ObservableCollection<ItemRecord> GetCPTs(string lparams, bool useUpperCase, bool useShortText)
        {
            var items = new ObservableCollection<ItemRecord>();
            var results = new ObservableCollection<ItemRecord>();
            try
            {
                var resultValues = RPCClient.CallList("BGOVCPT CPTLKUP", lparams);
                string narrative;
                foreach (var row in resultValues)
                {
                    var item = new ItemRecord(row.Split('^'));
                    narrative = useShortText ? item.Description : item.CPTName;
                    item.Narrative = useUpperCase ? narrative.ToUpper() : narrative.MixedCase();
                    items.Add(item);
                }

                var filtered = from item in items
                               orderby item.CPTCode
                               select item;

                {
                    var cnt = 0;
                    foreach (var item in filtered)
                    {
                        results.Add(item);
                        cnt++;
                        if (cnt == filtered.Count())
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetCPTs error " + exp.Message, "GetCPTs Error");
            }
            return results;
        }

        /// <summary>
        /// Loads the items of a superbill filtered by an age and sex group of the current patient,
        /// sorted by DisplayValue, dropping rows with an empty CPTName.
        /// </summary>
        public static ObservableCollection<ItemRecord> GetItems(SuperBillRecord sb, bool showRank, bool showCode, bool showDesc)
        {
            var gen = new ObservableCollection<ItemRecord>();
            try
            {
                // Age brackets map to group numbers: under 3 is 1, under 13 is 2, then 3/4, 5/6
                // and 7/8 for under 18, under 65 and older, odd for Sex "M" and even otherwise.
                // Example: age 16 female gives 4, age 70 male gives 7.
                int type;
                var pat = VCInit.VCPatient();
                if (pat.Age < 3.0)
                {
                    type = 1;
                }
                else if (pat.Age < 13.0)
                {
                    type = 2;
                }
                else if (pat.Age < 18.0)
                {
                    type = pat.Sex == "M" ? 3 : 4;
                }
                else if (pat.Age < 65.0)
                {
                    type = pat.Sex == "M" ? 5 : 6;
                }
                else
                {
                    type = pat.Sex == "M" ? 7 : 8;
                }

                // The patient is read before this check, so VCPatient is called even when no
                // superbill is given.
                if (sb == null)
                {
                    return gen;
                }

                // The fourth piece is "1" only when showRank is set, otherwise empty.
                var resultValues = RPCClient.CallList("BGOCPTPR GETITEMS", Params(sb.Record.SIEN, type.ToString(), VCInit.VCEncounter().Handle.ToString(), (showRank ? "1" : "")));

                var items = new ObservableCollection<ItemRecord>();
                ItemRecord item;
                foreach (var row in resultValues)
                {
                    item = new ItemRecord(row.Split('^'), showRank, showCode, showDesc);

                    if (item.CPTName.Length > 0)
                    {
                        items.Add(item);
                    }
                }
                {
                    var filitems = from it in items
                                   orderby it.DisplayValue
                                   select it;

                    foreach (var it in filitems)
                    {
                        gen.Add(it);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetItems error " + exp.Message, "GetItems Error");
            }
            return gen;
        }

        /// <summary>
        /// Loads all items of a superbill without the patient group or encounter pieces and
        /// attaches each item's association rows to Assocs. It makes one extra "BGOCPTPR GETASSOC"
        /// call per kept item, so the number of server calls grows with the item count.
        /// </summary>
        public static ObservableCollection<ItemRecord> GetItemsForExport(SuperBillRecord sb, bool showRank, bool showCode, bool showDesc)
        {
            var gen = new ObservableCollection<ItemRecord>();
            try
            {
                var resultValues = RPCClient.CallList("BGOCPTPR GETITEMS", sb.Record.SIEN + "^^^");

                var items = new ObservableCollection<ItemRecord>();
                ItemRecord item;
                foreach (var row in resultValues)
                {
                    item = new ItemRecord(row.Split('^'), showRank, showCode, showDesc);

                    if (item.CPTName.Length > 0)
                    {
                        // Assocs starts and ends with a double-quote character, with each
                        // association row followed by a newline in between; an item with no
                        // associations gets two quote characters.
                        item.Assocs = "\"";
                        var assocs = RPCClient.CallList("BGOCPTPR GETASSOC", Params(sb.Record.SIEN, item.ItemIEN.ToString()));
                        foreach (var assoc in assocs)
                        {
                            item.Assocs = item.Assocs + assoc + "\n";
                        }
                        item.Assocs += "\"";
                        items.Add(item);
                    }
                }
                {
                    var filitems = from it in items
                                   orderby it.DisplayValue
                                   select it;

                    foreach (var it in filitems)
                    {
                        gen.Add(it);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetItems error " + exp.Message, "GetItems Error");
            }
            return gen;
        }

        /// <summary>
        /// Pages through the provider list with separate RPC arguments instead of one caret string;
        /// maxRows of -1 is sent as empty, and a blank entry is placed first when the call
        /// succeeds.
        /// </summary>
        public static List<StringId> GetProviders(string startFrom, int direction, int maxRows)
        {
            var items = new List<StringId>();

            try
            {
                var resultValues = RPCClient.CallList("BEHOPTPL LISTSEL", "1", startFrom, direction, (maxRows == -1 ? "" : maxRows.ToString()));

                items.Add(new StringId());
                items.AddRange(from prov in resultValues select new StringId(prov.Split('^')));
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetProviders error " + exp.Message, "GetProviders Error");
            }
            return items;
        }

        /// <summary>
        /// Lists superbills filtered by location, provider and manager; a value of 0 or less for
        /// any of these is sent as an empty piece, meaning no filter on it. Results are sorted by
        /// name and numbered.
        /// </summary>
        public static ObservableCollection<SuperBillRecord> GetSuperBills(long locIEN, long prvIEN, long mgrIEN, bool showAll, int histFlag)
        {
            var gen = new ObservableCollection<SuperBillRecord>();
            try
            {
                var resultValues = RPCClient.CallList("BGOCPTPR GETCATS", Params("",
                        locIEN <= 0 ? "" : locIEN.ToString(),
                        prvIEN <= 0 ? "" : prvIEN.ToString(),
                        mgrIEN <= 0 ? "" : mgrIEN.ToString(),
                        showAll ? "1" : "", histFlag == 0 ? "" : histFlag.ToString()));

                var sbs = new ObservableCollection<SuperBillRecord>();
                SuperBillRecord sb;
                foreach (var row in resultValues)
                {
                    sb = new SuperBillRecord(row.Split('^'));
                    sbs.Add(sb);
                }

                {
                    var filitems = from item in sbs
                                   orderby item.Record.Str
                                   select item;
                    int cnt = 0;
                    foreach (var it in filitems)
                    {
                        // Index is assigned in sorted order from 0, so the first name
                        // alphabetically gets 0 and the next 1.
                        it.Index = cnt++;
                        gen.Add(it);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("LoadSuperBills error " + exp.Message, "LoadSuperBills Error");
            }
            return gen;
        }

        /// <summary>
        /// Stores a health factor with the factor IEN in piece 1, visit in piece 3 and provider in
        /// piece 5.
        /// </summary>
        public static OperationResult SaveHF(long hfIEN, long visitIEN, long providerIEN)
        {
            try
            {
                var response = RPCClient.CallString("BGOVHF SET", Params(hfIEN.ToString(), "", visitIEN.ToString(), "", providerIEN.ToString()));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveHF error " + exp.Message, "SaveHF Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Stores an ICD procedure; vFileIEN goes first, followed by procedure, visit and patient
        /// IENs.
        /// </summary>
        public static OperationResult SaveICDProcedure(long vFileIEN, long icdProcIEN, long visitIEN, long patientIEN)
        {
            try
            {
                var response = RPCClient.CallString("BGOVPRC SET", Params(vFileIEN.ToString(), icdProcIEN.ToString(), visitIEN.ToString(), patientIEN.ToString()));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveICDProcedure error " + exp.Message, "SaveICDProcedure Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Saves an item; the narrative is cut to at most 240 characters, e.g. a 300-character
        /// narrative sends its first 240.
        /// </summary>
        public static OperationResult SaveItem(SuperBillRecord sb, ItemRecord item)
        {
            string response;
            try
            {
                response = RPCClient.CallString("BGOCPTPR SETITEM", Params(sb.Record.SIEN,
                            item.IEN.ToString(), item.Narrative.Substring(0, Math.Min(item.Narrative.Length, 240)), "",
                            item.CPTCode, "", "1",
                            item.ItemIEN.ToString()));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveItem error " + exp.Message, "SaveItem Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// The provider IEN is the thirteenth piece, after nine empty ones, so the count of empty
        /// arguments decides where it lands.
        /// </summary>
        public static OperationResult SaveSkinTest(long visitIEN, long patientIEN, long testIEN, long providerIEN)
        {

            try
            {
                var response = RPCClient.CallString("BGOVSK SET", Params(visitIEN.ToString(), "", patientIEN.ToString(), testIEN.ToString(),
                            "", "", "", "", "", "", "", "", providerIEN.ToString()));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveSkinTest error " + exp.Message, "SaveSkinTest Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Saves name, location, clinic stop, provider, the current user's Handle, SIEN, "0",
        /// provider class and an empty last piece. A null HospitalLocation, ClinicStop, Provider or
        /// ProviderClass throws and is shown as a SaveSuperBill error.
        /// </summary>
        public static OperationResult SaveSuperBill(SuperBillRecord superBill)
        {
            string response;
            try
            {
                response = RPCClient.CallString("BGOCPTPR SETCAT", Params(superBill.Record.Str, superBill.HospitalLocation.SIEN, superBill.ClinicStop.SIEN, superBill.Provider.SIEN,
                            Provider.Handle.ToString(), superBill.Record.SIEN, "0", superBill.ProviderClass.SIEN, ""));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveSuperBill error " + exp.Message, "SaveSuperBill Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Passes a caller-built parameter string through unchanged and parses the reply.
        /// </summary>
        public static OperationResult SaveVCPT(string param)
        {
            try
            {
                var response = RPCClient.CallString("BGOVCPT SET", param);

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveVCPT error " + exp.Message, "SaveVCPT Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Stores a purpose of visit with its seven values in the order of the method's parameters;
        /// the SNOMED concept id is sent as given.
        /// </summary>
        public static OperationResult SaveVPOV(long patientIEN, long visitIEN, long dxIEN, string icdCode, long locationIEN, long providerIEN, string abNormSNOMEDConceptID)
        {

            try
            {
                var response = RPCClient.CallString("BGOCPTP3 STORE", Params(patientIEN.ToString(), visitIEN.ToString(), dxIEN.ToString(), icdCode, locationIEN.ToString(), providerIEN.ToString(), abNormSNOMEDConceptID));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveVPOV error " + exp.Message, "SaveVPOV Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Adjusts or sets an item's frequency; any inc other than "-1" or "1" is sent as an empty
        /// piece, so only those two values reach the server.
        /// </summary>
        public static OperationResult SetFreq(long sbIEN, long itemIEN, string inc, string freq = "")
        {
            try
            {
                inc = (inc == "-1" || inc == "1") ? inc : "";
                var response = RPCClient.CallString("BGOCPTPR SETFREQ", Params(sbIEN.ToString(), itemIEN.ToString(), inc, freq));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SetFreq error " + exp.Message, "SetFreq Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Instance method over the static provider cache: the first call fills it, later calls
        /// only look up the id as a string key. Returns null when loading failed or the id is
        /// absent.
        /// </summary>
        public StringId GetProvider(int providerId)
        {
            StringId itm = null;
            if (_providers == null)
            {
                LoadProviders();
            }
            if (_providers != null && _providers.ContainsKey(providerId.ToString()))
            {
                itm = _providers[providerId.ToString()];
            }
            return itm;

        }

        /// <summary>
        /// Turns a caret reply into an OperationResult: the first piece is the code, the second the
        /// message, and the flag is true unless the code starts with "-". A null reply counts as
        /// success with empty code and message. Example: "-3^Not found" gives code "-3", message
        /// "Not found" and a false flag.
        /// </summary>
        private static OperationResult GetOperationResult(string rpcResponse)
        {
            if (rpcResponse == null)
                return new OperationResult("", "", true);
            var values = rpcResponse.Split('^');
            if (values.Length == 1)
            {
                return new OperationResult(values[0], "", !values[0].StartsWith("-"));
            }
            if (values.Length > 1)
            {
                var result = new OperationResult(values[0], values[1], !values[0].StartsWith("-"));
                // For code "1068" a reply of exactly three pieces is parsed again from
                // rpcResponse.Piece("^", 3), so "1068^x^-2" ends as the result of parsing that
                // piece; any other piece count becomes a "-1" format error.
                if (result.Code == "1068")
                {
                    if (values.Length == 3)
                    {
                        result = GetOperationResult(rpcResponse.Piece("^", 3));
                    }
                    else
                    {
                        result = new OperationResult("-1", "RPC results format error: " + rpcResponse, false);
                    }
                }
                return result;
            }
            return new OperationResult("", "", true);
        }

        /// <summary>
        /// Builds a new dictionary and assigns it to _providers only after the whole reply is read,
        /// so a failing call leaves the previous value in place.
        /// </summary>
        private static void LoadProviders()
        {
            var provs = new Dictionary<string, StringId>();

            try
            {
                var resultValues = RPCClient.CallList("BEHOPTPL LISTSEL", "1");
                foreach (var row in resultValues)
                {
                    var prov = new StringId(row.Split('^'));
                    try
                    {
                        // Dictionary.Add throws ArgumentException for a key already present; that
                        // row is reported and skipped, so the first provider with a given SIEN is
                        // kept.
                        provs.Add(prov.SIEN, prov);
                    }
                    catch (ArgumentException exp)
                    {
                        MessageBox.Show("Duplicate Provider: (" + prov.SIEN + ") " + prov.Str + " found in BEHOPTPL LISTSEL\n\n" + exp.Message, "LoadProviders Error");
                    }
                }
                _providers = provs;
            }
            catch (Exception exp)
            {
                MessageBox.Show("Load Providers duplicates returned from BEHOPTPL LISTSEL\n\n" + exp.Message, "LoadProviders Error");
            }
        }

        /// <summary>
        /// Calls "BGOCPTPR CLONE" with the source SIEN first and the target SIEN second; swapping
        /// the arguments reverses the direction.
        /// </summary>
        public static OperationResult MergeSuperBills(SuperBillRecord fromSuperBill, SuperBillRecord toSuperBill)
        {
            try
            {
                var response = RPCClient.CallString("BGOCPTPR CLONE", Params(fromSuperBill.Record.SIEN, toSuperBill.Record.SIEN));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("MergeSuperBills error " + exp.Message, "MergeSuperBills Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Runs a superbill usage query; SIENs equal to "0" become empty pieces, each category flag
        /// is "1" or empty, and MaxHits is sent as a number.
        /// </summary>
        public static OperationResult QuerySuperBills(QueryRecord queryRecord)
        {
            try
            {
                var response = RPCClient.CallString("BGOCPTPR QUERY", Params(queryRecord.SuperBill.Record.SIEN,
                            (queryRecord.Provider.SIEN == "0" ? "" : queryRecord.Provider.SIEN),
                            (queryRecord.ClinicStop.SIEN == "0" ? "" : queryRecord.ClinicStop.SIEN),
                            (queryRecord.ProviderClass.SIEN == "0" ? "" : queryRecord.ProviderClass.SIEN),
                            (queryRecord.Location.SIEN == "0" ? "" : queryRecord.Location.SIEN),
                            queryRecord.StartDate.DateToFMDateStr().Piece(".", 1), queryRecord.EndDate.DateToFMDateStr().Piece(".", 1),
                            queryRecord.MaxHits.ToString(),
                            (queryRecord.IsMedical ? "1" : ""),
                            (queryRecord.IsSurgical ? "1" : ""),
                            (queryRecord.IsAnesthesia ? "1" : ""),
                            (queryRecord.IsLaboratory ? "1" : ""),
                            (queryRecord.IsRadiology ? "1" : ""),
                            (queryRecord.IsSupplies ? "1" : ""),
                            (queryRecord.IsThirdParty ? "1" : ""),
                            (queryRecord.IsPCC ? "1" : ""),
                            (queryRecord.IsCHS ? "1" : "")
                            ));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("QuerySuperBills error " + exp.Message, "QuerySuperBills Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Runs any command whose reply follows the status-code format; on an exception ReportError
        /// names RPCDelete, as that is the caller seen by FunctionName.
        /// </summary>
        public static OperationResult RPCDelete(string cmd, string param)
        {
            try
            {
                var response = RPCClient.CallString(cmd, param);

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                ReportError(FunctionName(), cmd, param, exp.Message);
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Saves an association with its Type upper-cased, booleans sent as "1" or empty, and
        /// Amount and Quantity as the last two pieces. No try block.
        /// </summary>
        public static OperationResult SaveAssociation(SuperBillRecord sb, ItemRecord item, AssociationRecord assoc)
        {
            var response = RPCClient.CallString("BGOCPTPR SETASSOC", Params(sb.Record.SIEN, item.ItemIEN.ToString(), assoc.Type.ToUpper(), assoc.ValueID.ToString(), assoc.IEN.ToString(),
                     (assoc.AutoAdd ? "1" : ""), (assoc.AutoDefault ? "1" : ""), (assoc.NoDups ? "1" : ""), assoc.Amount, assoc.Quantity));

            return GetOperationResult(response);
        }

        /// <summary>
        /// Returns the raw reply, not an OperationResult, so the caller checks the status itself.
        /// </summary>
        public static string SaveItemName(SuperBillRecord sb, ItemRecord item)
        {
            var response = RPCClient.CallString("BGOCPTPR SETNAME", Params(sb.Record.SIEN, item.ItemIEN.ToString(), item.Narrative));

            return response;
        }

        /// <summary>
        /// Sends the value to the server and updates the session cache under the same key format as
        /// GetParam only when ErrorCheck returns false, so GetParam then reads the new value
        /// without a server call.
        /// </summary>
        public static void SetParam(string param, object value)
        {
            var response = RPCClient.CallString("BGOUTL SETPARM", Params(param, value.ToString()));

            if (!ModShared.ErrorCheck(response, "Setting Parameter " + param))
            {
                Session.set_Param($"FENBEBEXParam_{MFunctions.Xlate(param, "-", "_")}", value);
            }
        }

        /// <summary>
        /// Frame 0 is this method and frame 1 its caller, so the name returned is the method that
        /// called FunctionName.
        /// </summary>
        private static string FunctionName()
        {
            var st = new System.Diagnostics.StackTrace();
            var sf = st.GetFrame(1);
            return sf.GetMethod().Name;
        }

        /// <summary>
        /// Disposing any instance disposes the shared static client and puts a new one in its
        /// place, as every static method here uses RPCClient afterwards.
        /// </summary>
        public void Dispose()
        {
            if (RPCClient != null)
            {
                RPCClient.Dispose();
                RPCClient = new RpcClient();
            }
        }

        /// <summary>
        /// Returns a "None" entry with id 0 first, followed by every reaction in reply order.
        /// </summary>
        public static ObservableCollection<ReactionRecord> GetReactions()
        {
            var results = new ObservableCollection<ReactionRecord>();

            try
            {
                var resultValues = RPCClient.CallList("BGOUTL DICLKUP", "9002084.8^^^^^^.03=1^^.01");
                var item = new ReactionRecord(0, "None", "None");
                results.Add(item);

                foreach (var row in resultValues)
                {
                    item = new ReactionRecord(row.Split('^'));
                    results.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetReactions error " + exp.Message, "GetReactions Error");
            }

            return results;
        }

        /// <summary>
        /// Builds a fixed list locally with no server call; codes run 0 to 4 and then 9. A new
        /// collection is returned on each call.
        /// </summary>
        public static ObservableCollection<IENTextRecord> GetDoseOverrides()
        {
            var list = new ObservableCollection<IENTextRecord>()
            {
                new IENTextRecord(0, "No Override"),
                new IENTextRecord(1, "Invalid - Bad Storage"),
                new IENTextRecord(2, "Invalid - Defective"),
                new IENTextRecord(3, "Invalid - Expired"),
                new IENTextRecord(4, "Invalid - Admin Error"),
                new IENTextRecord(9, "Forced Valid")
            };
            return list;
        }

        /// <summary>
        /// Loads the patient's vaccine eligibility rows in reply order; on error the rows read so
        /// far are kept.
        /// </summary>
        public static ObservableCollection<EligibilityRecord> GetVacEligibilitys(long patientIEN)
        {
            var results = new ObservableCollection<EligibilityRecord>();

            try
            {
                var resultValues = RPCClient.CallList("BGOVIMM2 GETELIG", patientIEN);
                EligibilityRecord item;
                foreach (var row in resultValues)
                {
                    item = new EligibilityRecord(row.Split('^'));
                    results.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetReactions error " + exp.Message, "GetReactions Error");
            }

            return results;
        }

        /// <summary>
        /// Reads one reply line, trims it and splits it on "^" into a VFCRecord; no try block, so
        /// RPC errors reach the caller.
        /// </summary>
        public static VFCRecord GetVacInfo(long patientIEN)
        {
            var resultValues = RPCClient.CallString("BGOVIMM GETVFC", patientIEN);

            return new VFCRecord(resultValues.Trim().Split('^'));
        }

        /// <summary>
        /// The first reply row supplies default lot, volume and VIS date from its first three
        /// pieces; each later row adds its second piece to Contraindications as a "--&gt; " line
        /// ending in CRLF.
        /// </summary>
        public static PatientImmRecord GetPatientImm(long patientIEN, long immIEN)
        {
            var pvi = new PatientImmRecord();

            try
            {
                var resultValues = RPCClient.CallList("BGOVIMM LOADIMM", Params(patientIEN.ToString(), immIEN.ToString()));
                var i = 0;
                foreach (var row in resultValues)
                {
                    var value = row.Split('^');
                    if (i == 0)
                    {
                        pvi.DefaultLot = value[0];
                        pvi.DefaultVolume = value[1];
                        pvi.DefaultVISDate = value[2];
                    }
                    else
                    {
                        pvi.Contraindications = pvi.Contraindications + "--> " + value[1] + "\r\n";
                    }
                    i++;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("LoadPatientIMM error " + exp.Message, "LoadPatientIMM Error");
            }
            return pvi;
        }

        public static ObservableCollection<LotRecord> GetLots(long immIEN)
        {
            var results = new ObservableCollection<LotRecord>();

            try
            {
                var resultValues = RPCClient.CallList("BGOVIMM LOT", immIEN);
                // The "(Lot Not Specified)" entry is added after the real lots, and only when the
                // server returned at least one row; an empty reply gives an empty collection.
                if (resultValues.Count > 0)
                {
                    foreach (var row in resultValues)
                    {
                        var item = new LotRecord(row.Split('^'));
                        results.Add(item);
                    }
                    {
                        var item = new LotRecord(0, "(Lot Not Specified)", "", "");
                        results.Add(item);
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetLots error " + exp.Message, "GetLots Error");
            }

            return results;
        }

        public static OperationResult SaveExam(string param)
        {
            try
            {
                var response = RPCClient.CallString("BGOVEXAM SET", param);

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveExam error " + exp.Message, "SaveExam Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// The list starts with "(None selected)" and then holds each result row as returned, so
        /// index 0 is the placeholder.
        /// </summary>
        public static ObservableCollection<string> GetResults(long examIEN)
        {
            var results = new ObservableCollection<string>() { "(None selected)" };
            try
            {
                var resultValues = RPCClient.CallList("BGOVEXAM GETRSLTS", examIEN);

                foreach (var row in resultValues)
                {
                    results.Add(row);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetResults error " + exp.Message, "GetResults Error");
            }

            return results;
        }

        public static OperationResult SaveTopic(string param)
        {
            try
            {
                var response = RPCClient.CallString("BGOVPED SET", param);

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveTopic error " + exp.Message, "SaveTopic Error");
            }
            return GetOperationResult("-1");
        }

        public static OperationResult SaveVaccineContraIndication(long patientIEN, long vaccineRecordIEN, long reactionIEN)
        {
            try
            {
                var response = RPCClient.CallString("BGOVIMM SETCONT", Params(patientIEN.ToString(), vaccineRecordIEN.ToString(), reactionIEN.ToString()));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveVaccineContraindication error " + exp.Message, "SaveVaccineContraindication Error");
            }
            return GetOperationResult("-1");
        }

        public static OperationResult SaveImmunization(string param)
        {
            try
            {
                var response = RPCClient.CallString("BGOVIMM SET", param);

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveImmunization error " + exp.Message, "SaveImmunization Error");
            }
            return GetOperationResult("-1");
        }

        public static OperationResult SaveImmunizationRefusal(string param)
        {
            try
            {
                var response = RPCClient.CallString("BGOREF SET", param);

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("SaveImmunizationRefusal error " + exp.Message, "SaveImmunizationRefusal Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// Same row handling as GetSuperBillManagers, with "Immunizations" sent as the parameter.
        /// </summary>
        public static ObservableCollection<StringId> GetImmRefusalReasons()
        {
            var items = new ObservableCollection<StringId>();

            try
            {
                var resultValues = RPCClient.CallList("BGOREF GETREA", "Immunizations");

                foreach (var row in resultValues)
                {
                    var sid = row.Split('^');
                    var item = sid[0].StartsWith("-") ? new StringId("Error: " + sid[1], sid[0]) : new StringId(sid[0], sid[1]);
                    items.Add(item);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show("GetImmRefusalReasons error " + exp.Message, "GetImmRefusalReasons Error");
            }

            return items;
        }

        /// <summary>
        /// True only when the reply is exactly "1"; any other reply or an exception gives false.
        /// </summary>
        public static bool CanDeleteProblem(long probIEN)
        {
            try
            {
                var response = RPCClient.CallString("BGOPROB2 CHK", probIEN);

                return response == "1";
            }
            catch (Exception exp)
            {
                MessageBox.Show("CanDeleteProblem error " + exp.Message, "CanDeleteProblem  Error");
            }
            return false;
        }

        /// <summary>
        /// Sends the problem IEN with "E" in the third piece and empty pieces elsewhere.
        /// </summary>
        public static OperationResult DeleteProblem(long probIEN)
        {
            try
            {
                var response = RPCClient.CallString("BGOPROB DEL", Params(probIEN.ToString(), "", "E", "", ""));

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("DeleteProblem error " + exp.Message, "DeleteProblem Error");
            }
            return GetOperationResult("-1");
        }

        public static OperationResult DeletePOV(POVRecord pov)
        {
            try
            {
                // The POV IEN and its problem IEN are passed as two separate RPC arguments, not
                // joined with Params.
                var response = RPCClient.CallString("BGOVPOV DEL", pov.IEN, pov.ProblemIEN);

                return GetOperationResult(response);
            }
            catch (Exception exp)
            {
                MessageBox.Show("DeletePOV error " + exp.Message, "DeletePOV Error");
            }
            return GetOperationResult("-1");
        }

        /// <summary>
        /// True only when the reply is exactly "1"; no try block, so exceptions reach the caller.
        /// </summary>
        public static bool GetShowAbNorm(long snomedDescID, string type)
        {
            var response = RPCClient.CallString("BGOVPOV1 QUALLK", snomedDescID, type);

            return response == "1";
        }

        /// <summary>
        /// Reads the parameter list named "FENBEBEX NORMAL/ABNORMAL" and returns its rows; on
        /// failure an error is shown and an empty list is returned.
        /// </summary>
        public static List<string> GetFindingHeaders()
        {
            var findingHeaders = new List<string>();
            try
            {
                var results = RPCClient.CallList("CIAVMRPC GETPARLI", "FENBEBEX NORMAL/ABNORMAL");
                findingHeaders.AddRange(results);
            }
            catch (Exception exp)
            {
                Utility.ShowError("Exception getting Findings Headers: " + exp.Message, "GetFindingHeaders Exception");
            }
            return findingHeaders;
        }
    }
}
