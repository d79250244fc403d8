namespace FENLEVEL.Models
{
    #region Defined Namespaces

    using Helpers;

    #endregion

    #region File Data
    /// <summary>
    /// Defines the <see cref="FileData" />
    /// </summary>
    public class FileData : NotificationObject
    {
        #region Fields

        /// <summary>
        /// Defines the name
        /// </summary>
        private string name;

        /// <summary>
        /// Defines the version
        /// </summary>
        private string version;

        /// <summary>
        /// Defines the md5CheckSum
        /// </summary>
        private string md5CheckSum;

        /// <summary>
        /// Defines the result
        /// </summary>
        private string result;

        /// <summary>
        /// Defines the repository
        /// </summary>
        private string repository;

        /// <summary>
        /// Defines the status
        /// </summary>
        private string status;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name
        {
            get { return this.name; }
            // Every setter here stores the value exactly as given, including null or empty text.
            // None of them validates or trims it.
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the Version
        /// </summary>
        public string Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        /// <summary>
        /// Gets or sets the MD5 Check Sum 
        /// </summary>
        public string MD5CheckSum
        {
            // The checksum is kept as text just as it was set. Nothing here computes it or checks
            // its length. Callers that compare checksums must agree on letter case and format.
            get { return this.md5CheckSum; }
            set { this.md5CheckSum = value; }
        }

        /// <summary>
        /// Gets or sets the Result
        /// </summary>
        public string Result
        {
            // Result and Status are free text. No fixed set of values is enforced here.
            get { return this.result; }
            set { this.result = value; }
        }

        /// <summary>
        /// Gets or sets the Repository
        /// </summary>
        public string Repository
        {
            get { return this.repository; }
            set { this.repository = value; }
        }

        /// <summary>
        /// Gets or sets the Status
        /// </summary>
        public string Status
        {
            get { return this.status; }
            set { this.status = value; }
        }

        #endregion
    }
    #endregion
}
