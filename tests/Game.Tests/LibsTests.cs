/*
 * Packs one Reply with a nested array, a string list and a ulong map through ObjectPacker, then
 * unpacks the same bytes twice. Read as Head, it gives a plain Head holding cmd and errno. Read as
 * Reply, every field comes back, including ulong.MaxValue at the top of its range.
 */
using System.Collections.Generic;
using Xunit;

public class LibsTests
{
	public class Head { public string cmd; public int errno; }
	public class Item { public int id; public List<string> tags; }
	public class Reply : Head { public Item[] list; public Dictionary<string, ulong> counts; }

	[Fact]
	public void PackedReplyReadsBackAsItsBaseAndAsItself()
	{
		var packer = new ObjectPacker();
		byte[] bytes = packer.Pack(new Reply { cmd = "bag.get", errno = 3, list = new[] { new Item { id = 7, tags = new List<string> { "new" } } }, counts = new Dictionary<string, ulong> { { "gold", ulong.MaxValue } } });

		var head = (Head)packer.Unpack(typeof(Head), bytes, 0, bytes.Length);
		// The exact runtime type is checked, so unpacking as Head must not build a Reply.
		Assert.Equal(typeof(Head), head.GetType());
		Assert.Equal(("bag.get", 3), (head.cmd, head.errno));

		var reply = (Reply)packer.Unpack(typeof(Reply), bytes, 0, bytes.Length);
		Assert.Equal(("bag.get", 3, 7, "new", ulong.MaxValue), (reply.cmd, reply.errno, reply.list[0].id, reply.list[0].tags[0], reply.counts["gold"]));
	}
}
