using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NORVOTRO.Model;

namespace NORVOTRO.Templates
{
    /// <summary>State the template dialogs share while their text is built.</summary>
    public static class TMShared
    {
        public static bool GettingDialogText;
        public static int UDlgCount;
        public static int UIndentLevel;
        public static int UUniqueIDNum;

        /// <summary>A file link's global and the link type it stands for.</summary>
        public class LtTypeCode
        {
            public LtTypeCode(TemplateLinkType type, string global)
            {
                Type = type;
                Global = global;
            }

            public TemplateLinkType Type { get; private set; }
            public string Global { get; private set; }
        }

        public static readonly List<LtTypeCode> LinkGlobal = new List<LtTypeCode>
        {
            new LtTypeCode(TemplateLinkType.LtTitle, "TIU(8925.1,"),
            new LtTypeCode(TemplateLinkType.LtConsult, "GMR(123.5,"),
            new LtTypeCode(TemplateLinkType.LtProcedure, "GMR(123.3,")
        };
    }

    /// <summary>Word-processing lines sent as an RPC list parameter.</summary>
    public class WPList : List<string>
    {
        public string[] GetAsParamList()
        {
            return ToArray();
        }
    }

    /// <summary>An M multiple: values under comma-joined subscripts, sent as an RPC list parameter.</summary>
    public class TMultList : Dictionary<string, string>
    {
        public void Add(string[] subscripts, string value)
        {
            this[string.Join(",", subscripts)] = value;
        }
    }

    /// <summary>A template field type with its code, name and short name.</summary>
    public class DftTypeCode
    {
        public DftTypeCode(TemplateFieldType type, string code, string name, string abbreviation)
        {
            Type = type;
            Code = code;
            Name = name;
            Abbreviation = abbreviation;
        }

        public TemplateFieldType Type { get; private set; }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Abbreviation { get; private set; }
    }

    /// <summary>A template date field type with its code, name and short name.</summary>
    public class TemplateFldDateTypeCode
    {
        public TemplateFldDateTypeCode(TmplFldDateType type, string code, string name, string abbreviation)
        {
            Type = type;
            Code = code;
            Name = name;
            Abbreviation = abbreviation;
        }

        public TmplFldDateType Type { get; private set; }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Abbreviation { get; private set; }
    }

    /// <summary>A button field: each click shows the next of its items.</summary>
    public class TemplateFieldButton : Button
    {
        public TemplateFieldButton()
        {
            Items = new List<string>();
            Click += delegate
            {
                if (Items.Count == 0) return;
                Text = Items[(Items.IndexOf(Text) + 1) % Items.Count];
                if (OnChange != null) OnChange(this, EventArgs.Empty);
            };
        }

        public List<string> Items { get; private set; }
        public EventHandler OnChange { get; set; }
    }

    /// <summary>A hyperlink field: clicking it opens its URL.</summary>
    public class WebLabel : FieldLabel
    {
        private string _url;

        public void Init(string url)
        {
            _url = url;
            Click += delegate { if (!string.IsNullOrEmpty(_url)) System.Diagnostics.Process.Start(_url); };
        }
    }
}
