/*
 * Plain struct of flags; a default instance has every flag set to false.
 */
namespace NORVOTRO.Model.Repository
{
    public struct SecurityKeys
    {
        public bool IsProvider;
        public bool IsCAC;
        public bool IsViewOnly;
        public bool IsEnabled;
        public bool DisabledForUser;
        public bool DisabledForClass;
    }
}
