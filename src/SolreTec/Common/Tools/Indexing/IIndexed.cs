/*
 * Contract for objects that carry a readable and writable integer Index.
 */
namespace SolreTec.Common.Tools.Indexing
{
    public interface IIndexed
    {
        int Index { get; set; }
    }
}
