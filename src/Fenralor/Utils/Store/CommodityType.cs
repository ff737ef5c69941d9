using System.Linq;

namespace Fenralor.Utils.Store
{
    /// <summary>
    /// A kind of thing an inventory counts, named by its identifier (e.g. "research_point") and
    /// narrowed by tags; two types with the same identifier and tags are the same commodity.
    /// </summary>
    public class CommodityType
    {
        public string Identifier { get; private set; }
        public Tag[] Tags { get; private set; }

        public CommodityType(string identifier, Tag[] tags)
        {
            Identifier = identifier;
            Tags = tags ?? new Tag[0];
        }

        /// <summary>The identifier with its tags, e.g. "research_point" or "research_point:dubai".</summary>
        public string Key
        {
            get { return string.Join(":", new[] { Identifier }.Concat(Tags.Select(t => t.Name))); }
        }
    }

    public class Tag
    {
        public string Name { get; private set; }

        public Tag(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// An amount of one commodity.
    /// </summary>
    public class CommodityQuantity
    {
        public CommodityType Type { get; private set; }
        public int Quantity { get; private set; }

        public CommodityQuantity(CommodityType type, int quantity)
        {
            Type = type;
            Quantity = quantity;
        }
    }
}
