// Stand-in for MS Project's automation library: the enums the project uses, with
// MS Project's numbers where the code compares or casts them.
namespace Microsoft.Office.Interop.MSProject
{
    public enum PjCalculation
    {
        pjManual = 0,
        pjAutomatic = -1
    }

    public enum PjConstraint
    {
        pjASAP = 0,
        pjALAP = 1,
        pjMSO = 2,
        pjMFO = 3,
        pjSNET = 4,
        pjSNLT = 5,
        pjFNET = 6,
        pjFNLT = 7
    }

    public enum PjPoolOpen
    {
        pjPromptPool = 0,
        pjDoNotOpenPool = 4
    }
}
