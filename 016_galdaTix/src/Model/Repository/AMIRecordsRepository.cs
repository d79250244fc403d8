/*
 * Reads, adds, updates and deletes a patient's AMI records through RPC calls on an injected
 * client. AMIRecord.FromRecords and ToRecords convert between record objects and text lines. A
 * read parses a counted, length-prefixed list of lines. Each write sends a header line followed by
 * the record's lines and turns the reply into an OperationResult. Write failures thrown by the
 * client are logged and returned as a generic failed result instead of propagating. Adding a
 * record whose visit has Id 0 first fetches an encounter, so the record carries a real visit.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using galdaTix.Interface.Model;
using TorneRex.Interface.Rpc;
using TorneRex.Interface.Util;

namespace galdaTix.Model.Repository
{
    public class AMIRecordsRepository
    {
        private readonly IRpcClient _rpcClient;
        private readonly ILogger _logger;

        public AMIRecordsRepository(IRpcClient rpcClient, ILogger logger)
        {
            _rpcClient = rpcClient;
            _logger = logger;
        }

        public IList<AMIRecord> GetAMIRecords(StringId patient)
        {
            var amiRecords = new List<AMIRecord>();
            // The reply is a row count, then for each record a metadata line followed by that many
            // data lines. For example, ["2", "5^3^0", a, b, c, "7^1^1", d] gives record 5 with
            // lines a to c, not deleted, and record 7 with line d, deleted.
            var response = _rpcClient.CallList("BGOVAMI GET", patient.IEN);
            // A reply holding only the count line, or nothing, yields an empty list.
            if (response.Count > 1)
            {
                var rowCounter = Convert.ToInt32(response[0]);
                int currLine = 1;
                for (int i = 0; i < rowCounter; i++)
                {
                    //Index 0 = IEN^NumberOfRecords^Deleted
                    var metadata = response[currLine].Split('^');
                    var ien = metadata[0];
                    bool isDeleted = metadata[2] == "1";
                    int lineCount = Convert.ToInt32(metadata[1]);

                    // Steps past the metadata line to the data lines. Adding lineCount afterwards
                    // lands on the next record's metadata line.
                    currLine++;
                    var lines = response.Skip(currLine).Take(lineCount);
                    AMIRecord record = AMIRecord.FromRecords(ien, isDeleted, patient, lines);

                    amiRecords.Add(record);
                    currLine = currLine + lineCount;
                }
            }
            return amiRecords;
        }

        public OperationResult AddAMIRecord(AMIRecord record)
        {
            // An Id of 0 marks a visit with no encounter yet. CreateVisit fills in the Id and lock
            // state, or returns the visit unchanged if the lookup fails.
            if (record.Visit.Id == 0)
            {
                record.Visit = CreateVisit(record.Visit, record.Patient.IEN);
            }
            OperationResult result;
            IList<string> lines = AMIRecord.ToRecords(record);
            string[] request = new string[lines.Count + 1];
            // The header has an empty first field and the line count, e.g. "^4" for four lines.
            // UpdateAMIRecord sends the same call with the record's IEN in that first field.
            request[0] = string.Format("^{0}", lines.Count);
            lines.CopyTo(request, 1);
            try
            {
                // The array is cast to object so it is passed as a single argument rather than
                // spread out as separate arguments.
                string response = _rpcClient.CallString("BGOVAMI SET", (object)request);
                result = GetOperationResult(response);
            }
            catch (Exception ex)
            {
                result = GetExceptionOperationResult();
                _logger.Error("AddAMIRecord failed", ex);
            }
            return result;
        }

        public OperationResult UpdateAMIRecord(AMIRecord record)
        {
            OperationResult result;
            IList<string> lines = AMIRecord.ToRecords(record);
            string[] request = new string[lines.Count + 1];
            request[0] = string.Format("{0}^{1}", record.IEN, lines.Count);
            lines.CopyTo(request, 1);
            try
            {
                string response = _rpcClient.CallString("BGOVAMI SET", (object)request);
                result = GetOperationResult(response);
            }
            catch (Exception ex)
            {
                result = GetExceptionOperationResult();
                _logger.Error("UpdateAMIRecord failed", ex);
            }
            return result;
        }

        public OperationResult DeleteAMIRecord(AMIRecord record, AMIDeleteReason reason, string comments)
        {
            OperationResult result;
            // The request is IEN^reason^comments, with the reason enum sent as its integer value.
            string request = string.Format("{0}^{1}^{2}", record.IEN, (int)reason, comments);
            try
            {
                string response = _rpcClient.CallString("BGOVAMI DEL", request);
                result = GetOperationResult(response);
            }
            catch (Exception ex)
            {
                result = GetExceptionOperationResult();
                _logger.Error("DeleteAMIRecord failed", ex);
            }
            return result;
        }

        private OperationResult GetOperationResult(string rpcResponse)
        {
            // A reply with at least two caret fields has its first two fields passed to the
            // OperationResult constructor. A reply with no caret counts as success.
            var fields = rpcResponse.Split('^');
            if (fields.Length > 1)
            {
                return new OperationResult(fields[0], fields[1]);
            }
            return new OperationResult { StatusOk = true };
        }

        private OperationResult GetExceptionOperationResult()
        {
            return new OperationResult { StatusOk = false, ErrorMessage = "A system error ocurred."};
        }

        private Visit CreateVisit(Visit visit, string patientIen)
        {
            try{
                // Fetches the patient's encounter for the visit string and provider. In the
                // caret-split reply, field 5 is the encounter IEN and field 7 the lock flag, where
                // any value other than "0" means locked.
                string response = _rpcClient.CallString("BEHOENCX FETCH", patientIen, visit.VisitStr, visit.Provider.IEN, "1");
                var encounterFields = response.Split('^');
                long l;
                // If field 5 isn't a number the visit keeps Id 0. Any exception is logged, and the
                // visit is returned as it was.
                if (long.TryParse(encounterFields[5].Trim(), out l))
                {
                    visit.Id = l;    //Encounter ien
                    visit.IsLocked = encounterFields[7] != "0";  //Encounter Lock
                }
            }
            catch (Exception ex)
            {
                _logger.Error("CreateVisit failed", ex);
            }
           return visit;
}
}
}
