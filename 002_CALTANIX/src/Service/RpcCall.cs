/*
 * Wraps remote procedure calls into typed results for the CCDA screens: storing "do not generate
 * summary" decisions, listing visits and referrals, and reading parameters and imaging
 * credentials. Visit data comes from caret-delimited lines returned by the visit-list RPC.
 * GetAllVisitsByPatient turns those lines into VisitViewModel objects and, as a side effect,
 * stores a date-grouped XML rendering in SelectVisitXml. The referral methods call the
 * get-referral RPC for each visit and split its quoted, comma-joined reply with SplitListByCommas.
 * They then attach the visit's date, time, location and status to each referral. Some methods use
 * the session passed in, while others go through the static VCInit session.
 */
using System;
using FENLEVEL.VC.Common;
using CALTANIX.ViewModel;
using System.Collections.Generic;
using System.Linq;

using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using static CALTANIX.Keys;

using System.Globalization;

using System.Windows.Forms;

using StringExtensions = CALTANIX.Keys.StringExtensions;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;

using System.Xml.Serialization;


namespace CALTANIX.Service
{
  public class RpcCall : IRpcCall
  {
    /// <summary>
    /// Holds the last visit XML built by GetAllVisitsByPatient; it is left unchanged when no visits
    /// match or when the built XML fails the validity check.
    /// </summary>
    public string SelectVisitXml { get; set; }

    #region Core RPC Methods

    /// <summary>
    /// Sends the action and document type for one visit, with the visit IEN wrapped in a
    /// one-element array and the referral IEN passed as a plain string.
    /// </summary>
    public bool CallStoreSn(CSS_Session session, ICSS_Patient patient, string action, string documentType, string visitIen, string referralIen, string documentId)
    {
      var referrals = new object[1];
      var visits = new object[1];
      visits[0] = visitIen;
      referrals[0] = referralIen;
      var result = session.CallRPCStr("BEHOCCD STORESN", new object[] { patient.Handle, visits, action, documentType, referralIen, documentId });
      
      if (!string.IsNullOrEmpty(result))
      {
        
        // Success is read from the first caret field only: a reply "1^..." gives true, "0^..."
        // gives false, and an empty or null reply also gives false.
        var rpcResult = result.Split('^');
        if (rpcResult[0] != "0")
        {
          return true;
        }
        return false;
      }
      return false;
    }

    /// <summary>
    /// Records action "P" with document type "C" for the encounter's referrals and returns true
    /// unless the reply is empty or starts with "0".
    /// </summary>
    public bool DoNotGenerateSummaryPatientHasActivePhr(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter)
    {
      var visits = new object[1];
      string encounterxx = encounter.Handle.ToString(CultureInfo.InvariantCulture);
      visits[0] = encounterxx;

      var referrals = GetReferrals(session, patient, encounter);
      var referralIens = new object[referrals.Count];
      var i = 0;
      foreach (var referral in referrals)
      {
        referralIens[i] = referral.ReferralIen;
        // The visit slot starts as the encounter handle but is overwritten for each referral, so
        // when referrals exist the last referral's VisitId is the one sent.
        visits[0] = referral.VisitId;
        i++;
      }
      var result = session.CallRPCStr("BEHOCCD STORESN", new object[] { patient.Handle, visits, "P", "C", referralIens, null });
      if (!string.IsNullOrEmpty(result))
      {
        var msg = result.Split('^');
        //if first word is 0

        if (msg[0] == "0")
        {
          // On a "0" reply the third caret field, when present, is shown to the user as the
          // reason.
          if (msg.Length > 2)
            System.Windows.Forms.MessageBox.Show(msg[2], "CCDA");
          return false;
        }
        
        return true;
      }

      return false;
    }

