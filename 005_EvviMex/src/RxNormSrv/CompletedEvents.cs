/*
 * Carries the outcome of each asynchronous call on the RxNorm proxy to its completion handler. An
 * args object is built from the call's results array, error, cancel flag and user state, and the
 * handler reads Result. RxNormCompletedEventArgs<T> holds the array and does the checking and
 * casting in one place; each per-operation class only fixes T and gives the event its own type.
 * The internal constructors mean only code in this assembly can create them. The close operation
 * has no result and uses the plain AsyncCompletedEventArgs.
 */
namespace RxNormSrv {
    using System;
    using System.ComponentModel;

    // The completion delegates and event arguments that wsdl writes beside DBManagerService: each
    // operation's Result is the first of the results its asynchronous call returns.

    public class RxNormCompletedEventArgs<T> : AsyncCompletedEventArgs {
        /// <summary>
        /// The raw values the call returned; only element 0 is ever read.
        /// </summary>
        private object[] results;

        internal RxNormCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        /// <summary>
        /// Reading Result first rethrows a failed call's Error wrapped in a
        /// TargetInvocationException, or throws InvalidOperationException for a cancelled call;
        /// only a call that completed reaches the cast.
        /// </summary>
        public T Result {
            get {
                this.RaiseExceptionIfNecessary();
                // The cast is checked at run time. A null element gives null for array and class
                // types, an element of another type throws InvalidCastException, and an empty
                // results array throws IndexOutOfRangeException.
                return ((T)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Takes AsyncCompletedEventArgs directly; with no Result to guard, handlers check Error and
    /// Cancelled themselves.
    /// </summary>
    public delegate void closeCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    /// <summary>
    /// Result is the returned string array; a null array in the reply reads as null, so test it
    /// before iterating.
    /// </summary>
    public delegate void getDisplayTermsCompletedEventHandler(object sender, getDisplayTermsCompletedEventArgs e);
    public class getDisplayTermsCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal getDisplayTermsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// Result is a single string from element 0; on a cancelled call, reading it throws instead of
    /// giving null.
    /// </summary>
    public delegate void getRxNormVersionCompletedEventHandler(object sender, getRxNormVersionCompletedEventArgs e);
    public class getRxNormVersionCompletedEventArgs : RxNormCompletedEventArgs<string> {
        internal getRxNormVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// Same single-string shape as the RxNorm version event, but with its own handler type, so
    /// neither event can be wired to the other's handler.
    /// </summary>
    public delegate void getUMLSVersionCompletedEventHandler(object sender, getUMLSVersionCompletedEventArgs e);
    public class getUMLSVersionCompletedEventArgs : RxNormCompletedEventArgs<string> {
        internal getUMLSVersionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// Result holds the suggestions as an array; each read of Result repeats the error and cancel
    /// check.
    /// </summary>
    public delegate void getSpellingSuggestionsCompletedEventHandler(object sender, getSpellingSuggestionsCompletedEventArgs e);
    public class getSpellingSuggestionsCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal getSpellingSuggestionsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// The three findRxcuiByString classes share a string[] Result and differ only in type name, so
    /// each can be wired to a separate handler.
    /// </summary>
    public delegate void findRxcuiByStringCompletedEventHandler(object sender, findRxcuiByStringCompletedEventArgs e);
    public class findRxcuiByStringCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal findRxcuiByStringCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void findRxcuiByString1CompletedEventHandler(object sender, findRxcuiByString1CompletedEventArgs e);
    public class findRxcuiByString1CompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal findRxcuiByString1CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void findRxcuiByString2CompletedEventHandler(object sender, findRxcuiByString2CompletedEventArgs e);
    public class findRxcuiByString2CompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal findRxcuiByString2CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// The only event whose Result is an RxTermInfo array; any other type in element 0 fails the
    /// cast.
    /// </summary>
    public delegate void getProprietaryInformationCompletedEventHandler(object sender, getProprietaryInformationCompletedEventArgs e);
    public class getProprietaryInformationCompletedEventArgs : RxNormCompletedEventArgs<RxTermInfo[]> {
        internal getProprietaryInformationCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// Same string[] shape as the lookups by string; findRxcuiById1 below differs from it only in
    /// name.
    /// </summary>
    public delegate void findRxcuiByIdCompletedEventHandler(object sender, findRxcuiByIdCompletedEventArgs e);
    public class findRxcuiByIdCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal findRxcuiByIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void findRxcuiById1CompletedEventHandler(object sender, findRxcuiById1CompletedEventArgs e);
    public class findRxcuiById1CompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal findRxcuiById1CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// The only event whose Result is a single RxConcept rather than an array of them.
    /// </summary>
    public delegate void getRxConceptPropertiesCompletedEventHandler(object sender, getRxConceptPropertiesCompletedEventArgs e);
    public class getRxConceptPropertiesCompletedEventArgs : RxNormCompletedEventArgs<RxConcept> {
        internal getRxConceptPropertiesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// getRelatedByRelationship, getRelatedByType, getAllRelatedInfo and getDrugs all yield
    /// RxConceptGroup arrays, each through its own type.
    /// </summary>
    public delegate void getRelatedByRelationshipCompletedEventHandler(object sender, getRelatedByRelationshipCompletedEventArgs e);
    public class getRelatedByRelationshipCompletedEventArgs : RxNormCompletedEventArgs<RxConceptGroup[]> {
        internal getRelatedByRelationshipCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getRelatedByTypeCompletedEventHandler(object sender, getRelatedByTypeCompletedEventArgs e);
    public class getRelatedByTypeCompletedEventArgs : RxNormCompletedEventArgs<RxConceptGroup[]> {
        internal getRelatedByTypeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getAllRelatedInfoCompletedEventHandler(object sender, getAllRelatedInfoCompletedEventArgs e);
    public class getAllRelatedInfoCompletedEventArgs : RxNormCompletedEventArgs<RxConceptGroup[]> {
        internal getAllRelatedInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// Result is a flat RxConcept array, not grouped like the related-concept events.
    /// </summary>
    public delegate void getMultiIngredBrandCompletedEventHandler(object sender, getMultiIngredBrandCompletedEventArgs e);
    public class getMultiIngredBrandCompletedEventArgs : RxNormCompletedEventArgs<RxConcept[]> {
        internal getMultiIngredBrandCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getDrugsCompletedEventHandler(object sender, getDrugsCompletedEventArgs e);
    public class getDrugsCompletedEventArgs : RxNormCompletedEventArgs<RxConceptGroup[]> {
        internal getDrugsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// Result is the string array held in element 0, like the other list lookups.
    /// </summary>
    public delegate void getNDCsCompletedEventHandler(object sender, getNDCsCompletedEventArgs e);
    public class getNDCsCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal getNDCsCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// getQuantity, getUNII and getStrength each yield one string.
    /// </summary>
    public delegate void getQuantityCompletedEventHandler(object sender, getQuantityCompletedEventArgs e);
    public class getQuantityCompletedEventArgs : RxNormCompletedEventArgs<string> {
        internal getQuantityCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getUNIICompletedEventHandler(object sender, getUNIICompletedEventArgs e);
    public class getUNIICompletedEventArgs : RxNormCompletedEventArgs<string> {
        internal getUNIICompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getStrengthCompletedEventHandler(object sender, getStrengthCompletedEventArgs e);
    public class getStrengthCompletedEventArgs : RxNormCompletedEventArgs<string> {
        internal getStrengthCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    /// <summary>
    /// The last four yield string arrays; like every args class here, each holds the whole results
    /// array but exposes only its first element.
    /// </summary>
    public delegate void getIdTypesCompletedEventHandler(object sender, getIdTypesCompletedEventArgs e);
    public class getIdTypesCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal getIdTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getRelaTypesCompletedEventHandler(object sender, getRelaTypesCompletedEventArgs e);
    public class getRelaTypesCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal getRelaTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getTermTypesCompletedEventHandler(object sender, getTermTypesCompletedEventArgs e);
    public class getTermTypesCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal getTermTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }

    public delegate void getSplSetIdCompletedEventHandler(object sender, getSplSetIdCompletedEventArgs e);
    public class getSplSetIdCompletedEventArgs : RxNormCompletedEventArgs<string[]> {
        internal getSplSetIdCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
