/*
 * Numbering starts at 1, so default(IPLType), which is 0, matches no member.
 */
namespace NORVOTRO.Model
{
    public enum IPLType
    {
        ProblemRecord = 1,
        PlanningInstruction = 2,
        VisitInstruction = 3,
        ProblemStatus = 4,
        Education = 5,
        QualifierRecord = 6,
        Episodicity = 7,
        InstructionText = 8,
        ProviderText = 9,
        POVProviderText = 10,
        OBNote = 11
    }
}