    /// <summary>
    /// Follows the same flow as DoNotGenerateSummaryPatientHasActivePhr but sends action "R"; any
    /// exception from the RPC is shown in a message box and the method returns false.
    /// </summary>
    public bool DoNotGenerateSummaryPatientDeclines(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter)
    {
      var visits = new object[1];
      string encounterxx = encounter.Handle.ToString(CultureInfo.InvariantCulture);
      visits[0] = encounterxx;
      var referrals = GetReferrals(session, patient, encounter);
      var referralIens = new object[referrals.Count];
      var i = 0;
      foreach (var referral in referrals)
      {
        referralIens[i] = referral.ReferralIen;
        visits[0] = referral.VisitId;
        i++;
      }
      try
      {
        var result = session.CallRPCStr("BEHOCCD STORESN", new object[] { patient.Handle, visits, "R", "C", referralIens, null });

        if (result == null)
          return false;
        if (!string.IsNullOrEmpty(result))
        {
          var msg = result.Split('^');
          //if first word is 0

          if (msg[0] == "0")
          {
            if (msg.Length > 2)
              System.Windows.Forms.MessageBox.Show(msg[2], "CCDA");
            return false;
          }
        
          return true;
        }
      }
      catch (Exception e)
      {
        System.Windows.Forms.MessageBox.Show(e.Message, "Do Not Generate Summary - Patient Declines");
      }

      return false;
    }

    public string GetRequestorDuz(CSS_Session session)
    {
      // Returns the first caret field of the user info reply; for example "123^NAME^..." gives
      // "123".
      var userinfo = session.CallRPCStr("BEHOUSCX USERINFO", 0);

      var userinfos = userinfo.Split('^');

      return userinfos[0];
    }
    /// <summary>
    /// Retrieves and package the data from the RPC
    /// </summary>
    /// <param name="docType">the document type that the user selects</param>
    /// <param name="visitId">the visit ID for the visit in question</param>
    /// <returns>returns the supplied data as an XML string</returns>
    public string GetSummaryForOneVisit(string docType, string visitId, CSS_Session session, ICSS_Patient patient)
    {
      // The patient handle is formatted with the invariant culture, so the identifier passed to
      // CreateCcdaDocument2 carries no culture-specific digit formatting.
      CcdaDocumentService ccdaProvider = new CcdaDocumentService();

      string xml = ccdaProvider.CreateCcdaDocument2(docType, patient.Handle.ToString(CultureInfo.InvariantCulture),
                                                                visitId, session);

      return xml;
    }

    public List<string> GetClinicalSummaryForAllVisitsOnOneDate(CSS_Session session, ICSS_Patient patient, DateTime date)
    {
      // Returns a new empty list whatever the arguments are, and makes no RPC.
      var returnList = new List<string>();
      return returnList;
    }

    public List<string> GetTransitionOfCareForAllVisitsOnOneDate(CSS_Session session, ICSS_Patient patient, DateTime date)
    {
      // Returns a new empty list whatever the arguments are, and makes no RPC.
      var returnList = new List<string>();
      return returnList;
    }

    public bool PatientHasActivePHR(CSS_Session session, ICSS_Patient patient)
    {
      // Any reply other than exactly "0" counts as an active PHR, including an empty string.
      return session.CallRPCStr("BEHOCCD PHR", patient.Handle) != "0";
    }
    public string SearchRangeStart()
    {
      // Reads the parameter through the static VCInit session rather than a session argument.
      return VCInit.VCSession().CallRPCStr("CIAVMRPC GETPAR", "BEHOENCX SEARCH RANGE START");
    }
    public string GetCCDASaveLocation()
    {
      return VCInit.VCSession().CallRPCStr("CIAVMRPC GETPAR", "BEHOCCD SAVE");
    }

    /// <summary>
    /// Fetches the patient's whole visit list again and returns the fourth caret field of the first
    /// line whose first field equals visitStr exactly. Returns an empty string when the call gives
    /// null or no line matches.
    /// </summary>
    private string GetVisitStatus(CSS_Session session, ICSS_Patient patient, string visitStr)
    {

      var visitTemp = session.CallRPCText("BEHOENCX VISITLST",
                                        new[]
                                        {
                                          patient.Handle.ToString(CultureInfo.InvariantCulture),
                                          "", "", "", "", "1"
                                        });
      if (visitTemp == null)
        return "";

      // Splitting on both CRLF and a bare newline yields one entry per visit line with either line
      // ending.
      var lines = visitTemp.Split(new[] {CcdaXmlTags.Crlf, "\n"}, StringSplitOptions.None);
      foreach (var line in lines)
      {
        var tokens = line.Split('^');
        if (tokens.Length > 2 && tokens[0] == visitStr)
        {
          return tokens[3];
        }
      }
      return "";
    }



