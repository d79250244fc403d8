namespace TorneRex.Component.Properties {
    
    
    /// <summary>
    ///   The component's resources: the launch button's image.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("TorneRex.Component.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Bitmap strokesmall1 {
            get {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("strokesmall1");
            }
        }
    }
}
