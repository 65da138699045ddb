/*
 * JSON array node that keeps its children in order in a list. A read outside the list returns a
 * JSONLazyCreator tied to this array instead of throwing, and a write outside it appends. String
 * keys are ignored: reading by key yields a lazy creator, while setting by key or Add appends.
 * Serialize writes the Array tag, the count and then each child in order.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace com.adjust.sdk
{
    public class JSONArray : JSONNode, System.Collections.IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public JSONArray() { }

        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set {
                // Any out-of-range index, such as -1 or Count, appends to the end instead of
                // replacing.
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey] {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }

        public override int Count { get { return m_List.Count; } }

        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem);}

        /// <summary>
        /// Returns null when out of range; otherwise removes and returns the node, and later
        /// indices shift down by one.
        /// </summary>
        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            // Removes only the first matching entry, and the argument is returned whether or not
            // it was found.
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs {
            get {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator() {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            string result = "[ ";
            foreach (JSONNode N in m_List) {
                // Length exceeds 2 only after an item is written, so commas go between items only.
                if (result.Length > 2)
                    result += ", ";
                result += N.ToString();
            }
            result += " ]";
            return result;
        }

        public override string ToString(string aPrefix)
        {
            string result = "[ ";
            foreach (JSONNode N in m_List)
            {
                // Before any item the length is 2, so the comma goes only between items; each item
                // starts a new line indented three spaces past aPrefix.
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + "   ";
                result += N.ToString(aPrefix + "   ");
            }
            return result + "\n" + aPrefix + "]";
        }

        public override void Serialize (System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            // BinaryWriter writes the count as a 4-byte little-endian int, followed by each
            // child's own serialization.
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
    }
}