    /// <summary>
    /// Retrieves and package the data from the RPC
    /// </summary>
    /// <param name="visitInfo">the visit date for the patient</param>
    /// <returns>list of visits</returns>
    public List<VisitViewModel> GetAllVisitsByPatient(CSS_Session session, ICSS_Patient patient, string visitInfo = null)
    {
      // The visitInfo argument selects the filter: null keeps every visit, a numeric string keeps
      // the visit with that VisitId, and any other text is compared with the visit's short date
      // string in the current culture.
      var visits = new List<VisitViewModel>();
      var visitTemp = session.CallRPCText("BEHOENCX VISITLST",
                                        new[]
                                        {
                                          patient.Handle.ToString(CultureInfo.InvariantCulture),
                                          "", "", "", "", "1"
                                        });

      //no results
      if (visitTemp == null)
        return visits;
      //split out a bunch of lines based on the return char and the \n
      var lines = visitTemp.Split(new[] { CcdaXmlTags.Crlf, "\n" }, StringSplitOptions.None);
      //iterate over every line
      foreach (var line in lines)
      {
        
        var vis = new VisitViewModel();
        //split by ^ char to get the visit value, time, status and .....
        var results = line.Split('^');

        if (results.Length > 2)
        {
          var visSubstrings = results[0].Split(';');
          if (visSubstrings.Any())
          {
            // The second semicolon field of the visit descriptor is converted by
            // DateFunctions.FMDateStrToDate into the visit's date and time.
            var timeSig = DateFunctions.FMDateStrToDate(visSubstrings[1]);

            vis.Date = timeSig;

          }
          else
          {
            vis.Date = DateTime.MinValue;
          }

          vis.VisitDescriptor = results[0];
          var descr = vis.VisitDescriptor.Split(';');

          // The fourth semicolon field of the descriptor is used as both VisitId and VisitIEN; for
          // example, the descriptor "a;b;c;d" gives "d".
          vis.VisitId = descr[3];
          vis.VisitIEN = descr[3];
          vis.Location = results[1];
          vis.VisitString = results[2];
          vis.Status = results[3];

          if (visitInfo == null)
            visits.Add(vis);
          else if (visitInfo.IsNumber())
          {
            if (vis.VisitId == visitInfo)
              visits.Add(vis);
          }
          else
          {
            string visDate = vis.Date.ToShortDateString();
            if (visDate == visitInfo)
              visits.Add(vis);
          }
        }
      }
      // Sorting by date puts same-day visits next to each other, which the XML loop relies on to
      // open and close exactly one element per date.
      visits = visits.OrderBy(c => c.Date).ToList();

      if (visits.Count == 0)
        return visits;

      var xml = new StringBuilder();

      xml.Append(XmlElements.XmlHeader);
      xml.Append("<Visits>");
      var counter = 0;
      string currDate = "";
      foreach (var visit in visits)
      {
        var date = visit.Date.ToShortDateString();
     
        // Element names are the short date with slashes replaced by underscores and an underscore
        // prefix, because XML names cannot start with a digit; for example, a/b/c becomes _a_b_c.
        string element = "_" + date.Replace('/', '_');
        // When the date changes, the previous date element is closed and a new one is opened. The
        // close is skipped for the first visit, where counter is 0, and the last element is closed
        // after the loop.
        if (currDate != date)
        {
          if (counter > 0)
            xml.Append("</_" + currDate.Replace('/','_') + ">");
          xml.Append("<" + element + ">");
        }

        xml.Append("<Visit id=\"" + visit.VisitDescriptor + "\">");
        // Location and status pass through SecurityElement.Escape, so characters such as & and <
        // become XML entities inside the element text.
        xml.Append(" Visit Detail: (" +
                                        "Time: " + visit.Date.ToShortTimeString() + "; " +
                                        "Location: " + System.Security.SecurityElement.Escape(visit.Location) + "; " +
                                        "Status: " + System.Security.SecurityElement.Escape(visit.Status) + "; " +
                                        "ID: " + visit.VisitId +
                                        ")");
        xml.Append("</Visit>");

        currDate = date;
        counter++;
      }
      xml.Append("</_" + currDate.Replace('/', '_') + ">");
      xml.Append("</Visits>");

      // The XML is stored only when Functions.XmlIsValid accepts it; the sorted visit list is
      // returned either way.
      if (Functions.XmlIsValid(xml.ToString()))
        SelectVisitXml = xml.ToString();

      return visits;
    }

