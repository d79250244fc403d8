/*
 * As in IPLType, numbering starts at 1, so the default value 0 names no member.
 */
namespace NORVOTRO.Model
{
    public enum InstructionType
    { // Note: values must match BDK2003.h
        GoalNote = 1,
        CarePlan = 2,
        VisitIns = 3,
        ProviderText = 4,
        POVProviderText = 5,
        None = 6,
        Service = 7,
        Education = 8,
        OBNote = 9
    }
}
