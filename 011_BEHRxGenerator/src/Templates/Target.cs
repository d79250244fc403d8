namespace BEHRxGenerator.Templates
{
    /// <summary>What a template prints, by controlled-substance class (DEA schedule II or 3-5).</summary>
    public enum Target
    {
        NrmPrescription,
        CiiPrescription,
        C35Prescription,
        NrmOrderForSignature,
        CiiOrderForSignature,
        C35OrderForSignature,
        NrmReceipt,
        CiiReceipt
    }
}
