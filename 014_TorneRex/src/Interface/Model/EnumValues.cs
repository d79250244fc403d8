using System.Collections.Generic;
using TorneRex.View;

namespace TorneRex.Interface.Model
{
    /// <summary>
    /// The members of the interface's enums with their display text, for the views' pick lists.
    /// </summary>
    public static class EnumValues
    {
        public static IList<EnumListMarkupExtension.EnumMember> StrokeDeleteReason
        {
            get { return (IList<EnumListMarkupExtension.EnumMember>)new EnumListMarkupExtension(typeof(Model.StrokeDeleteReason)).ProvideValue(null); }
        }
    }
}
