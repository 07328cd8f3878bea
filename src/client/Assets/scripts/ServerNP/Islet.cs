/*
 * Models the islet commands: a log fetch, shop fetch and exchange, reset, buff shop fetch and
 * purchase, starting a battle, opening a box, and finishing a battle. Log.Heros is the shared
 * hero-state shape, and Finbattle's Result reuses it. Log, Startbattle and Finbattle each declare
 * their own Monsters type with slightly different fields. Argument-free requests leave data null;
 * the others allocate RequestData and copy the arguments in.
 */
using System.Collections.Generic;
using LitJson;

namespace IsletNP.Log
{
    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request() : base("islet.log") { }
    }

    public class Monsters
    {
        public int id;
        public int gid;
        public int hp;
        public int dead;
        public int mana;
        public int level;
    }

    public class Ins
    {
        public int id;
        public int win;
        public int hp;
        /// <summary>
        /// Log.Monsters lacks the boss field that Startbattle.Monsters has, so the three Monsters
        /// types are not interchangeable.
        /// </summary>
        public Monsters[] monsters;
    }

    public class Buffs
    {
        public int id;
        public int num;
    }

    public class Heros
    {
        public int id;
        public int hp;
        public int mana;
        public int dead;
    }

    public class ResponseData
    {
        public int times;
        public int point;
        public int difficult;
        /// <summary>
        /// ins is a single Ins, not an array, holding one instance's id, win, hp and monsters.
        /// </summary>
        public Ins ins;
        public Buffs[] buffs;
        public Heros[] heros;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("islet.log") { }
    }
}

namespace IsletNP.Getshop
{
    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request() : base("islet.getshop") { }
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

        public Response() : base("islet.getshop") { }
    }
}

namespace IsletNP.Exchange
{
    public class RequestData
    {
        public int id;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// _item is stored in the id field, the same request shape DwarfNP.Exchange uses.
        /// </summary>
        public Request(int _item) : base("islet.exchange")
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

        public Response() : base("islet.exchange") { }
    }
}

namespace IsletNP.Reset
{
    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request() : base("islet.reset") { }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("islet.reset") { }
    }
}

namespace IsletNP.Getbuffshop
{
    public class RequestData
    {
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request() : base("islet.getbuffshop") { }
    }

    public class ResponseData
    {
        /// <summary>
        /// list is a plain int array, unlike the record lists returned by the item shops.
        /// </summary>
        public int[] list;
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("islet.getbuffshop") { }
    }
}

namespace IsletNP.BuyBuff
{
    public class RequestData
    {
        public int difficult;
        public int id;
        public int hero;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// difficult, id and hero are copied as given, with no range checks here.
        /// </summary>
        public Request(int _difficult, int _id, int _hero)
            : base("islet.buybuff")
        {
            data = new RequestData();
            data.difficult = _difficult;
            data.id = _id;
            data.hero = _hero;
        }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("islet.buybuff") { }
    }
}

namespace IsletNP.Startbattle
{
    public class RequestData
    {
        public int difficult;
        public int instance;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        /// <summary>
        /// Takes the same difficult and instance pair as the Openbox request, but each uses its own
        /// RequestData type.
        /// </summary>
        public Request(int _difficult, int _instance)
            : base("islet.startbattle")
        {
            data = new RequestData();
            data.difficult = _difficult;
            data.instance = _instance;
        }
    }

    public class Monsters
    {
        public int id;
        public int gid;
        public int hp;
        public int mana;
        public int dead;
        public int boss;
        public int level;
    }

    public class Waves
    {
        public int time;
        public int interval;
        /// <summary>
        /// Each wave carries its own time, interval and monster list; nothing here orders waves or
        /// checks their times.
        /// </summary>
        public Monsters[] monsters;
    }

    public class ResponseData
    {
        public int instance;
        public int id;
        public int hp;
        public Waves[] waves;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("islet.startbattle") { }
    }
}

namespace IsletNP.Openbox
{
    public class RequestData
    {
        public int difficult;
        public int instance;
    }

    public class Request : cmd_req
    {
        public RequestData data;

        public Request(int _difficult, int _instance)
            : base("islet.openbox")
        {
            data = new RequestData();
            data.difficult = _difficult;
            data.instance = _instance;
        }
    }

    public class ResponseData
    {
        public int item_id;
        public int item_num;
        public int point;
        public int coin;
        public int money;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("islet.openbox") { }
    }
}

namespace IsletNP.Finbattle
{
    public class Monsters
    {
        public int id;
        public int gid;
        public int hp;
        public int mana;
        public int dead;
        public int level;
    }

    public class Result
    {
        public int win;
        /// <summary>
        /// Reuses IsletNP.Log.Heros, so the hero state sent back has the same id, hp, mana and dead
        /// fields the log returns.
        /// </summary>
        public IsletNP.Log.Heros[] heros;
        /// <summary>
        /// Uses Finbattle.Monsters, which has no boss field, so boss values from
        /// Startbattle.Monsters have no place in this shape.
        /// </summary>
        public Monsters[] monsters;
        public int hp;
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
        /// _result is kept by reference, so later edits the caller makes to that object show up in
        /// data.result.
        /// </summary>
        public Request(int _id, Result _result)
            : base("islet.finbattle")
        {
            data = new RequestData();
            data.id = _id;
            data.result = _result;
        }
    }

    public class ResponseData
    {
        public int point;
        public int coin;
        public int star;
    }

    public class Response : cmd_res
    {
        public ResponseData data;

        public Response() : base("islet.finbattle") { }
    }
}
