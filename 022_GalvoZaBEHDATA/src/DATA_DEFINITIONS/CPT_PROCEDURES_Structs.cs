/*
 * Value types that carry the GETCPTLIST arguments into the remote call and one returned record out
 * of it, both marked with ExpandableObjectConverter as their type converter.
 */
using System.ComponentModel;

namespace GalvoZa.BEH.DATA.DATA_DEFINITIONS
{
    namespace CPT_PROCEDURES
    {
        #region ' GETCPTLIST Structures   05/11/2010 '

        #region " GETCPTLIST Call Parameters "

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public struct GETCPTLIST_Call_Parameters
        {
            #region Constructors

            /// <summary>
            /// Parameters are taken in the same positional order the RPC receives them.
            /// </summary>
            public GETCPTLIST_Call_Parameters(string v1, int v2, string v3, string v4)
            {
                GC_0_strFilter = v1;
                GC_1_intMaxRecordsToReturn = v2;
                GC_2_strMore = v3;
                GC_3_strParam = v4;
            }

            #endregion

            #region Data Members

            public string GC_0_strFilter;
            /// <summary>
            /// Zero or negative makes the caller use its default of 10000 records.
            /// </summary>
            public int GC_1_intMaxRecordsToReturn;
            public string GC_2_strMore;
            public string GC_3_strParam;

            #endregion
        }
        #endregion

        #region " GETCPTLIST Return Fields "

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public struct GETCPTLIST_Return_Fields
        {
            #region Data Members

            /// <summary>
            /// Filled from caret fields 0, 1 and 2 in turn. All three stay null for records that
            /// parse empty.
            /// </summary>
            public string strCPTCode;
            public string strCPTDescription;
            public string strCPTIEN;

            #endregion
        }
        #endregion
        #endregion 
    }
}
