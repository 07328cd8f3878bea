/*
 * Shapes the hero upgrade commands: level up, stage up, skill up with consumed books, star up,
 * fuse, and mounting equipment in a slot. Each Request copies its arguments into a fresh
 * RequestData under its command string. Only the stage-up reply returns data, an array of
 * StorageNP.Get.ItemData; the rest carry none. Ids are UInt32 for the level, stage and skill
 * requests but int for star up, fuse and equip.
 */
using System;

namespace HeroNP.Strength
{
    public class RequestData
    {
        public UInt32 id;
        public int level;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The namespace is Strength but the command is hero.lvup. level is sent exactly as given;
        /// nothing here computes it from the current level.
        /// </summary>
        public Request(UInt32 id, int level)
            : base("hero.lvup")
        {
            data = new RequestData();
            data.id = id;
            data.level = level;
        }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("hero.lvup") { }
    }
}

namespace HeroNP.Evolution
{
    public class RequestData
    {
        public UInt32 id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(UInt32 id)
            : base("hero.stageup")
        {
            data = new RequestData();
            data.id = id;
        }
    }

    public class ResponseData
    {
        public StorageNP.Get.ItemData[] items;
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("hero.stageup") { }
    }
}

namespace HeroNP.Skillup
{
    public class RequestData
    {
        public UInt32 gid;
        public int skill;
        public UInt32[] books;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// books is stored by reference. gid and each book are UInt32, while skill is an int sent
        /// unchanged.
        /// </summary>
        public Request(UInt32 gid, int skill, UInt32[] books)
            : base("hero.skillup")
        {
            data = new RequestData();
            data.gid = gid;
            data.skill = skill;
            data.books = books;
        }
    }

    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("hero.skillup") { }
    }
}

namespace HeroNP.StarUp
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("hero.starup") { }
    }

    public class RequestData
    {
        public int id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(int id)
            : base("hero.starup")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}

namespace HeroNP.CardSynthetic
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("hero.fuse") { }
    }

    public class RequestData
    {
        public int id;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        /// <summary>
        /// The namespace is CardSynthetic but the command string is hero.fuse.
        /// </summary>
        public Request(int id)
            : base("hero.fuse")
        {
            data = new RequestData();
            data.id = id;
        }
    }
}

namespace HeroNP.Equip
{
    public class ResponseData
    {
    }

    public class Response : cmd_res
    {
        public ResponseData data;
        public Response() : base("hero.mountequip") { }
    }

    public class RequestData
    {
        public int id;
        public int pos;
    }

    public class Request : cmd_req
    {
        public RequestData data;
        public Request(int id, int index)
            : base("hero.mountequip")
        {
            data = new RequestData();
            data.id = id;
            // The caller passes a zero-based slot index and the request stores it one-based: index
            // 0 becomes pos 1, and index 3 becomes pos 4. Passing an already one-based value would
            // shift the slot by one.
            data.pos = index + 1;
        }
    }
}
