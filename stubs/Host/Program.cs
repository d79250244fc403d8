// STAND-IN: the container's start.
//   Host.exe <ProgId or full class name> <data file> [method [args...]]
// Driver commands (README, "Start") are read from standard input, one a line, while the
// window is open; they reach modal dialogs too.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using HostStandIn;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Host.exe <ProgId or class> <data file> [method [args...]]  (commands on stdin)");
                return 2;
            }
            Console.Out.Flush();
            var output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
            Console.SetOut(output);
            RpcServer.Log = output;
            Container.Out = output;
            Application.EnableVisualStyles();
            Container.Start(args[1]);
            ReadCommands();

            if (args.Length > 2 && args[2] != "new")
            {
                object service = HostStandIn.ProgIds.Create(args[0]);
                if (service == null)
                {
                    Console.Error.WriteLine("No class has the ProgId or name " + args[0]);
                    return 1;
                }
                Container.Component = service;
                string[] callArgs = new string[args.Length - 3];
                Array.Copy(args, 3, callArgs, 0, callArgs.Length);
                object result = Container.Call(service, args[2], callArgs);
                output.WriteLine("RESULT " + ResultText(result));
                // A dialog hands its choice back in public fields (frmLookup's m_sName, m_sRecId): print them.
                if (service is Form)
                    foreach (var f in service.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                        if (f.FieldType == typeof(string)) output.WriteLine("FIELD " + f.Name + " " + f.GetValue(service));
                Container.CloseWindows();
                return 0;
            }

            // "new ARGS...": the class is made with those constructor arguments, as its opener makes it.
            string[] ctorArgs = args.Skip(3).ToArray();
            object component = Container.Create(args[0], ctorArgs);
            Form form = Container.Window ?? component as Form;
            if (form == null)
            {
                output.WriteLine("CREATED " + component.GetType().FullName);
                // A service joined to session events waits for them (driver "fire ..."; "quit" ends).
                if (component is SELNONEX.ICSS_SessionEvents && RpcServer.Section("container") != null) Application.Run();
                return 0;
            }
            Application.Run(form);
            // A dialog opened with arguments hands its choice back in public fields: print them.
            if (ctorArgs.Length > 0)
                foreach (var f in form.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
                    if (f.FieldType == typeof(string) || f.FieldType == typeof(bool) || typeof(System.Collections.IEnumerable).IsAssignableFrom(f.FieldType))
                        output.WriteLine("FIELD " + f.Name + " " + RpcServer.ArgText(f.GetValue(form)));
            Container.CloseWindows();
            return 0;
        }

        /// <summary>A collection as RPC list arguments print, a struct as its public fields, else the value.</summary>
        private static string ResultText(object result)
        {
            if (result is System.Collections.IEnumerable && !(result is string)) return RpcServer.ArgText(result);
            if (result == null || !result.GetType().IsValueType || result.GetType().IsEnum) return Convert.ToString(result);
            var fields = result.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            if (fields.Length == 0) return Convert.ToString(result);
            return "(" + string.Join(",", fields.Select(f => f.Name + "=" + RpcServer.ArgText(f.GetValue(result)))) + ")";
        }

        /// <summary>Standard input feeds the driver; its end leaves the window open.</summary>
        private static void ReadCommands()
        {
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    Container.Queue(line);
            });
            reader.IsBackground = true;
            reader.Start();
        }
    }
}
