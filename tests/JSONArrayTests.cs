/*
 * Tests JSONArray as a list that ignores keys. Reads past the end give lazy creators, writes at an
 * out-of-range index or under any key append, and Add drops its key. Removing by index gives the
 * removed node or null. Printing and binary serialization then give fixed output.
 */
using System.IO;
using com.adjust.sdk;
using Xunit;

public class JSONArrayTests
{
    [Fact]
    public void ReadsWritesRemovesPrintsAndSerializes()
    {
        var array = new JSONArray();
        Assert.IsType<JSONLazyCreator>(array[0]);
        Assert.IsType<JSONLazyCreator>(array["key"]);
        var a = new JSONArray();
        var b = new JSONArray();
        var c = new JSONArray();
        // On an empty array, index 5 appends at 0 and the "key" write appends at 1, so b is read
        // back at index 1.
        array[5] = a;
        array["key"] = b;
        array.Add("ignored", c);
        Assert.Equal(3, array.Count);
        Assert.Same(b, array[1]);
        // An in-range index replaces the node in place, so the children become a, c, c.
        array[1] = c;
        Assert.Equal(new JSONNode[] { a, c, c }, array.Childs);
        // Removing index 2 returns the node that was there, and index 7, past the end, returns
        // null.
        Assert.Same(c, array.Remove(2));
        Assert.Null(array.Remove(7));
        Assert.Same(b, array.Remove(b));
        Assert.Equal(2, array.Count);
        Assert.Equal(new object[] { a, c }, System.Linq.Enumerable.Cast<object>(array));
        a[0] = new JSONArray();
        Assert.Equal("[ [ [  ] ], [  ] ]", array.ToString());
        Assert.Equal("[ \n   [ \n      [ \n      ]\n   ], \n   [ \n   ]\n]", array.ToString(""));

        var stream = new MemoryStream();
        array.Serialize(new BinaryWriter(stream));
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0, 1, 1, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0 }, stream.ToArray());
    }
}
