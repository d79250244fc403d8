/*
 * Serializes calls to the VCInit RPC layer behind one static lock and records each call's name and
 * arguments for error reporting. Both call methods take the lock, call TraceIn, make the call, and
 * call TraceOut only if it returns normally. On failure, TraceException shows a warning box built
 * from the recorded state and the exception is rethrown. The static fields carry this state
 * between the steps.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FENLEVEL.VC.Common;

namespace NORVOTRO.Templates
{
    public class RPCs
    {
        /// <summary>
        /// One lock is shared by both call methods, so calls made through this class run one at a
        /// time along with the trace fields they update.
        /// </summary>
        private static readonly object LockObj = new object();
        public static string LastRPC;
        private static object[] _lastArgs;
        private static bool _callStart;
        private static bool _callStop;

        /// <summary>
        /// retList is assigned only when the call returns normally; on failure the exception
        /// propagates to the caller.
        /// </summary>
        public static void CallRPCList(string rpcName, out ArrayList retList, params object[] args)
        {
            Monitor.Enter(LockObj);

            TraceIn(rpcName, args);
            var retVal = new ArrayList();

            try
            {
                VCInit.CallRPCList(rpcName, retVal, args);
                retList = retVal;
                TraceOut(retVal);
            }
            catch (Exception ex)
            {
                // This runs in the catch block, before the finally releases the lock, so other RPC
                // callers wait until the modal warning box is closed.
                TraceException(rpcName, ex);
                throw;
            }
            finally
            {
                Monitor.Exit(LockObj);
            }
        }

        public static string CallRPCStr(string rpcName, params object[] args)
        {
            Monitor.Enter(LockObj);

            TraceIn(rpcName, args);
            string retVal;

            try
            {
                retVal = VCInit.CallRPCStr(rpcName, args);
                TraceOut(retVal);
            }
            catch (Exception ex)
            {
                TraceException(rpcName, ex);
                throw;
            }
            finally
            {
                Monitor.Exit(LockObj);
            }
            return retVal;
        }

        /// <summary>
        /// If the call throws, callStart stays true and callStop false because TraceOut is never
        /// reached. TraceException checks for exactly that state before listing the arguments.
        /// </summary>
        private static void TraceIn(string rpcName, params object[] args)
        {
            LastRPC = rpcName;
            _lastArgs = args;
            _callStart = true;
            _callStop = false;
        }

        /// <summary>
        /// The results argument is not used; only the two flags change.
        /// </summary>
        private static void TraceOut(object results)
        {
            _callStop = true;
            _callStart = false;
        }

        public static void TraceException(string rpcName, Exception ex)
        {
            var msg = new StringBuilder();
            msg.Append(String.Format("Exception during RPC: {0}.", rpcName));
            msg.Append("\r" + String.Format("  Message:    {0}", ex.Message));
            msg.Append("\r" + String.Format("  StackTrace: {0}", ex.StackTrace));
            msg.Append("\r" + String.Format("  callStart:  {0}", _callStart));
            msg.Append("\r" + String.Format("  callStop:   {0}", _callStop));

            // If we are in the CallRPC, but CallStop has not been called, it's probably because the xfb in the lock is 
            // failing. This could mean the wrong RPC is being called or the wrong parameters are being sent.
            if (_callStart && !_callStop)
            {
                // Walk through the args of the current LastRPC and add them to the msg so we 
                // can easily see what RPC is being called and what parameters are being sent.
                msg.Append("\r  Call Arguments:");
                // Each argument goes on its own line, indented four spaces; a null element prints
                // as the word null.
                foreach (var arg in _lastArgs)
                {
                    if (arg != null)
                    {
                        // Only string arrays are expanded element by element, six spaces deep. Any
                        // other value, including other arrays, is printed through its ToString.
                        if (arg.GetType() == typeof (string[]))
                        {
                            msg.Append("\r    array");
                            var arr = arg as string[];
                            foreach (string s in arr)
                            {
                                msg.Append("\r" + String.Format("      {0}", s));
                            }
                        }
                        else
                        {
                            msg.Append("\r" + String.Format("    {0}", arg));
                        }
                    }
                    else
                    {
                        msg.Append("\r    null");
                    }
                }
            }

            MessageBox.Show(msg.ToString(), @"Unexpected RPC Exception", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    } //RPCs class
}
