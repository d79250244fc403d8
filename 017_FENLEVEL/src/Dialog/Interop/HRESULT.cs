namespace FENLEVEL.Dialog.Interop
{
    /// <summary>
    /// The long backing type holds the 0x8... codes as positive values without overflow.
    /// </summary>
    internal enum HRESULT : long
    {
        SFalse=1,       // successful, but with a nuance
        SOk=0,          // success
        EInvalidArg = unchecked((long)0x80070057),  // Invalid argument
        EOutOfMemory =  unchecked((long)0x8007000E), // not enough memory to perform the action
    }
}
