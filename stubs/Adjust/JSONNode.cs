// Stand-in for the Adjust SDK's JSON node types (com.adjust.sdk) that JSONArray builds on:
// the base node with the members JSONArray overrides, the lazy creator and the binary tag.
using System.Collections.Generic;
using System.IO;

namespace com.adjust.sdk
{
    public enum JSONBinaryTag
    {
        Array = 1
    }

    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get => null; set { } }
        public virtual JSONNode this[string aKey] { get => null; set { } }
        public virtual int Count => 0;
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(int aIndex) => null;
        public virtual JSONNode Remove(JSONNode aNode) => aNode;
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual string ToString(string aPrefix) => ToString();
        public virtual void Serialize(BinaryWriter aWriter) { }
    }

    /// <summary>Stands for a node that does not exist yet, bound to the node it was read from.</summary>
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Node;
        public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; }
    }
}
