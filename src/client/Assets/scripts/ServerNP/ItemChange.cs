/*
 * Declares the itemchange reply, nested in the ItemChangeNP class, with no request. The
 * StorageNP.Get using resolves RuneItemAddData and EquipItemData.
 */
using StorageNP.Get;
using System;

public class ItemChangeNP
{
    public class ResponseData
    {
        public UInt32 id;
		/// <summary>
		/// level, evo and star start at 1, so any of them never assigned stays 1.
		/// </summary>
		public int level = 1;
		public int evo = 1;
		public int star = 1;
        public int num;
		public UInt32 gid;
        public int ts;
        public RuneItemAddData[] adds;
		public int exp;
		public int mounted;
		public EquipItemData[] equips;
		public int[] runes;
    }

    public class Response : cmd_res
    {
        public ItemChangeNP.ResponseData data;

        public Response() : base("itemchange") { }
    }
}
