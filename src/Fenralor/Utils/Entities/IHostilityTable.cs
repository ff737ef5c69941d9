/*
 * Answers whether two entity tags are hostile to each other.
 */
namespace Fenralor.Utils.Entities
{
    public interface IHostilityTable
    {
        bool AreHostile(string entityTagA, string entityTagB);
    }
}
