using System.Collections.Generic;
using CALTANIX.ViewModel;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;

namespace CALTANIX.Service
{
    /// <summary>
    /// Calls the health record system for one patient; every member takes the current CSS_Session,
    /// so implementations depend on an open session.
    /// </summary>
    public interface IRpcCall
    {
        /// <summary>
        /// With visitDate left null, all of the patient's visits are returned; a value narrows the
        /// list to that date.
        /// </summary>
        List<VisitViewModel> GetAllVisitsByPatient(CSS_Session session, ICSS_Patient patient, string visitDate = null);
        

        /// <summary>
        ///     This call checks to see if a patient has at least one active PHR.
        /// </summary>
        /// <param name="session">The Cache CPRS session.</param>
        /// <param name="patient">The patient object to be queried.</param>
        /// <returns>Returns a boolean value where TRUE means at one active PHR exists 
        ///     and FALSE means that no active PHRs exist.</returns>
        bool PatientHasActivePHR(CSS_Session session, ICSS_Patient patient);


        bool DoNotGenerateSummaryPatientHasActivePhr(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter);


        bool DoNotGenerateSummaryPatientDeclines(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter);


        /// <summary>
        /// Returns one entry per visit on the given date.
        /// </summary>
        List<string> GetClinicalSummaryForAllVisitsOnOneDate(CSS_Session session, ICSS_Patient patient, System.DateTime date);


        List<string> GetTransitionOfCareForAllVisitsOnOneDate(CSS_Session session, ICSS_Patient patient, System.DateTime date);


        string BehoCcdUrl(CSS_Session session);


        /// <summary>
        /// When visit is null, referrals are looked up from the encounter alone.
        /// </summary>
        List<ReferralTabViewModel> GetReferrals(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter, VisitViewModel visit=null);

        List<ReferralTabViewModel> GetReferralsForDateOfService(CSS_Session session, ICSS_Patient patient,
            ICSS_Encounter encounter);

        /// <summary>
        /// The document kind is chosen by docType and the visit by visitId, both passed as strings.
        /// </summary>
        string GetSummaryForOneVisit (string docType, string visitId, CSS_Session session, ICSS_Patient patient);


        string GetVELRATOWebServiceEndPoint(CSS_Session session);

        List<ReferralTabViewModel> GetAllReferrals(CSS_Session session, ICSS_Patient patient, ICSS_Encounter encounter);
    }
}
