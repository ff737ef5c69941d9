namespace Fenralor.Utils.Store
{
    /// <summary>
    /// A condition that an IRequirementChecker checks.
    /// </summary>
    public interface IRequirement
    {
    }
}
