using System.Runtime.InteropServices;

namespace NORVOTRO.Model
{
    [ComVisible(false)]
    public enum EMPatientType   // Note: if these values change they must be changed in equivalent C++ enum in BDK2003.h
    {
        /// <summary>
        /// Implicit values 0 and 1. Reordering the members changes both values.
        /// </summary>
        NewPatient,
        EstablishedPatient
    }
}
