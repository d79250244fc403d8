using System.Collections.Generic;
using cyveLix.Model;

namespace PagedDataHandler
{
    // ReSharper disable MemberCanBePrivate.Global
    public delegate List<StringId> NeedDataHandler(object sender, NeedDataEventArgs eventArgs);
    // ReSharper restore MemberCanBePrivate.Global
}
