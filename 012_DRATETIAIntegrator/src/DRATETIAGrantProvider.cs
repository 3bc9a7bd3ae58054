/*
 * Two grant ID kinds; QBDTGrantId is 0 and PayrollGrantId is 1.
 */
namespace DRATETIAIntegrator
{
    public enum DRATETIAGrantProvider
    {
        QBDTGrantId,
        PayrollGrantId,
    }

}
