/*
 * Describes the storage.get reply: heroes, runes, other items, capsule entries and buy history. It
 * also covers storage.get_hero, which returns only the hero list using the same CardItemData.
 * Equip, rune and card records extend ItemData, so each shares id, gid, num, level and ts.
 */
namespace StorageNP.Get {
	public class ItemData {
		public uint id;
		public uint gid;
		public int num;
		/// <summary>
		/// Starts at 1, not 0, in every new instance, and this holds for each subclass too.
		/// </summary>
		public int level = 1;
		public int ts;
	}

	public class EquipItemData : ItemData {
		public int exp;
	}

	public class RuneItemAddData {
		public int attr;
		public float ratio;
	}

	public class RuneItemData : ItemData {
		public RuneItemAddData[] adds;
		public int exp;
		public int mounted;
	}

	public class CardItemData : ItemData {
		/// <summary>
		/// evo and star also start at 1 rather than 0.
		/// </summary>
		public int evo = 1;
		public int star = 1;
		public EquipItemData[] equips;
		/// <summary>
		/// Runes are held as plain ints here, while equips are full records.
		/// </summary>
		public int[] runes;
	}

	public class CapsuleItemData {
		public int id;
		public int free_times;
		public uint ts;
	}

	public class BuyHistory {
		public int id;
		public int times;
	}

	public class ResponseData {
		public CardItemData[] heros;
		public RuneItemData[] runes;
		public ItemData[] others;
		public CapsuleItemData[] capsule;
		public BuyHistory[] buylog;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.get") {}
	}

	public class RequestData {

	}

	public class Request : cmd_req {
		public RequestData data;

		public Request() : base("storage.get") {
			data = new RequestData();
		}
	}
}

namespace StorageNP.GetHero {
	public class ResponseData {
		public StorageNP.Get.CardItemData[] heros;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("storage.get_hero") {}
	}

	public class RequestData {

	}

	public class Request : cmd_req {
		public RequestData data;

		public Request() : base("storage.get_hero") {
			data = new RequestData();
		}
	}
}
