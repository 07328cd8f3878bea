/*
 * Models the dwarf commands: state fetch, start, reset, shop fetch and exchange, floor jump, floor
 * box, opening a cell, and starting and finishing a battle. DwarfNP.Get holds the shared shapes.
 * Open's reply reuses Get.Box, Starbattle's reply reuses Get.Rivals, and Finbattle's Result reuses
 * Get.Heros for both sides. Constructors that take arguments allocate RequestData and copy the
 * values in. The argument-free get, reset, getshop and startbattle requests leave data null.
 */
using System.Collections.Generic;
using LitJson;

namespace DwarfNP.Get
{
    public class RequestData
    { }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request() : base("dwarf.get") { }
    }

    public class Items
    {
        public int id;
        public int num;
    }

    public class Box
    {
        public int id;
        public int num;
    }

    public class Cards
    {
        public int key;
        public int battle;
        public int e;
        /// <summary>
        /// Uses the Box type declared here, which DwarfNP.Open's reply also reuses, so changing Box
        /// changes both messages.
        /// </summary>
        public Box box;
    }

    public class Map
    {
        public int idx;
        public int opened;
    }

    public class Floors
    {
        public int isbox;
        public Items[] items;
        public Cards[] cards;
        public Map[] map;
        public int state;
    }

    public class Team
    {
        public int id;
        public int level;
        public int star;
        public int evo;
        /// <summary>
        /// Equipment and rune entries reuse StorageNP.Get types, so their shapes follow that
        /// namespace rather than this one.
        /// </summary>
        public StorageNP.Get.EquipItemData[] equips;
        public StorageNP.Get.RuneItemData[] runes;
        public int hp;
        public int mana;
        public int dead;
    }

    public class Rivals
    {
        public int u_id;
        public string name;
        public int pic;
        public int level;
        public int force;
        /// <summary>
        /// Each rival carries its own Team array, with per-hero hp, mana and dead alongside level,
        /// star, evo, equips and runes.
        /// </summary>
        public Team[] team;
    }

    public class Heros
    {
        public int id;
        public int hp;
        public int mana;
        public int dead;
    }

    public class Buffs
    {
        public int id;
        public int num;
    }

    public class ResponseData
    {
        public int ts;
        public int times;
        public int floor;
        /// <summary>
        /// floor is a single int while floors is an array; nothing here ties the two together or
        /// bounds any of the array lengths.
        /// </summary>
        public Floors[] floors;
        public Rivals[] rivals;
        public Heros[] heros;
        public Buffs[] buffs;
        public int key;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.get") { }
    }
}

namespace DwarfNP.Start
{
    public class RequestData
    {
        public int floor;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request(int _floor) : base("dwarf.start") 
        {
            data = new RequestData();
            data.floor = _floor;
        }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.start") { }
    }
}

namespace DwarfNP.Reset
{
    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request() : base("dwarf.reset") { }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.reset") { }
    }
}

namespace DwarfNP.Getshop
{
    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request() : base("dwarf.getshop") { }
    }

    public class List
    {
        public int id;
        public int item;
        public int num;
        public int currency;
        public int price;
        public int exchanged;
    }

    public class ResponseData
    {
        public List[] list;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.getshop") { }
    }
}

namespace DwarfNP.Exchange
{
    public class RequestData
    {
        public int id;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// The argument named _item is stored in the field id, the same request shape
        /// IsletNP.Exchange uses.
        /// </summary>
        public Request(int _item) : base("dwarf.exchange") 
        {
            data = new RequestData();
            data.id = _item;
        }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.exchange") { }
    }
}

namespace DwarfNP.Jump
{
    public class RequestData
    {
        public int floor;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request(int _floor) : base("dwarf.jump")
        {
            data = new RequestData();
            data.floor = _floor;
        }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.jump") { }
    }
}

namespace DwarfNP.GetFloorBox
{
    public class RequestData
    {
        public int floor;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request(int _floor) : base("dwarf.getfloorbox")
        {
            data = new RequestData();
            data.floor = _floor;
        }
    }

    /// <summary>
    /// Same fields as DwarfNP.Get.Items but a distinct type, so values cannot be assigned between
    /// the two without copying.
    /// </summary>
    public class Items
    {
        public int id;
        public int num;
    }

    public class ResponseData
    {
        public Items[] items;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.getfloorbox") { }
    }
}

namespace DwarfNP.Open
{
    public class RequestData
    {
        public int floor;
        public int index;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request(int _floor, int _index) : base("dwarf.open")
        {
            data = new RequestData();
            data.floor = _floor;
            data.index = _index;
        }
    }

    public class ResponseData
    {
        public int battle;
        public int key;
        public int e;
        public DwarfNP.Get.Box box;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.open") { }
    }
}

namespace DwarfNP.Starbattle
{
    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// The namespace is spelled Starbattle, but the command string passed to the base is
        /// dwarf.startbattle.
        /// </summary>
        public Request() : base("dwarf.startbattle") { }
    }

    public class ResponseData
    {
        public int id;
        public int start_ts;
        /// <summary>
        /// Reuses DwarfNP.Get.Rivals, so the opponent arrives in the same shape as the rivals list
        /// in the state fetch.
        /// </summary>
        public DwarfNP.Get.Rivals rival;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.startbattle") { }
    }
}

namespace DwarfNP.Finbattle
{
    public class Result
    {
        public int win;
        /// <summary>
        /// heros and rival both use DwarfNP.Get.Heros, the same id, hp, mana and dead shape as the
        /// state fetch's hero list.
        /// </summary>
        public DwarfNP.Get.Heros[] heros;
        public DwarfNP.Get.Heros[] rival;
    }

    public class RequestData
    {
        public int id;
        public Result result;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// _result is stored by reference, so later edits the caller makes to that object show up
        /// in data.result.
        /// </summary>
        public Request(int _id, Result _result) : base("dwarf.finbattle")
        {
            data = new RequestData();
            data.id = _id;
            data.result = _result;
        }
    }

    public class ResponseData
    {
        public int star;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("dwarf.finbattle") { }
    }
}