    public string BehoCcdUrl(CSS_Session session)
    {
      // Uses the static VCInit call, so the session argument plays no part in the result.
      return VCInit.CallRPCStr("CIAVMRPC GETPAR", "BEHOCCD URL");
    }

    /// <summary>
    /// Without a visit, the encounter handle is the visit IEN and the status is looked up from the
    /// encounter's VisitStr. With a visit, the last semicolon field of its descriptor is the IEN
    /// and the visit's own Status is displayed.
    /// </summary>
    public List<ReferralTabViewModel> GetReferrals(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter, VisitViewModel visit=null)
    {
      string visitIen;
      string status;

      
      if (visit == null)
      {
        visitIen = encounter.Handle.ToString(CultureInfo.InvariantCulture);
        status = GetVisitStatus(session, patient, encounter.VisitStr);
      }
      else
      {
        var visitDescrSubstrings = visit.VisitDescriptor.Split(';');
        visitIen = visitDescrSubstrings[visitDescrSubstrings.Length-1];
        status = GetVisitStatus(session, patient, visit.VisitDescriptor);
      }
      
      

      var results = new List<ReferralTabViewModel>();
      // The RPC argument is an object array whose single element is a string array holding the
      // visit IEN.
      var visitIenArray = new [] { "" };
      visitIenArray.SetValue(visitIen, 0);
      var array = new object[1] { "" };
      array.SetValue(visitIenArray, 0);

      var referrals = session.CallRPCList("BEHOCCD GETREF", array);

      if (referrals == null)
        return results;

      var lines = SplitListByCommas(referrals);
      foreach (var line in lines)
      {
        var referralsArray = line.Split('^');

        // Caret fields map as follows: 1 is the referral IEN, 3 the type, 4 the status, 5 the
        // reference number, 6 the fax, 8 the email and 9 the vendor with quotes stripped.
        // ReferenceDetail and VisitDescriptor get the same summary text, and Convert.ToInt32
        // throws a FormatException if the visit IEN is not an integer.
        results.Add(new ReferralTabViewModel
                                     {
                                         VisitId = System.Convert.ToInt32(visitIen),
                                         ReferralIen = referralsArray[1],
                                         Type = referralsArray[3],
                                         Status = referralsArray[4],
                                         ReferenceNumber = referralsArray[5],
                                         FaxNumber = referralsArray[6],
                                         Email = referralsArray[8],
                                         Vendor = referralsArray[9].Replace("\"", ""),
                                         ReferenceDetail = " Reference Detail: (" +
                                                           "Ref#: " + referralsArray[5] + "; " +
                                                           "RefType: " + referralsArray[3] + "; " +
                                                           "Status: " + referralsArray[4] + "; " +
                                                           "Vendor: " + referralsArray[9].Replace("\"", "") + "; " +
                                                            "Email: " + referralsArray[8] + "; " +
                                                            "Fax: " + referralsArray[6] + ")",
                                         VisitDescriptor = " Reference Detail: (" +
                                                           "Ref#: " + referralsArray[5] + "; " +
                                                           "RefType: " + referralsArray[3] + "; " +
                                                           "Status: " + referralsArray[4] + "; " +
                                                           "Vendor: " + referralsArray[9].Replace("\"", "") + "; " +
                                                            "Email: " + referralsArray[8] + "; " +
                                                            "Fax: " + referralsArray[6] + ")",

                                         VisitLocation = visit == null ? encounter.LocationName : visit.Location,
                                       VisitDate = visit == null ? encounter.DateTime.ToShortDateString() : visit.Date.ToShortDateString(),
                                       VisitTime = visit == null ? encounter.DateTime.ToShortTimeString() : visit.Date.ToShortTimeString(),

                                       VisitStatus = visit == null ? status : visit.Status
                                     });

          

      }
      return results;
    }

