/*
 * Defines a closed set of four handedness values, each with a short code, a display name and a
 * SNOMED code, all built once in the static constructor. Two lookup tables, one per kind of code,
 * map codes back to these shared instances, and All lists them in a fixed order. A code that is in
 * neither table resolves to Unknown rather than failing.
 */
using System.Collections.Generic;

namespace TorneRex.Model
{
    public class Handedness
    {
        #region Static Properties
        /// <summary>
        /// Keyed by the short code and filled only in the static constructor, so assigning a new
        /// object to Right, Left, Ambidextrous or Unknown later leaves this table and All pointing
        /// at the original instances.
        /// </summary>
        private static Dictionary<string, Handedness> _byCode = new Dictionary<string, Handedness>();
        private static Dictionary<string, Handedness> _bySNOMEDCode = new Dictionary<string, Handedness>();

        //Right
        public static Handedness Right { get; set; }

        //Left
        public static Handedness Left { get; set; }

        //Ambidextrous
        public static Handedness Ambidextrous { get; set; }

        //Unknown
        public static Handedness Unknown { get; set; }

        public static IList<Handedness> All { get; private set; }
        #endregion // Static Properties

        #region Properties

        public string Code { get; set; }
        public string SNOMEDCode { get; set; }
        public string Name { get; set; }

        #endregion

        #region Constructors
        static Handedness()
        {
            Right = new Handedness("R", "Right", "46669005");
            Left = new Handedness("L", "Left", "87683000");
            Ambidextrous = new Handedness("A", "Ambidextrous", "23088002");
            Unknown = new Handedness("U", "Unknown", ""); 
             
            _byCode.Add(Right.Code, Right);
            _byCode.Add(Left.Code, Left);
            _byCode.Add(Ambidextrous.Code, Ambidextrous);
            _byCode.Add(Unknown.Code, Unknown);

            _bySNOMEDCode.Add(Right.SNOMEDCode, Right);
            _bySNOMEDCode.Add(Left.SNOMEDCode, Left);
            _bySNOMEDCode.Add(Ambidextrous.SNOMEDCode, Ambidextrous);
            _bySNOMEDCode.Add(Unknown.SNOMEDCode, Unknown);  
               
            All = new List<Handedness>
                      {
                        Right,
                        Left,
                        Ambidextrous,
                        Unknown
                      };
        }

        /// <summary>
        /// Private, so the four instances made in the static constructor are the only ones.
        /// </summary>
        private Handedness(string code, string name, string snomedCode)
        {
            Code = code;
            Name = name;
            SNOMEDCode = snomedCode;
        }
        #endregion

        #region Methods
        public static Handedness FromCode(string code)
        {
            // An unmatched code such as "X" returns Unknown; a null code makes ContainsKey throw.
            return _byCode.ContainsKey(code) ? _byCode[code] : Unknown;
        }

        public static Handedness FromSNOMEDCode(string code)
        {
            return _bySNOMEDCode.ContainsKey(code) ? _bySNOMEDCode[code] : Unknown;
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
