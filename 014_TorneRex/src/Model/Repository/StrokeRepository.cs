/*
 * Reads, creates, updates and deletes stroke records for a patient through RPC calls, converting
 * between StrokeRecord objects and the caret-delimited lines the server exchanges. Reading logs
 * and rethrows failures, while the write operations log them and return a failed OperationResult
 * instead. Adding a record whose visit has no id first creates that visit with a separate call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorneRex.Interface.Rpc;
using TorneRex.Interface.Util;

namespace TorneRex.Model.Repository
{
    public class StrokeRepository
    {
        #region Properties

        readonly IRpcClient _rpcClient;
        readonly ILogger _logger;

        #endregion

        #region Constructors
        public StrokeRepository(IRpcClient rpcClient, ILogger logger)
        {
            _rpcClient = rpcClient;
            _logger = logger;
        }
        #endregion // Constructors

        #region Methods
        public IList<StrokeRecord> GetStrokeRecords(StringId patient)
        {
            var strokes = new List<StrokeRecord>();

            try
            {
                var response = _rpcClient.CallList("BGOVSTR GET", patient.Ien);

                // A response of fewer than two lines gives an empty list; otherwise the first line
                // is the record count and each record is a header 'ien^lineCount^fullFlag'
                // followed by its lines.
                if (response.Count > 1)
                {
                    StrokeRecord strokeRecord = null;

                    // For example, lines "2", "12^3^1", a, b, c, "15^1^0", d give record 12 (full)
                    // from a, b, c as index moves from 1 to 2 to 5, then record 15 (not full) from
                    // d.
                    int count = Convert.ToInt32(response[0]);
                    int index = 1;
                    for (int i = 0; i < count; i++)
                    {
                        var parts = response[index].Split('^');
                        var recordIen = parts[0];
                        var fullRecord = parts[2] == "1";

                        var recordLength = Convert.ToInt32(parts[1]);
                        index += 1;

                        strokeRecord = StrokeRecord.FromRecords(recordIen, fullRecord, patient, response.Skip(index).Take(recordLength));

                        strokes.Add(strokeRecord);
                        index += recordLength;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error("GetStrokeRecords failed", e);
                throw;
            }

            return strokes;
        }

        internal OperationResult AddStrokeRecord(StrokeRecord record)
        {
            // Visit id 0 means the visit has no id yet; if CreateVisit gets none, the record is
            // still sent with the visit unchanged.
            if (record.Visit.Id == 0)
                record.Visit = CreateVisit(record.Visit, record.Patient.Ien);

            OperationResult operationResult;

            var records = StrokeRecord.ToRecords(record);
            var response = new string[records.Count + 1];
            // The ien part of the header is left empty, unlike UpdateStrokeRecord; with 4 record
            // lines the header is "^4".
            response[0] = String.Format("^{0}", records.Count);
            records.CopyTo(response, 1);

            try
            {
                var result = _rpcClient.CallString("BGOVSTR SET", new object[] { response });
                operationResult = GetOperationResult(result);
            }
            catch(Exception e)
            {
                 operationResult = GetExceptionOperationResult();
                _logger.Error("AddStrokeRecord failed", e);
            }
           
            return operationResult;
        }

        internal OperationResult UpdateStrokeRecord(StrokeRecord record)
        {
            OperationResult operationResult;
            var records = StrokeRecord.ToRecords(record);
            var response = new string[records.Count + 1];
            // The header carries the existing ien: ien 57 with 3 lines gives "57^3".
            response[0] = String.Format("{0}^{1}", record.Ien, records.Count);
            records.CopyTo(response, 1);

            try
            {
                var result = _rpcClient.CallString("BGOVSTR SET", new object[] { response });
                operationResult = GetOperationResult(result);
            }
            catch (Exception e)
            {
                operationResult = GetExceptionOperationResult();
                _logger.Error("UpdateStrokeRecord failed", e);
            }

            return operationResult;
        }

        internal OperationResult DeleteStrokeRecord(StrokeRecord record, Interface.Model.StrokeDeleteReason reason, 
            string reasonIfOther)
        {
            OperationResult operationResult;
            // Sends one line "ien^reasonNumber^text", with the reason as its numeric enum value.
            var response = String.Format("{0}^{1}^{2}", record.Ien, (int)reason, reasonIfOther);

            try
            {
                var result = _rpcClient.CallString("BGOVSTR DEL", response);
                operationResult = GetOperationResult(result);
            }
            catch (Exception e)
            {
                operationResult = GetExceptionOperationResult();
                _logger.Error("DeleteStrokeRecord failed", e);
            }

            return operationResult;
        }

        private OperationResult GetOperationResult(string rpcResponse)
        {
            // A response with a caret yields an OperationResult built from its first two fields;
            // one with no caret counts as success.
            var result = rpcResponse.Split('^');
            return result.Length > 1 
                ? new OperationResult(result[0], result[1]) 
                : new OperationResult{ StatusOk = true};
        }

        private OperationResult GetExceptionOperationResult()
        {
            return new OperationResult
                {
                    StatusOk = false,
                    ErrorMessage = "A system error ocurred."
                };
        }

        private Visit CreateVisit(Visit visit, string patientIen)
        {
            try
            {
                string result = this._rpcClient.CallString("BEHOENCX FETCH", patientIen, visit.VisitStr, visit.Provider.Ien,
                                                      "1");
                // Field 5 of the reply is the visit ien and field 7 the lock flag, any value but
                // "0" meaning locked; a non-numeric ien leaves the visit unchanged, and any
                // failure is only logged, so the caller still gets the visit back.
                string[] parts = result.Split('^');

                long visitIen;
                if (Int64.TryParse(parts[5].Trim(), out visitIen))
                {
                    visit.Id = visitIen;
                    visit.IsLocked = parts[7] != "0";
                }
            }
            catch (Exception e)
            {
                _logger.Error("CreateVisit failed", e);
            }
            return visit;
        }
        #endregion
    }
}