    /// <summary>
    /// Method to return only the referrals of the visits whose date matches the current patient's encounter date
    /// </summary>
    public List<ReferralTabViewModel> GetReferralsForDateOfService(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter)
    {
      // Loads every visit, keeps those whose short date equals the encounter's short date, and
      // gathers GetReferrals for each one. Each of those calls fetches the visit list again to
      // look up status.
      var serviceCallRefs = new List<ReferralTabViewModel>();

      string modalDate = encounter.DateTime.ToShortDateString();

      var dateFilteredVisits = GetAllVisitsByPatient(session, patient);

      foreach (VisitViewModel visit in dateFilteredVisits)
      {
        string visitmodaldate = visit.Date.ToShortDateString();
        if ( visitmodaldate == modalDate )
        {
          var visitReferrals = GetReferrals(session, patient, encounter, visit);
          serviceCallRefs.AddRange(visitReferrals);
        }

      }
      return serviceCallRefs;


    }

    /// <summary>
    /// Builds the list of referrals by obtaining the visits list first.
    /// </summary>
    /// <param name="patient">the patient thats being processed. should be the same one as the session</param>
    /// <returns>list of referrals</returns>
    public List<ReferralTabViewModel> GetAllReferrals(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter)
    {
      var results = new List<ReferralTabViewModel>();

      // Calls the referral RPC once per visit and joins the raw replies into one string, which
      // SplitListByCommas then breaks into quoted records; a null reply adds nothing to the
      // string.
      List<VisitViewModel> visits = GetAllVisitsByPatient(session, patient);
      string visitIen = "";
      foreach (VisitViewModel visit in visits)
      {
        var visitIenArray = new[] { "" };
        visitIenArray.SetValue(visit.VisitId, 0);
        var array = new object[1] { "" };
        array.SetValue(visitIenArray, 0);
        visitIen += session.CallRPCList("BEHOCCD GETREF", array);
        

      }

      System.Collections.Generic.IEnumerable<string> lines = SplitListByCommas(visitIen);

      foreach (string line in lines)
      {
        
        string[] visitReferrals = line.Split('^');


        // The first caret field is the referral's visit IEN with its quote removed. It is matched
        // against VisitId to copy status, date, time and location, which stay empty when no visit
        // matches.
        string refVisitIen = visitReferrals[0].Replace("\"", "");
        string status ="";
        string visitDate = "";
        string visitTime = "";
        string visitLoc = "";

        foreach (VisitViewModel visit in visits)
        {
          if (visit.VisitId == refVisitIen)
          {
            status = visit.Status;
            visitDate = visit.Date.ToShortDateString();
            visitTime = visit.Date.ToShortTimeString();
            visitLoc = visit.Location;
            break;
          }

        }
        
        results.Add(new ReferralTabViewModel
        {
          VisitId = System.Convert.ToInt32(refVisitIen),
          ReferralIen = visitReferrals[1],
          Type = visitReferrals[3],
          Status = visitReferrals[4],

          ReferenceNumber = visitReferrals[5],
          FaxNumber = visitReferrals[6],
          Email = visitReferrals[8],
          Vendor = visitReferrals[9].Replace("\"", ""),

          ReferenceDetail = "Reference Detail: (" +
                                                           "Ref#: " + visitReferrals[5] + "; " +
                                                           "RefType: " + visitReferrals[3] + "; " +
                                                           "Status: " + visitReferrals[4] + "; " +
                                                           "Vendor: " + visitReferrals[9].Replace("\"", "") + "; " +
                                                            "Email: " + visitReferrals[8] + "; " +
                                                            "Fax: " + visitReferrals[6] + ")",
          VisitDescriptor = "Reference Detail: (" +
                                                           "Ref#: " + visitReferrals[5] + "; " +
                                                           "RefType: " + visitReferrals[3] + "; " +
                                                           "Status: " + visitReferrals[4] + "; " +
                                                            "Vendor: " + visitReferrals[9].Replace("\"", "") + "; " +
                                                            "Email: " + visitReferrals[8] + "; " +
                                                            "Fax: " + visitReferrals[6] + ")",
          VisitLocation = visitLoc,
          VisitDate = visitDate,
          VisitTime = visitTime,
          VisitStatus = status
        });
      }
      return results;
    }

