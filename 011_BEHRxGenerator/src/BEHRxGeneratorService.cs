/*
 * Exposes a COM-creatable service that turns XML describing prescriptions, orders and receipts
 * into printable items, shows print dialogs and logs what was printed. The constructor hooks
 * embedded-assembly resolution and then builds the repositories and services over one session
 * taken from a CSS_ServerClass instance. The public print methods parse the XML into IPrintable
 * items and choose a target for each item's class. They find the items either under a fixed root
 * element or, in PrintOrders, under each child of Batch, then hand them to a dialog presenter. The
 * presenter's success callback logs each printed item under its target and posts a status line,
 * and Dispose releases the session and user COM objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Management;
using Medsphere.FMDateTime;
using Medsphere.FMDateTime.VC;
using SELNONEX;
using CSS_User;
using System.Drawing.Printing;
using BEHRxGenerator.Templates;
using BEHRxGenerator.Swf;
using BEHRxGenerator.Authorization;
using BEHRxGenerator.Authorization.VC;
using BEHRxGenerator.VC;
using BEHRxGenerator.Mapping;
using BEHRxGenerator.Templates.VC;
using BEHRxGenerator.Templates.Swf;
using BEHRxGenerator.Printing;
using BEHRxGenerator.Printing.VC;
using BEHRxGenerator.Printing.Swf;
using BEHRxGenerator.Messages;
using BEHRxGenerator.Messages.Swf;
using BEHRxGenerator.Parameters;
using BEHRxGenerator.Parameters.VC;
using BEHRxGenerator.Serialization;
using EnumerableFixer;

namespace BEHRxGenerator
{
    /// <summary>
    /// COM clients create this class through the ProgId and the fixed Guid, and AutoDual generates
    /// a class interface that exposes the public methods for both late and early binding.
    /// </summary>
    [ComVisible(true), 
     ProgId("BEHRxGeneratorSERVICE.RXGENERATOR"),
     Guid("9E72F7B1-05B1-4AB3-BC16-0A547272F8CC"),
     ClassInterface(ClassInterfaceType.AutoDual)]
    public class BEHRxGeneratorService : IDisposable
    {
        /// <summary>
        /// The session is passed to the template, parameter, printer, log and status services built
        /// in Load, and it is released in Dispose.
        /// </summary>
        private ICSS_Session _session;
        private ICSS_User _user;
        private IFMDateTimeParser _fmdtParser;
        private IFMDateTimeFormatter _fmdtFormatter;
        private IRxPrintLog _printLog;
        private IStatusService _statusSvc;
        private IMessageService _msgSvc;        
        private ISerializer<Template> _templateSerializer;
        private IFieldRepository _fieldRepo;
        private CurrentDateTimeFieldInstanceFactory _dtFieldInstFactory;
        private ITemplateRepository _templateRepo;
        private ISampleRepository _sampleRepo;
        private IPreviewer _previewer;
        private IPrinterRepository _printerRepo;
        private IPrinterSelectionService _printerSelectionSvc;
        private IMapper<PrintCommand, PrintDocument> _printMapper;
        private IPrintService _orderPrintSvc;        
        private IAuthorizationService _authSvc;
        private IParameterEntityRepository _paramEntityRepo;
        private IParameterSettingRepository<DefaultTemplateEntryParameter, Target> _dfltTemplateSettingsRepo;
        private IParameterSettingRepository<DefaultPrinterParameter, Target> _dfltPrinterSettingsRepo;
        private IParameterSettingRepository<MultiplePerPageParameter> _multiPerPageSettingsRepo;
        private IParameterSettingRepository<PrintPromptParameter> _promptSettingsRepo;
        /// <summary>
        /// Maps the element name of a Batch child (Prescriptions, Transactions or Orders) to the
        /// parser and targets that AutoDetectPrintables uses; Load fills it.
        /// </summary>
        private readonly Dictionary<string, AutoPrintableParser> _autoPrintableParsers = new Dictionary<string, AutoPrintableParser>();

        /// <summary>
        /// Pairs a node parser with the target to use for items of each class: normal, Cii or C35.
        /// </summary>
        private class AutoPrintableParser
        {
            public Func<XmlNode, IEnumerable<IPrintable>> Func { get; set; }
            public Target NrmTarget { get; set; }
            public Target CiiTarget { get; set; }
            public Target C35Target { get; set; }
        }     

        /// <summary>
        /// Prints every recognised item in a Batch document through one batch dialog. Input with no
        /// recognised items counts as success and shows no dialog. Otherwise the result is true
        /// only if the presenter invoked the callback before Execute returned.
        /// </summary>
        public bool PrintOrders(String xml)
        {
            var items = AutoDetectPrintables(xml);

            if (!items.Any())
                return true;

            bool ret = false;
            var presenter = new BatchPrintDialogPresenter(new BatchPrintDialog(),
                    _session,
                    _orderPrintSvc,
                    _printerRepo,
                    _templateRepo,
                    _dfltPrinterSettingsRepo,
                    _dfltTemplateSettingsRepo,
                    _promptSettingsRepo,
                    _multiPerPageSettingsRepo);
            presenter.Execute(items, (printer, itemsPrinted) =>
            {
                ret = true;
                // One batch can mix kinds and classes, so the printed items are grouped by their
                // target and each group is logged under that target; this path records no print
                // reason.
                var templateGroups = itemsPrinted.GroupBy(i => i.Target);
                foreach (var group in templateGroups)
                {
                    OnSuccessfulPrint(printer, group, group.Key, null);
                }
            });

            return ret;
        }

        /// <summary>
        /// Items are found only when the root element is Prescriptions; an Orders or Transactions
        /// root yields none here.
        /// </summary>
        public bool PrintPrescription(String rxXML)
        {
            return PrintTargetRxType(Target.NrmPrescription, Target.CiiPrescription, Target.C35Prescription, GetPrintableItems(rxXML, Target.NrmPrescription));
        }

        public bool PrintOrderForSignature(String rxXML)
        {
            return PrintTargetRxType(Target.NrmOrderForSignature, Target.CiiOrderForSignature, Target.C35OrderForSignature, GetPrintableItems(rxXML, Target.NrmOrderForSignature));
        }

        /// <summary>
        /// Receipts have no separate C35 target: CiiReceipt is passed for both the Cii and the C35
        /// class, matching the Transactions entry in Load.
        /// </summary>
        public bool PrintReceipt(String rxXML)
        {
            return PrintTargetRxType(Target.NrmReceipt, Target.CiiReceipt, Target.CiiReceipt, GetPrintableItems(rxXML, Target.NrmReceipt));
        }

        /// <summary>
        /// The editor's date parser combines StandardDateTimeParser with a ServerFMDateTimeParser
        /// over the session, wrapped in MidnightQuirkFMDateTimeParser.
        /// </summary>
        public void EditTemplates()
        {
            var presenter = new TemplateEditorPresenter(new TemplateEditorDialog(new CompoundDateTimeParser(
                                                                                    new StandardDateTimeParser(),
                                                                                    new MidnightQuirkFMDateTimeParser(    
                                                                                            new ServerFMDateTimeParser(_session, _fmdtParser)))),
                                                        _fieldRepo,
                                                        _templateSerializer,
                                                        new TargetToTemplateTypeMapper(),
                                                        _templateRepo,
                                                        _previewer);
            presenter.Execute();
        }

        /// <summary>
        /// Opens the printer preferences dialog over the default-printer and prompt parameter
        /// repositories, along with the authorization service built from the current user.
        /// </summary>
        public void EditPrinterPreferences()
        {
            var presenter = new PrinterPreferencesPresenter(new PrinterPreferencesDialog(_paramEntityRepo),
                new TargetToTemplateTypeMapper(),
                _dfltPrinterSettingsRepo,
                _promptSettingsRepo,
                _authSvc);
            presenter.Execute();
        }

        /// <summary>
        /// Releases the COM session and user references and sets them to null, so a second call
        /// does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_session != null)
            {
                Marshal.ReleaseComObject(_session);
                _session = null;
            }
            if (_user != null)
            {
                Marshal.ReleaseComObject(_user);
                _user = null;
            }
        }

        /// <summary>
        /// The resolve handler is attached before Load runs, so the assemblies needed by the types
        /// Load creates can be loaded from this assembly's embedded resources.
        /// </summary>
        public BEHRxGeneratorService()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
            Load();
        }

        /// <summary>
        /// Wires all collaborators once per instance. Order matters: the session must exist before
        /// any repository that takes it, and the printer and prompt repositories must exist before
        /// PrinterSelectionService. Likewise the field repository must exist before
        /// SampleRepository, and SampleRepository before Previewer.
        /// </summary>
        private void Load()
        {
            _autoPrintableParsers["Prescriptions"] = new AutoPrintableParser
                                                         {
                                                             Func = GetPrescriptionPrintItems,
                                                             NrmTarget = Target.NrmPrescription,
                                                             CiiTarget = Target.CiiPrescription,
                                                             C35Target = Target.C35Prescription
                                                         };
            _autoPrintableParsers["Transactions"] = new AutoPrintableParser
            {
                Func = GetReceiptPrintItems,
                NrmTarget = Target.NrmReceipt,
                CiiTarget = Target.CiiReceipt,
                C35Target = Target.CiiReceipt
            };
            _autoPrintableParsers["Orders"] = new AutoPrintableParser
            {
                Func = GetOrderPrintItems,
                NrmTarget = Target.NrmOrderForSignature,
                CiiTarget = Target.CiiOrderForSignature,
                C35Target = Target.C35OrderForSignature
            };

            _fmdtParser = new FMDateTimeParser();
            _fmdtFormatter = new FMDateTimeFormatter();

            var cssServer = new CSS_ServerClass();
            _session = cssServer.Session;
            // Only the session is kept; the server object is released as soon as the session has
            // been read from it.
            if (Marshal.IsComObject(cssServer)) Marshal.ReleaseComObject(cssServer);
            // Looks up the user service in the session by the CLSID of UserClass; the as-cast
            // leaves _user null if the result is not an ICSS_User.
            _user = _session.FindServiceByCLSID(typeof(UserClass).GUID) as ICSS_User;
            _authSvc = new AuthorizationService(_user);

            // This one mapper instance is shared by the template repository and the
            // default-template settings repository.
            var targetToTypeMapper = new TargetToAbbreviationStringMapper();
            
            _templateSerializer = new TemplateXmlSerializer(new TemplateToTemplateDtoMapper(), new TemplateDtoToTemplateMapper());

            _templateRepo = new TemplateRepository(_session, 
                _templateSerializer,
                targetToTypeMapper,
                _fmdtParser,
                _fmdtFormatter);
            _fieldRepo = new Templates.Mock.FieldRepository();

            _dtFieldInstFactory = new CurrentDateTimeFieldInstanceFactory("PrintDateTime", new ServerCurrentDateTime(_session));

            _promptSettingsRepo = new ParameterSettingRepository<PrintPromptParameter>(_session, 
                "BEHORX PRINT PROMPT",
                new PrintPromptParameterSerializer());
            _dfltPrinterSettingsRepo = new ParameterSettingRepository<DefaultPrinterParameter, Target>(_session,
                "BEHORX PRINT FORMAT TYPE",
                new PrinterParameterSerializer<DefaultPrinterParameter>(), 
                new TargetToAbbreviationStringMapper());            
            _msgSvc = new MessageService();
            _statusSvc = new StatusService(_session);
            _printMapper = new PrintCommandToPrintDocumentMapper();
            _orderPrintSvc = new PrintService(_printMapper,
                new PrintCommandValidator(), _msgSvc);
            _printerSelectionSvc = new PrinterSelectionService(new PrintSelector(), 
                                                            _dfltPrinterSettingsRepo, 
                                                            _promptSettingsRepo);
            _dfltTemplateSettingsRepo = new ParameterSettingRepository<DefaultTemplateEntryParameter, Target>(_session,
                "BEHORX PRINT FORMATS",
                new DefaultTemplateEntryParameterSerializer(),
                targetToTypeMapper);
            _multiPerPageSettingsRepo = new ParameterSettingRepository<MultiplePerPageParameter>(_session,
                "BEHORX PRINT SCRIPT",
                new MultiplePerPageParameterSerializer());
            _printerRepo = new PrinterRepository(_session);
            _printLog = new RxPrintLog(_session);
            _sampleRepo = new SampleRepository(_fieldRepo);
            _previewer = new Previewer(new PreviewView(), _sampleRepo);
            _paramEntityRepo = new ParameterEntityRepository(_session);
        }

        private void SelectPrintReason(Action<PrintReason> callback)
        {

            var presenter = new PrintReasonChooserPresenter(new PrintReasonChooserDialog(), 
                                                            new BasicPrintReasonRepository());
            presenter.Execute(callback);
        }

        /// <summary>
        /// If any item needs a reason, the reason dialog is shown first and printing continues from
        /// its callback with the chosen reason. The result stays false unless that callback runs
        /// and the print callback then fires. If no item needs a reason, printing goes ahead with a
        /// null reason.
        /// </summary>
        private bool PrintTargetRxType(Target nrmTarget, Target ciiTarget, Target c35Target, IEnumerable<IPrintable> printables)
        {
            if (printables.Any(p => p.NeedsReason()))
            {
                bool ret = false;
                SelectPrintReason(r => ret = PrintTargetRxType(nrmTarget, ciiTarget, c35Target, printables, r));
                return ret;
            }

            return PrintTargetRxType(nrmTarget, ciiTarget, c35Target, printables, null);
        }

        /// <summary>
        /// Each item is logged under the target of its class template, as PrintOrders logs them.
        /// </summary>
        private bool PrintTargetRxType(Target nrmTarget, Target ciiTarget, Target c35Target, IEnumerable<IPrintable> printables, PrintReason reason)
        {
            var presenter = new CustomPrintDialogPresenter(new CustomPrintDialog(_printMapper), 
                                                           _orderPrintSvc, 
                                                           _printerRepo, 
                                                           _templateRepo, 
                                                           _promptSettingsRepo, 
                                                           _dfltTemplateSettingsRepo,
                                                           _dfltPrinterSettingsRepo, 
                                                           _multiPerPageSettingsRepo);
            bool ret = false;
            // All three targets go to the presenter, and ret becomes true only if the success
            // callback runs. The reason is passed to OnSuccessfulPrint, which records it only for
            // items that need one.
            presenter.Execute(printables, nrmTarget, ciiTarget, c35Target, (printer, items) => 
                {
                    ret = true;
                    foreach (var group in items.GroupBy(i => i.Target))
                        OnSuccessfulPrint(printer, group, group.Key, reason);
                });

            return ret;
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string[] resources = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            Console.WriteLine(resources);
            string dllResource = Assembly.GetExecutingAssembly().GetName().Name + "." + new AssemblyName(args.Name).Name + ".dll";
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(dllResource))
            {
                if (stream == null)
                    return null;
                // The whole resource is read into memory and loaded from bytes, so the resulting
                // assembly has no file location.
                byte[] assemblyRawBytes = new byte[stream.Length];
                stream.Read(assemblyRawBytes, 0, assemblyRawBytes.Length);
                return Assembly.Load(assemblyRawBytes);
            }

        }

        /// <summary>
        /// Selects the root element for the requested kind and runs the matching parser on it; any
        /// target other than NrmOrderForSignature and NrmReceipt falls through to prescriptions.
        /// </summary>
        private IEnumerable<IPrintable> GetPrintableItems(string rxXML, Target target)
        {
            var xDoc = new XmlDocument();
            // With no resolver set, DTDs and external entities referenced by the XML are not
            // fetched.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(rxXML);
            Tuple<string, Func<XmlNode, IEnumerable<IPrintable>>> selectPair;
            switch (target)
            {
                case Target.NrmOrderForSignature:
                    selectPair = Tuple.Create("./Orders", new Func<XmlNode, IEnumerable<IPrintable>>(GetOrderPrintItems));
                    break;
                case Target.NrmReceipt:
                    selectPair = Tuple.Create("./Transactions", new Func<XmlNode, IEnumerable<IPrintable>>(GetReceiptPrintItems));
                    break;
                default:
                    selectPair = Tuple.Create("./Prescriptions", new Func<XmlNode, IEnumerable<IPrintable>>(GetPrescriptionPrintItems));
                    break;
            }
            if (selectPair == null)
                return Enumerable.Empty<IPrintable>();
            // The path is relative to the document node, so it can match only the root element; a
            // document whose root has any other name yields an empty array.
            IPrintable[] printables = xDoc.SelectNodes(selectPair.Item1)
                .Cast<XmlNode>()
                .SelectMany(n => selectPair.Item2(n))
                .ToArray();
            return printables;
        }

        private IEnumerable<IPrintable> GetOrderPrintItems(XmlNode node)
        {
            // Order items carry a fixed in-house-use header and an empty footer, while
            // prescription items below get neither.
            return GetPrintItemsForXPath(node, "./Order", new Header("In-house pharmacy use only.  Not for outside pharmacy dispensing."), new Footer(""));
        }

        private IEnumerable<IPrintable> GetPrescriptionPrintItems(XmlNode node)
        {
            return GetPrintItemsForXPath(node, "./Prescription", null, null);
        }

        private IEnumerable<IPrintable> GetPrintItemsForXPath(XmlNode node, string xpath, Header header, Footer footer)
        {
            return node.SelectNodes(xpath).
                            Cast<XmlNode>().
                            Select(n => { 
                                           // Each item gets its own PrintDateTime field instance,
                                           // created by the factory at the moment the item is
                                           // built.
                                           var ret = new XmlNodePrintable(n, "DrugName", _dtFieldInstFactory.Create());
                                           ret.Header = header;
                                           ret.Footer = footer;
                                           return ret;
                            }).ToArray();
        }

        private IEnumerable<IPrintable> GetReceiptPrintItems(XmlNode node)
        {
            var headerAndFooter = new
            {
                Header = new Header("Copy for informational purposes.  Not for dispensing."),
                Footer = new Footer("Copy for informational purposes.  Not for dispensing.")
            };
            // Selects the summary node that holds receipt-wide fields. When the node is itself the
            // Transactions element, as it is from both callers, that node is used; otherwise the
            // root Transactions element is found by absolute path.
            var headerAndFooterPrintables = node.SelectNodes(node.NodeType == XmlNodeType.Element && 0 == node.Name.CompareTo("Transactions") ? "." : "/Transactions").
                            Cast<XmlNode>().
                            Select(n =>
                            {
                                var ret = new XmlNodePrintable(n, "PatientName", _dtFieldInstFactory.Create());
                                ret.Header = headerAndFooter.Header;
                                ret.Footer = headerAndFooter.Footer;
                                return ret;
                            }).ToArray();
            // Each Transaction child becomes its own receipt item, carrying the same informational
            // header and footer.
            var printables = node.SelectNodes("./Transaction").
                            Cast<XmlNode>().
                            Select(n =>
                            {
                                var ret = new XmlNodePrintable(n, "DrugName", _dtFieldInstFactory.Create());
                                ret.Header = headerAndFooter.Header;
                                ret.Footer = headerAndFooter.Footer;
                                return ret;
                            }).ToArray();

            // Copies the summary node's fields into each transaction item, keeping the
            // transaction's own value when a key exists in both. Example: summary fields
            // PatientName and OrderID, plus a transaction holding OrderID and DrugName, leave the
            // transaction with its own OrderID, its DrugName and the PatientName. With no
            // Transaction children the loop body never runs.
            foreach (var item in printables)
            {
                foreach (var f in headerAndFooterPrintables[0].FieldDictionary)
                    if (!item.FieldDictionary.ContainsKey(f.Key))
                        item.FieldDictionary.Add(f.Key, f.Value);
            }

            return printables;
        }

        /// <summary>
        /// Logs each item under the group's target, passing the reason only when the item needs
        /// one, then posts one status line per item.
        /// </summary>
        private void OnSuccessfulPrint(Printer printer, IEnumerable<PrintItem> items, Target target, PrintReason reason)
        {
            foreach (var printablePair in items)
            {
                _printLog.LogPrint(printablePair.Item, target, printer, printablePair.Item.NeedsReason() ? reason : null);
                ShowPrintStatus(printablePair.Item);
            }
        }

        /// <summary>
        /// Builds the status text from the OrderID and DrugName fields, using ? for any field the
        /// indexer returns as null. Example: OrderID 42 and no DrugName gives "Order 42 for ? has
        /// been printed."
        /// </summary>
        private void ShowPrintStatus(IPrintable printable)
        {
            var orderIDFieldInstance = printable["OrderID"];
            var drugNameFieldInstance = printable["DrugName"];
            String orderId = orderIDFieldInstance != null ? orderIDFieldInstance.Text : "?";
            String drugName = drugNameFieldInstance != null ? drugNameFieldInstance.Text : "?";

            _statusSvc.SetStatus(String.Format("Order {0} for {1} has been printed.", orderId, drugName));
        }

        /// <summary>
        /// Each child of the Batch root is parsed by the entry registered under its element name,
        /// and names without an entry are skipped. Each item is paired with the Cii target if
        /// IsCii, else the C35 target if IsC35, else the normal target. For example, a Cii item
        /// under Orders gets CiiOrderForSignature.
        /// </summary>
        private IEnumerable<Tuple<IPrintable, Target>> AutoDetectPrintables(string xml)
        {
            var xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            xDoc.LoadXml(xml);
            var items = from XmlNode n in xDoc.SelectNodes("/Batch/*")
                         let parser = _autoPrintableParsers.GetOrDefault(n.Name, null)
                         where parser != null
                         from p in parser.Func(n)
                         select Tuple.Create(p, p.IsCii() ? parser.CiiTarget : p.IsC35() ? parser.C35Target : parser.NrmTarget);

            // Materialised so the parse runs once here, and PrintOrders' Any check and the
            // presenter both see the same items.
            return items.ToArray();
        }
    }
}
