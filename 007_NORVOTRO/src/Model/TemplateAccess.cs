using System.Runtime.InteropServices;

namespace NORVOTRO.Model
{
    [ComVisible(false)]
    public enum TemplateAccess
    {
        /// <summary>
        /// Zero means unrestricted, so default(TemplateAccess) gives full access.
        /// </summary>
        TaAll = 0,      // Unrestricted access
        TaReadOnly = 1, // Read only access
        TaNone = 2,     // No access permitted
        TaEditor = 3    // User is template editor with unrestricted access
    }
}