    /// <summary>
    /// Splits a list by commas, but can ignore the commas in a person's name.
    /// </summary>
    /// <param name="input">List to split by the comma</param>
    /// <returns>List of each row</returns>
    private static System.Collections.Generic.IEnumerable<string> SplitListByCommas(string input)
    {
      // Returns null for null input. The pattern captures each double-quoted run with its quotes,
      // so commas inside quotes stay in one record and commas between records are dropped. For
      // example, "a^b,c","d" yields "a^b,c" and "d" with quotes kept, which is why callers strip
      // quotes from the first and last caret fields.
      if (input == null)
        return null;

      var r = new Regex("(\"(?:[^\"]*)\")", RegexOptions.Compiled);

      return r.Matches(input).Cast<Match>().Select(match => match.Value.TrimStart(',')).ToList();
    }
    #endregion

    #region Private Methods

    public string GetVELRATOWebServiceEndPoint(CSS_Session session)
    {
      // Unlike BehoCcdUrl, this reads the URL parameter through the passed session; an empty value
      // triggers a message box but is still returned.
      var wcfUrl = session.CallRPCStr("CIAVMRPC GETPAR", "BEHOCCD URL");
      if (wcfUrl.Length < 1)
      {
        //error handling
        MessageBox.Show("Error Calling RPC: CIAVMRPC GETPAR", "Get VELRATO Web Service End Point");
      }
      return wcfUrl;
    }

    public void SendAlert(string[] details)
    {
      // The indexes line up with the ReferenceDetail text built in GetReferrals when it is split
      // at its semicolons: part 3 holds "Vendor: ..." and part 5 holds "Fax: ...)". The labels and
      // the closing parenthesis are removed before sending.
      string transport = details[3].Replace("Vendor: ", "").Trim();
      string transportId = details[5].Replace("Fax: ", "").Trim();
      transportId = transportId.Replace(")", "");
      VCInit.VCSession().CallRPCStr("BEHOCCD SNDALRT", new object[] { VCInit.VCPatient().Handle, transport, transportId });
    }

    #endregion

    /// <summary>
    /// Retrieves the imaging access and verify codes for the current user.
    /// </summary>
    public void GetVistaImagingAccessAndVerifyInfo(ref string access, ref string verify)
    {
      string airRpcResponse = VCInit.VCSession().CallRPCStr("BEHOCCD ACCESS", new object[] { VCInit.VCUser().Handle });
      // The reply carries the two codes separated by a tab (character 9); with fewer than two
      // parts, the ref arguments keep their incoming values.
      string[] responseArray = airRpcResponse.Split(Convert.ToChar(9));

      if (responseArray.Length > 1)
      {
        access = responseArray[0];
        verify = responseArray[1];
      }
    }

    public void GetVistaImagingAccessAndVerifyInfoForActiveX(ref string access, ref string verify)
    {
      // Passes null and 1 instead of the user handle. Both values are then run through
      // VistaCipher.Decrypt, including incoming values that were left in place when the reply had
      // fewer than two parts.
      string airRpcResponse = VCInit.VCSession().CallRPCStr("BEHOCCD ACCESS", new object[] { null, 1 });
      string[] responseArray = airRpcResponse.Split(Convert.ToChar(9));

      if (responseArray.Length > 1)
      {
        access = responseArray[0];
        verify = responseArray[1];
      }
      access = VistaCipher.Decrypt(access);
      verify = VistaCipher.Decrypt(verify);
    }

    public void GetVistaImagingIpAndPort(ref string ipAddress, ref string port)
    {
      string airRpcResponse = VCInit.CallRPCStr("CIAVMRPC GETPAR", "BEHOCCD XWB SERVERIP_PORT");

      // The parameter value is split at the colon into host and port; without a colon, both ref
      // arguments stay as they were.
      string[] responseArray = airRpcResponse.Split(':');

      if (responseArray.Length > 1)
      {
        ipAddress = responseArray[0];
        port = responseArray[1];
      }
    }
  }

}
